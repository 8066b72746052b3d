/*
 * Two power-up kinds, red and green, valued 0 and 1.
 */
namespace RunnuR
{
    public enum powerup
    {
        red,
        green
    }
}
