namespace BlockBlastTwo
{
    public static class RandomManager
    {
        static System.Random boardCreationRandom = new System.Random();

        /// <summary>
        /// max is exclusive, as in UnityEngine.Random.Range.
        /// </summary>
        public static int GetBoardCreationRandom(int min, int max)
        {
            return boardCreationRandom.Next(min, max);
        }
    }
}
