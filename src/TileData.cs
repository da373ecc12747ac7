namespace BlockBlastTwo
{
    /// <summary>
    /// One cell of a level layout. A cell without an entry gets Non as its main type.
    /// </summary>
    [System.Serializable]
    public class TileData
    {
        public int X;
        public int Y;
        public bool Exist;
        public PlayObject.PlayObjectType MainPlayObject;
        public PlayObject.PlayObjectType FrontPlayObject;
    }
}
