/*
 * Keeps a running mean of the last Size values in a ring buffer, recomputing the average over
 * every slot on each Add.
 */
namespace CYTATOR.Syverio.Maths
{
    public class MeanCalculator
    {
        public float Mean { get; private set; }
        private float[] values;
        private int index;

        public readonly int Size;

        public MeanCalculator(int size)
        {
            Size = size;
            values = new float[size];
            Reset();
        }

        public void Add(float value)
        {
            values[index] = value;
            // Unfilled slots count as zero, e.g. Size 4 and one Add(8) gives Mean 2.
            Mean = MathMiscf.Mean(values);
            index++;
            index %= Size;
        }

        public void Reset()
        {
            for (int i = 0; i < Size; i++)
            {
                values[i] = 0;
            }
            index = 0;
            Mean = 0;
        }
    }
}
