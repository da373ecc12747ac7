namespace BlockBlastTwo
{
    public class HitData
    {
        public Tile tile;
        /// <summary>
        /// The object whose hit this is. Its own hitData.tile is the tile it was set off on.
        /// </summary>
        public PlayObjectBaseLogic parent;
    }
}
