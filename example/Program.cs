using System;
using System.Linq;
using BlockBlastTwo;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays Unity's part: takes LEVEL [A B C] (the level number, default 1, and bought missiles,
    /// bombs and colour destroys), builds the scene, runs one frame and prints the board.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameHandler.LevelNumber = args.Length > 0 ? int.Parse(args[0]) : 1;
            if (args.Length > 3)
            {
                GameHandler.BoostData = new BoostData() { A = int.Parse(args[1]), B = int.Parse(args[2]), C = int.Parse(args[3]) };
            }

            Scene.Build();
            Engine.Frame(0.02f);

            int views = 0;
            for (int y = Board.MaxBoardCells - 1; y >= 0; y--)
            {
                string row = "";
                for (int x = 0; x < Board.MaxBoardCells; x++)
                {
                    Tile tile = Board.GetTile(x, y);
                    row += Token(tile).PadRight(5);
                    views += tile.ObjectsInTile.Count(po => po.UI != null);
                }
                Console.WriteLine(row.TrimEnd());
            }
            Console.WriteLine("views: " + views);
        }

        /// <summary>
        /// The colour letter of a normal cube, else a short name of the type (its initials, or its
        /// first three letters); * marks a key, # a front object, and . a cell that doesn't exist.
        /// </summary>
        static string Token(Tile tile)
        {
            if (!tile.IsExist())
            {
                return ".";
            }

            PlayObjectBaseLogic main = tile.GetMainObject();
            string type = main.MainType.ToString();
            string token = main.MainType == PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE ? main.SubType.ToString()
                : type.Contains('_') ? string.Concat(type.Split('_').Select(word => word[0])) : type.Substring(0, 3);
            if (tile.tileData.MainPlayObject == PlayObject.PlayObjectType.MissionKey)
            {
                token += "*";
            }
            if (tile.ObjectsInTile.Count > 1)
            {
                token += "#";
            }
            return token;
        }
    }
}
