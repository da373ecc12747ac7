namespace BlockBlastTwo
{
    public class PlayObject
    {
        /// <summary>
        /// The object types of a level layout. Non comes first, so it is the default.
        /// </summary>
        public enum PlayObjectType
        {
            Non,
            Normal,
            MissleHorizontal,
            MissleVertical,
            Bomb,
            ColorDestroy,
            MissionKey,
            Bubble,
            Box,
            FrontIce,
            Jail,
            LegoWhite,
            LegoColor,
            Spreading,
            Toy
        }
    }
}
