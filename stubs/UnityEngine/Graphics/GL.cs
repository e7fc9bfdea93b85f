// Stand-in for the engine's GL immediate-mode drawing class (UnityEngine): every call is inert.
namespace UnityEngine
{
    /// <summary>Immediate-mode drawing. Nothing is drawn here; the calls do nothing.</summary>
    public static class GL
    {
        public const int TRIANGLES = 4;
        public const int QUADS = 7;
        public const int LINES = 1;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Vertex(Vector3 v)
        {
        }
    }
}
