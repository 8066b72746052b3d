namespace RunnuR
{
    public static class vars
    {
        /// <summary>
        /// Points taken off per hit.
        /// </summary>
        public const int kScoreHitDeduction = 50;
        public const int kCoinScoreBonus = 100;
        /// <summary>
        /// Shared by all code; reset it when a new run starts.
        /// </summary>
        public static int score;//should be global and read/write only
        //for tunning difficulity or something
        public static float speed;
    }
}
