namespace RunnuR
{
    public struct spriteSetting
    {
        public int cols;
        public int rows;
        /// <summary>
        /// Applies between sprite rows in the sheet.
        /// </summary>
        public int padding;//padding between rows, keep in mind player sprite unaffected
        public string textureName;//name of texture
    }
}
