/*
 * Holds a Min and a Max of any type; nothing checks their order.
 */
namespace ZALDEDEX
{
    public struct Range<T>
    {
        public T Min;
        public T Max;

        public Range(T min, T max)
        {
            Min = min;
            Max = max;
        }
    }
}
