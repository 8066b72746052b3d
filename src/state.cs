/*
 * Three colour states, black, white and grey, valued 0, 1 and 2.
 */
namespace RunnuR
{
    public enum state
    {
        black,
        white,
        grey,
    }
}
