namespace BlockBlastTwo
{
    /// <summary>
    /// Bought boosts: A missiles, B bombs, C colour destroys.
    /// </summary>
    public class BoostData
    {
        public int A;
        public int B;
        public int C;
    }
}
