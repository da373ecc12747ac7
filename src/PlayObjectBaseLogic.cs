namespace BlockBlastTwo
{
    /// <summary>
    /// The logic side of an object on the board. Its view, when made, is kept in UI.
    /// </summary>
    public class PlayObjectBaseLogic
    {
        /// <summary>
        /// MISSION_KEY is the main type of a key objective; no object of it is built.
        /// </summary>
        public enum PlayObjectType
        {
            NON,
            NORMAL_CUBE,
            MISSLE_HORIZONTAL,
            MISSLE_VERTICAL,
            BOMB,
            COLOR_DESTROY,
            BUBBLE,
            BOX,
            FRONT_ICE,
            JAIL,
            LEGO_WHITE,
            LEGO_COLOR,
            SPREADING,
            TOY,
            MISSION_KEY
        }

        /// <summary>
        /// A is 1, so colours run from 1 to GameHandler.MaxColor.
        /// </summary>
        public enum PlayObjectColor
        {
            NON,
            A,
            B,
            C,
            D,
            E,
            F
        }

        public PlayObjectType MainType;
        public PlayObjectColor SubType;
        public Tile CurrentTile;
        public PlayObjectBaseLogic flagForColorDestroy;
        public HitData hitData;
        public PlayObjectBaseUI UI;

        public void SetTile(Tile tile)
        {
            CurrentTile = tile;
            tile.ObjectsInTile.Add(this);
        }

        public void SetTypes(PlayObjectType mainType, PlayObjectColor subType)
        {
            MainType = mainType;
            SubType = subType;
        }

        /// <summary>
        /// The hook for sound effects and the like.
        /// </summary>
        public virtual void OnCreate()
        {
        }

        public PlayObjectBaseUI CreatePlayObjectUI()
        {
            UI = ReferanceHandler.Get(ReferanceHandler.instance.PlayObjectUI).GetComponent<PlayObjectBaseUI>();
            return UI;
        }

        public virtual bool GetIsBoost()
        {
            return false;
        }
    }
}
