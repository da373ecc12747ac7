using System.Collections.Generic;
using UnityEngine;

namespace BlockBlastTwo
{
    public class GameHandler : MonoBehaviour
    {
        public static GameHandler instance;
        /// <summary>
        /// Bought boosts for the next board; Board clears it once they are placed.
        /// </summary>
        public static BoostData BoostData;
        public static int LevelNumber;

        public int MaxColor;
        /// <summary>
        /// Builds the board's logic only: no views and no effects.
        /// </summary>
        public bool OnlyLogic;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            Board.instance.Create();
            if (!OnlyLogic)
            {
                ColorDestroyEffect.CacheLightningEffect();
            }
        }

        /// <summary>
        /// Each layout type to the logic type of the same name. Non and MissionKey give NON.
        /// </summary>
        public static PlayObjectBaseLogic.PlayObjectType ConvertMainType(PlayObject.PlayObjectType type)
        {
            switch (type)
            {
                case PlayObject.PlayObjectType.Normal: return PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE;
                case PlayObject.PlayObjectType.MissleHorizontal: return PlayObjectBaseLogic.PlayObjectType.MISSLE_HORIZONTAL;
                case PlayObject.PlayObjectType.MissleVertical: return PlayObjectBaseLogic.PlayObjectType.MISSLE_VERTICAL;
                case PlayObject.PlayObjectType.Bomb: return PlayObjectBaseLogic.PlayObjectType.BOMB;
                case PlayObject.PlayObjectType.ColorDestroy: return PlayObjectBaseLogic.PlayObjectType.COLOR_DESTROY;
                case PlayObject.PlayObjectType.Bubble: return PlayObjectBaseLogic.PlayObjectType.BUBBLE;
                case PlayObject.PlayObjectType.Box: return PlayObjectBaseLogic.PlayObjectType.BOX;
                case PlayObject.PlayObjectType.FrontIce: return PlayObjectBaseLogic.PlayObjectType.FRONT_ICE;
                case PlayObject.PlayObjectType.Jail: return PlayObjectBaseLogic.PlayObjectType.JAIL;
                case PlayObject.PlayObjectType.LegoWhite: return PlayObjectBaseLogic.PlayObjectType.LEGO_WHITE;
                case PlayObject.PlayObjectType.LegoColor: return PlayObjectBaseLogic.PlayObjectType.LEGO_COLOR;
                case PlayObject.PlayObjectType.Spreading: return PlayObjectBaseLogic.PlayObjectType.SPREADING;
                case PlayObject.PlayObjectType.Toy: return PlayObjectBaseLogic.PlayObjectType.TOY;
            }

            return PlayObjectBaseLogic.PlayObjectType.NON;
        }

        /// <summary>
        /// The tiles reached from tile through Neighbors whose touchable object is a normal cube of
        /// the same colour, tile included. Empty when tile's own is not a normal cube.
        /// </summary>
        public List<Tile> GetConnectedTiles(Tile tile)
        {
            List<Tile> connected = new List<Tile>();
            PlayObjectBaseLogic po = tile.GetTouchableObject(true);
            if (po == null || po.MainType != PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE)
            {
                return connected;
            }

            connected.Add(tile);
            for (int i = 0; i < connected.Count; i++)
            {
                foreach (Tile neighbor in connected[i].Neighbors)
                {
                    PlayObjectBaseLogic other = neighbor.GetTouchableObject(true);
                    if (other != null && other.MainType == po.MainType && other.SubType == po.SubType && !connected.Contains(neighbor))
                    {
                        connected.Add(neighbor);
                    }
                }
            }
            return connected;
        }
    }
}
