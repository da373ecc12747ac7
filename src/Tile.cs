using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BlockBlastTwo
{
    /// <summary>
    /// One cell of the board. ObjectsInTile holds the main object first, then a front object
    /// that covers it.
    /// </summary>
    public class Tile : MonoBehaviour
    {
        public TileData tileData;
        public Image TileImage;
        public bool IsBig;
        public List<PlayObjectBaseLogic> ObjectsInTile = new List<PlayObjectBaseLogic>();
        public List<Tile> Neighbors = new List<Tile>();
        public HitData pendingHitData;

        public void Create(TileData data)
        {
            tileData = data;
            transform.SetParent(Board.instance.BoardParent, false);
            transform.localPosition = GraphicHelper.GetPositionInBoardLocal(data.X, data.Y);
            TileImage.enabled = data.Exist;
        }

        /// <summary>
        /// Hides the views of the objects of an earlier Create, empties the tile and finds the
        /// existing tiles left, right, above and below.
        /// </summary>
        public void Init()
        {
            for (int i = 0; i < ObjectsInTile.Count; i++)
            {
                if (ObjectsInTile[i].UI != null)
                {
                    ObjectsInTile[i].UI.gameObject.SetActive(false);
                }
            }
            ObjectsInTile.Clear();

            Neighbors.Clear();
            Tile[] around = { Board.GetTile(GetX() - 1, GetY(), true), Board.GetTile(GetX() + 1, GetY(), true), Board.GetTile(GetX(), GetY() + 1, true), Board.GetTile(GetX(), GetY() - 1, true) };
            for (int i = 0; i < around.Length; i++)
            {
                if (around[i] != null)
                {
                    Neighbors.Add(around[i]);
                }
            }
        }

        public bool IsExist()
        {
            return tileData.Exist;
        }

        public int GetX()
        {
            return tileData.X;
        }

        public int GetY()
        {
            return tileData.Y;
        }

        public PlayObjectBaseLogic GetMainObject()
        {
            return ObjectsInTile.Count > 0 ? ObjectsInTile[0] : null;
        }

        /// <summary>
        /// The main object, or null when checkFront is set and a front object covers it.
        /// </summary>
        public PlayObjectBaseLogic GetTouchableObject(bool checkFront)
        {
            if (checkFront && ObjectsInTile.Count > 1)
            {
                return null;
            }
            return GetMainObject();
        }
    }
}
