/*
 * Five planes whose underlying values are 0 through 4.
 */
namespace RunnuR
{
    public enum plane
    {
        zero,
        one,
        two,
        three,
        four,
    }
}
