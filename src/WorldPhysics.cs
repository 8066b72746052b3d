namespace RunnuR
{
    public static class WorldPhysics
    {
        /// <summary>
        /// Speed lost each tick toward the ground; more than the 0.14 that holding A adds, so a
        /// held jump goes higher than a tap and still comes down.
        /// </summary>
        public const float GRAVITY = 0.2f;
        public const float K_SMALL_VALUE = 0.01f;
    }
}
