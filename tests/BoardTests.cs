/*
 * Builds boards through Level.Start for a level number, sometimes with a callback whose edits to
 * tile data, objectives or GameHandler settings the tests expect the built board to show, and
 * checks the result on a 9 by 9 grid whose four corners are missing. The tests cover tile
 * placement and views, bought boosts taken from GameHandler.BoostData, mission keys, the colour
 * layout of levels 1 to 4, the logic-only mode, rebuilding with Create, recolouring of falling
 * cubes, the tile queries, object creation by type, and that the private CreateBorders ends. On
 * level 5 the counts recur: 77 existing cells, 76 of them coloured cubes beside the box at (6,2),
 * and 78 objects once the front ice at (2,6) is added.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace BlockBlastTwo.Tests
{
    public class BoardTests
    {
        /// <summary>
        /// True for the 77 cells that exist: the grid is 9 by 9 and only the four corners, such as
        /// (0,0) and (8,8), are left out.
        /// </summary>
        static bool Exists(int x, int y)
        {
            return !((x == 0 || x == 8) && (y == 0 || y == 8));
        }

        static List<Tile> KeyTiles(Board board)
        {
            // Collected column by column, so the result runs in x order; the key test compares
            // against that order.
            return board.BoardTiles.SelectMany(column => column).Where(tile => tile.tileData.MainPlayObject == PlayObject.PlayObjectType.MissionKey).ToList();
        }

        static List<PlayObjectBaseUI> ActiveViews(Board board)
        {
            // Only active views count, so inactive children of BoardParent are left out.
            List<PlayObjectBaseUI> views = new List<PlayObjectBaseUI>();
            for (int i = 0; i < board.BoardParent.childCount; i++)
            {
                PlayObjectBaseUI view = board.BoardParent.GetChild(i).GetComponent<PlayObjectBaseUI>();
                if (view != null && view.gameObject.activeSelf)
                {
                    views.Add(view);
                }
            }
            return views;
        }

        [Fact]
        public void LevelStartPlacesEveryTileWithItsObjectsAndViews()
        {
            Board board = Level.Start(5);

            for (int x = 0; x < Board.MaxBoardCells; x++)
            {
                for (int y = 0; y < Board.MaxBoardCells; y++)
                {
                    Tile tile = board.BoardTiles[x][y];
                    Assert.Same(board.BoardParent, tile.transform.parent);
                    // Cells sit 100 local units apart with (4,4) at the origin, and 0.5 apart in
                    // the world: x = 0 gives local -400 and world -2, so BoardParent has a world
                    // scale of 0.005 and sits at x = 0.
                    Assert.Equal(new Vector3((x - 4) * 100f, (y - 4) * 100f, 0f), tile.transform.localPosition);
                    Assert.Equal((x - 4) * 0.5f, tile.transform.position.x, 4);
                    Assert.Equal((y - 4) * 0.5f, tile.transform.position.y, 4);
                    // A missing cell still has a tile, with its image disabled and no objects.
                    Assert.Equal(Exists(x, y), tile.TileImage.enabled);
                    if (!Exists(x, y))
                    {
                        Assert.Empty(tile.ObjectsInTile);
                        continue;
                    }

                    PlayObjectBaseLogic main = tile.GetMainObject();
                    // On level 5, (6,2) holds the one box; every other existing cell holds a
                    // normal cube with a colour from 1 to MaxColor.
                    if (x == 6 && y == 2)
                    {
                        Assert.IsType<BoxLogic>(main);
                    }
                    else
                    {
                        Assert.IsType<NormalCubeLogic>(main);
                        Assert.InRange((int)main.SubType, 1, GameHandler.instance.MaxColor);
                    }
                    // (2,6) has a second object, the front ice checked below, so 76 cubes, 1 box
                    // and 1 ice give the 78 active views.
                    Assert.Equal(x == 2 && y == 6 ? 2 : 1, tile.ObjectsInTile.Count);
                    foreach (PlayObjectBaseLogic po in tile.ObjectsInTile)
                    {
                        Assert.Same(po, po.UI.playObject);
                        Assert.True(po.UI.gameObject.activeSelf);
                        Assert.Equal(tile.transform.localPosition, po.UI.transform.localPosition);
                    }
                }
            }
            Assert.IsType<FrontIceLogic>(Board.GetTile(2, 6).ObjectsInTile[1]);
            Assert.Equal(78, ActiveViews(board).Count);
            // A lightning from the pool comes with 57 child parts after a normal Level.Start; in
            // the logic-only test it has none.
            Assert.Equal(57, ReferanceHandler.Get(ReferanceHandler.instance.Lightning).transform.childCount);
        }

        [Fact]
        public void BoughtBoostsArePlacedOnNormalCubesAndCleared()
        {
            // A = 2, B = 1, C = 1 yields four boosts: two missiles, horizontal or vertical, one
            // bomb and one colour destroy; Level.Start clears BoostData after use.
            GameHandler.BoostData = new BoostData() { A = 2, B = 1, C = 1 };
            Board board = Level.Start(5);

            Assert.Null(GameHandler.BoostData);
            List<PlayObjectBaseLogic> boosts = board.GetTilesAllBoosts().Select(tile => tile.GetMainObject()).ToList();
            Assert.Equal(4, boosts.Count);
            Assert.Equal(2, boosts.Count(po => po is MissleLogic && (po.MainType == PlayObjectBaseLogic.PlayObjectType.MISSLE_HORIZONTAL || po.MainType == PlayObjectBaseLogic.PlayObjectType.MISSLE_VERTICAL)));
            Assert.Single(boosts, po => po is BombLogic);
            Assert.Single(boosts, po => po is ColorDestroyLogic);
            // The box is untouched, as boosts replace normal cubes only.
            Assert.Single(board.GetTilesOfMainType(PlayObjectBaseLogic.PlayObjectType.BOX));
        }

        [Fact]
        public void BoostsAreSpentInOrderAndDroppedWhenNormalCubesRunOut()
        {
            GameHandler.BoostData = new BoostData() { A = 1, B = 1, C = 1 };
            Board board = Level.Start(5, () =>
            {
                foreach (TileData data in Board.instance.TileDatas.Where(data => data.Exist))
                {
                    // Every existing cell becomes a box except (1,1) and (7,7), leaving two normal
                    // cubes for three boosts.
                    data.MainPlayObject = data.X == 1 && data.Y == 1 || data.X == 7 && data.Y == 7 ? PlayObject.PlayObjectType.Normal : PlayObject.PlayObjectType.Box;
                }
            });

            Assert.Null(GameHandler.BoostData);
            List<Tile> boosts = board.GetTilesAllBoosts();
            // Only two fit: the missile and the bomb are placed and the colour destroy is dropped,
            // which matches spending A, then B, then C and stopping when cubes run out.
            Assert.Equal(2, boosts.Count);
            Assert.Contains(Board.GetTile(1, 1), boosts);
            Assert.Contains(Board.GetTile(7, 7), boosts);
            Assert.Single(boosts, tile => tile.GetMainObject() is MissleLogic);
            Assert.Single(boosts, tile => tile.GetMainObject() is BombLogic);
        }

        [Fact]
        public void ObjectiveKeysGoOnTheTopNormalCubesOfSpreadColumns()
        {
            Board board = Level.Start(5);

            List<Tile> keys = KeyTiles(board);
            // Two keys on level 5, on the top row y = 8 in columns 1 and 5.
            Assert.Equal(new[] { Board.GetTile(1, 8), Board.GetTile(5, 8) }, keys);
            Assert.All(keys, tile => Assert.IsType<NormalCubeLogic>(tile.GetMainObject()));
        }

        [Fact]
        public void KeysThatOutnumberTheColumnsAreNotPlaced()
        {
            // Ten keys are more than the nine columns, and the test expects no key at all rather
            // than some of them.
            Board board = Level.Start(5, () => LevelObjectives.instance.AnalizedObjectives[0].TargetCount = 10);

            Assert.Empty(KeyTiles(board));
        }

        [Theory]
        [InlineData(1, 2)]
        [InlineData(2, 5)]
        [InlineData(3, 7)]
        [InlineData(4, 9)]
        public void EarlyLevelsHaveOneCentreGroupAndNoOtherMatch(int level, int groupSize)
        {
            // Each level seeds a colour-A group at (4,4) of the given size: 2, 5, 7 or 9 tiles for
            // levels 1 to 4.
            Board board = Level.Start(level);

            List<Tile> group = GameHandler.instance.GetConnectedTiles(Board.GetTile(4, 4));
            Assert.Equal(groupSize, group.Count);
            Assert.All(group, tile => Assert.Equal(PlayObjectBaseLogic.PlayObjectColor.A, tile.GetMainObject().SubType));
            foreach (Tile tile in board.GetTilesAllColors(true))
            {
                PlayObjectBaseLogic po = tile.GetTouchableObject(true);
                foreach (Tile neighbor in tile.Neighbors)
                {
                    PlayObjectBaseLogic other = neighbor.GetTouchableObject(true);
                    // Two neighbouring touchable objects of one type must differ in colour unless
                    // both lie in the centre group, so no second match exists.
                    if (po != null && other != null && other.MainType == po.MainType && !(group.Contains(tile) && group.Contains(neighbor)))
                    {
                        Assert.NotEqual(po.SubType, other.SubType);
                    }
                }
            }
            Assert.Empty(GameHandler.instance.GetConnectedTiles(Board.GetTile(2, 6)));
        }

        [Fact]
        public void OnlyLogicBuildsTheSameObjectsWithoutViews()
        {
            // Logic-only mode builds the same 77 tiles, 76 coloured, and the second object at
            // (2,6), but gives no object a view; BoardParent holds just the 81 tiles and the
            // lightning pool is left empty.
            Board board = Level.Start(5, () => GameHandler.instance.OnlyLogic = true);

            Assert.Equal(77, board.GetAllTiles().Count);
            Assert.Equal(76, board.GetTilesAllColors(true).Count);
            Assert.Equal(2, Board.GetTile(2, 6).ObjectsInTile.Count);
            Assert.All(board.BoardTiles.SelectMany(column => column).SelectMany(tile => tile.ObjectsInTile), po => Assert.Null(po.UI));
            Assert.Equal(81, board.BoardParent.childCount);
            Assert.Equal(0, ReferanceHandler.Get(ReferanceHandler.instance.Lightning).transform.childCount);
        }

        [Fact]
        public void SecondCreateReusesTheTilesAndShowsOnlyTheNewObjects()
        {
            Board board = Level.Start(5);
            List<Tile> tiles = board.BoardTiles.SelectMany(column => column).ToList();
            List<PlayObjectBaseLogic> oldObjects = tiles.SelectMany(tile => tile.ObjectsInTile).ToList();

            board.Create();

            Assert.Equal(tiles, board.BoardTiles.SelectMany(column => column));
            List<PlayObjectBaseLogic> newObjects = tiles.SelectMany(tile => tile.ObjectsInTile).ToList();
            // 77 main objects plus the front ice again, none of them an old instance.
            Assert.Equal(78, newObjects.Count);
            Assert.Empty(newObjects.Intersect(oldObjects));
            List<PlayObjectBaseUI> views = ActiveViews(board);
            // Sorting both sides by hash code compares them as sets: the active views belong
            // exactly to the new objects.
            Assert.Equal(newObjects.OrderBy(po => po.GetHashCode()), views.Select(view => view.playObject).OrderBy(po => po.GetHashCode()));
            // 81 tiles plus 78 views: no view beyond those of the new objects remains under
            // BoardParent.
            Assert.Equal(81 + 78, board.BoardParent.childCount);
            Assert.Equal(2, KeyTiles(board).Count);
        }

        [Fact]
        public void FallingCubeJoinsAGroupOfAnObjectiveColour()
        {
            Board board = Level.Start(1);
            // On level 1 the colour-A group at (4,4) has two tiles; the cell (5,4) beside it is
            // emptied and given a colour-A cube.
            Tile tile = Board.GetTile(5, 4);
            tile.ObjectsInTile.Clear();
            PlayObjectBaseLogic cube = board.CommonCreateNewPlayObject(tile, PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE, PlayObjectBaseLogic.PlayObjectColor.A, true, false);

            // The call returns true and keeps the cube on colour A, so it joins the group at
            // (4,4).
            Assert.True(board.ManipulateFallingTiles(new List<PlayObjectBaseLogic>() { cube }));

            Assert.Equal(PlayObjectBaseLogic.PlayObjectColor.A, cube.SubType);
            Assert.Contains(Board.GetTile(4, 4), GameHandler.instance.GetConnectedTiles(tile));
        }

        [Fact]
        public void FallingCubesWithoutObjectiveColoursOrPastLevelFour()
        {
            Board board = Level.Start(1);
            // Setting objective 1's current count to 20 is the case the test name calls without
            // objective colours.
            LevelObjectives.instance.AnalizedObjectives[1].CurrentCount = 20;
            // An edge tile: with three neighbours, some neighbour colour is always below the four
            // that ManipulateFallingTiles leaves alone.
            Tile tile = Board.GetTile(8, 6);
            tile.ObjectsInTile.Clear();
            PlayObjectBaseLogic cube = board.CommonCreateNewPlayObject(tile, PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE, PlayObjectBaseLogic.PlayObjectColor.A, true, false);

            Assert.True(board.ManipulateFallingTiles(new List<PlayObjectBaseLogic>() { cube }));
            // The cube still ends up in a group of at least two.
            Assert.True(GameHandler.instance.GetConnectedTiles(tile).Count >= 2);

            // From level 5 on the call returns false and leaves the colour as it was.
            GameHandler.LevelNumber = 5;
            PlayObjectBaseLogic.PlayObjectColor color = cube.SubType;
            Assert.False(board.ManipulateFallingTiles(new List<PlayObjectBaseLogic>() { cube }));
            Assert.Equal(color, cube.SubType);
        }

        [Fact]
        public void TileQueriesOnABoardWithMissingCells()
        {
            Board board = Level.Start(5);

            // GetTile returns the missing corner's tile unless the third argument is true;
            // coordinates outside 0 to 8 give null.
            Assert.False(Board.GetTile(0, 0).IsExist());
            Assert.Null(Board.GetTile(0, 0, true));
            Assert.Null(Board.GetTile(Board.MaxBoardCells, 4));
            Assert.Null(Board.GetTile(4, -1));
            // Row queries take an index and a reach and count missing cells too: index 0 with
            // reach 1 covers columns 0 and 1, the -1 clipped away, 2 × 9 = 18 tiles.
            Assert.Equal(18, board.GetRowX(0, 1).Count);
            // A reach of -1 gives nothing.
            Assert.Empty(board.GetRowX(4, -1));
            // Reach 1 around 7 covers rows 6 to 8, 3 × 9 = 27; around 8 it stops at the edge.
            Assert.Equal(27, board.GetRowY(7, 1).Count);
            Assert.All(board.GetRowY(8, 1), tile => Assert.InRange(tile.GetY(), 7, 8));
            // Reach 1 around the corner gives the 2 by 2 block clipped by the edges, the missing
            // (0,0) included.
            Assert.Equal(4, board.GetAroundTiles(Board.GetTile(0, 0), 1).Count);
            Assert.Equal(76, board.GetTilesAllColors(true).Count);
            Assert.Equal(77, board.GetAllTiles().Count);
            Assert.Empty(board.GetTilesAllBoosts());
            Assert.Equal(new[] { Board.GetTile(6, 2) }, board.GetTilesOfMainType(PlayObjectBaseLogic.PlayObjectType.BOX));
            // 100 local units and 0.5 world units, the spacing checked in the first test.
            Assert.Equal(100f, board.GetTileSize(), 4);
            Assert.Equal(0.5f, board.GetWorldTileSize(), 4);

            PlayObjectBaseLogic hitter = Board.GetTile(4, 4).GetMainObject();
            // Flagging the box for colour destroy by the cube at (4,4) adds the box to
            // GetTilesOfColor(A, hitter) only; with null the result is just the colour-A cubes, in
            // the same order.
            Board.GetTile(6, 2).GetMainObject().flagForColorDestroy = hitter;
            List<Tile> colorA = board.GetTilesAllColors(true).Where(tile => tile.GetMainObject().SubType == PlayObjectBaseLogic.PlayObjectColor.A).ToList();
            Assert.Equal(colorA, board.GetTilesOfColor(PlayObjectBaseLogic.PlayObjectColor.A, null));
            Assert.Equal(colorA.Count + 1, board.GetTilesOfColor(PlayObjectBaseLogic.PlayObjectColor.A, hitter).Count);
            Assert.Contains(Board.GetTile(6, 2), board.GetTilesOfColor(PlayObjectBaseLogic.PlayObjectColor.A, hitter));
        }

        [Fact]
        public void NewPlayObjectOfEachTypeOnATile()
        {
            Board board = Level.Start(5);
            Tile tile = Board.GetTile(4, 4);
            Dictionary<PlayObjectBaseLogic.PlayObjectType, System.Type> classes = new Dictionary<PlayObjectBaseLogic.PlayObjectType, System.Type>()
            {
                { PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE, typeof(NormalCubeLogic) },
                { PlayObjectBaseLogic.PlayObjectType.MISSLE_HORIZONTAL, typeof(MissleLogic) },
                { PlayObjectBaseLogic.PlayObjectType.MISSLE_VERTICAL, typeof(MissleLogic) },
                { PlayObjectBaseLogic.PlayObjectType.BOMB, typeof(BombLogic) },
                { PlayObjectBaseLogic.PlayObjectType.COLOR_DESTROY, typeof(ColorDestroyLogic) },
                { PlayObjectBaseLogic.PlayObjectType.BUBBLE, typeof(BubbleLogic) },
                { PlayObjectBaseLogic.PlayObjectType.BOX, typeof(BoxLogic) },
                { PlayObjectBaseLogic.PlayObjectType.FRONT_ICE, typeof(FrontIceLogic) },
                { PlayObjectBaseLogic.PlayObjectType.JAIL, typeof(JailLogic) },
                { PlayObjectBaseLogic.PlayObjectType.LEGO_WHITE, typeof(LegoWhiteLogic) },
                { PlayObjectBaseLogic.PlayObjectType.LEGO_COLOR, typeof(LegoColorLogic) },
                { PlayObjectBaseLogic.PlayObjectType.SPREADING, typeof(SpreadingLogic) },
                { PlayObjectBaseLogic.PlayObjectType.TOY, typeof(ToyLogic) }
            };

            foreach (KeyValuePair<PlayObjectBaseLogic.PlayObjectType, System.Type> pair in classes)
            {
                // For each type a colour-B object becomes the tile's last object with an active
                // view at the tile's position; both missile directions give MissleLogic.
                PlayObjectBaseLogic po = board.CommonCreateNewPlayObject(tile, pair.Key, PlayObjectBaseLogic.PlayObjectColor.B, false, true);
                Assert.IsType(pair.Value, po);
                Assert.Equal(pair.Key, po.MainType);
                Assert.Equal(PlayObjectBaseLogic.PlayObjectColor.B, po.SubType);
                Assert.Same(tile, po.CurrentTile);
                Assert.Same(po, tile.ObjectsInTile.Last());
                Assert.True(po.UI.gameObject.activeSelf);
                Assert.Equal(tile.transform.localPosition, po.UI.transform.localPosition);
            }
        }

        [Fact]
        public void NewPlayObjectGetsAViewOnlyWhenAskedAndNotOnlyLogic()
        {
            Board board = Level.Start(5);
            Tile tile = Board.GetTile(4, 4);

            // A mission key gives null here.
            Assert.Null(board.CommonCreateNewPlayObject(tile, PlayObjectBaseLogic.PlayObjectType.MISSION_KEY, PlayObjectBaseLogic.PlayObjectColor.NON, true, true));
            // No view when the last argument is false, nor in logic-only mode even when it is
            // true.
            Assert.Null(board.CommonCreateNewPlayObject(tile, PlayObjectBaseLogic.PlayObjectType.BOMB, PlayObjectBaseLogic.PlayObjectColor.NON, false, false).UI);
            GameHandler.instance.OnlyLogic = true;
            Assert.Null(board.CommonCreateNewPlayObject(tile, PlayObjectBaseLogic.PlayObjectType.BOMB, PlayObjectBaseLogic.PlayObjectColor.NON, false, true).UI);
            // (4,4) began with one cube and the two bombs make three, so the null key was not
            // added.
            Assert.Equal(3, tile.ObjectsInTile.Count);
        }

        [Fact]
        public async Task BorderBuilderEndsForBigTilesOpenOnTheRight()
        {
            // (7,4) and (8,5) meet at a corner beside the missing (8,4), and (8,5) and (8,6) are
            // stacked on the right edge.
            Board board = Level.Start(5, () =>
            {
                TileData missing = Board.instance.TileDatas.Single(data => data.X == 8 && data.Y == 4);
                missing.Exist = false;
                missing.MainPlayObject = PlayObject.PlayObjectType.Non;
            });
            // EmptyImage and temp are both set to one object with a 1 by 1 sprite, and the three
            // big tiles get 100 by 100 sprites.
            GameObject image = new GameObject("EmptyImage");
            image.AddComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(1f, 1f));
            board.EmptyImage = image;
            board.temp = image;
            foreach (Tile tile in new[] { Board.GetTile(7, 4), Board.GetTile(8, 5), Board.GetTile(8, 6) })
            {
                tile.IsBig = true;
                tile.TileImage.sprite = new Sprite(new Vector2(100f, 100f));
            }

            MethodInfo createBorders = typeof(Board).GetMethod("CreateBorders", BindingFlags.NonPublic | BindingFlags.Instance);
            // CreateBorders is private, so it is invoked by reflection on a worker task; if it has
            // not ended within 5 seconds the assertion fails instead of the run hanging, and
            // awaiting build rethrows any exception it threw.
            Task build = Task.Run(() => createBorders.Invoke(board, null));
            Assert.Same(build, await Task.WhenAny(build, Task.Delay(5000)));
            await build;
        }
    }
}
