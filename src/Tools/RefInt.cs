/*
 * Wraps one int in a class so several holders share and change one value.
 */
namespace CYTATOR.Syverio.Tools
{
    public class RefInt
    {
        public int i;

        public RefInt(int value)
        {
            i = value;
        }
    }
}
