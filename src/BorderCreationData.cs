using UnityEngine;

namespace BlockBlastTwo
{
    /// <summary>
    /// A corner point of an open side of a tile, used by Board.CreateBorders.
    /// </summary>
    public class BorderCreationData
    {
        public enum BType
        {
            LEFT,
            RIGHT,
            UP,
            DOWN
        }

        public Vector3 position;
        public Vector2Int tileIndex;
        public BType Btype;

        public BorderCreationData(Vector3 position, Vector2Int tileIndex, BType type)
        {
            this.position = position;
            this.tileIndex = tileIndex;
            Btype = type;
        }
    }
}
