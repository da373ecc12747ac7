using UnityEngine;

namespace BlockBlastTwo
{
    public static class GraphicHelper
    {
        /// <summary>
        /// The centre of cell (x, y) in BoardParent's local units, with (0, 0) at the bottom left
        /// and the board centred on its parent.
        /// </summary>
        public static Vector3 GetPositionInBoardLocal(int x, int y)
        {
            float tileSize = Board.instance.GetTileSize();
            float center = (Board.MaxBoardCells - 1) * 0.5f;
            return new Vector3((x - center) * tileSize, (y - center) * tileSize, 0f);
        }
    }
}
