/*
 * Sets up and queries a 9 by 9 grid of Tile components for a colour-matching board. Create runs
 * the whole setup in order. It first spends any pending GameHandler.BoostData on random Normal
 * tile data. It then instantiates or reuses tiles and marks one Normal cube per chosen column as a
 * MissionKey. Next it gives every existing tile its logic objects, recolours cubes on levels up to
 * 4, and builds the UI unless GameHandler runs in OnlyLogic mode. ManipulateFallingTiles later
 * recolours freshly spawned cubes on those early levels, and the static GetTile and the query
 * helpers read BoardTiles through the singleton set in Awake.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BlockBlastTwo
{
    /// <summary>
    /// Owns the grid as BoardTiles[x][y], column first. Every whole-board loop here walks x on the
    /// outside and y on the inside, so results come back column by column.
    /// </summary>
    public class Board : MonoBehaviour
    {
        /// <summary>
        /// Written in Awake and read by the static GetTile. Any call to GetTile before this
        /// component's Awake has run would dereference null.
        /// </summary>
        public static Board instance;
        /// <summary>
        /// Serves as both the width and the height of the grid, giving 81 cells. The CreateBoard
        /// loops and the bounds check in GetTile both depend on it.
        /// </summary>
        public const int MaxBoardCells = 9;
 
        /// <summary>
        /// The board's UI rect. GetTileSize divides its local width by 9, and GetWorldTileSize
        /// divides its world-space width by 9.
        /// </summary>
        public RectTransform BoardParent;
        /// <summary>
        /// CreateBoard instantiates this once for each cell that BoardTiles does not yet hold, and
        /// it reads a Tile component from the instance, so the prefab must carry one.
        /// </summary>
        public GameObject TilePrefab;
        /// <summary>
        /// CreateBorders instantiates this once per border strip and reads its SpriteRenderer's
        /// sprite bounds to scale the strip, so the prefab needs a SpriteRenderer with a sprite.
        /// </summary>
        public GameObject EmptyImage;
        /// <summary>
        /// Filled lazily by CreateBoard. A column list is added only when missing, and a tile only
        /// when the column is short, so a second Create reuses the same Tile objects.
        /// </summary>
        public List<List<Tile>> BoardTiles = new List<List<Tile>>();
        /// <summary>
        /// Sparse per-cell level description. A cell with no entry here is treated as an existing
        /// cell with default contents by GetTileData.
        /// </summary>
        public List<TileData> TileDatas = new List<TileData>();
        /// <summary>
        /// CreateBorders clones this once for every collected corner point and tints it by border
        /// side, so it needs a SpriteRenderer in its children.
        /// </summary>
        public GameObject temp;
        void Awake()
        {
            // Sets the singleton before any other script's Start can call Create or GetTile.
            instance = this;
        }

        /// <summary>
        /// Public entry point; it simply forwards to CreateBoard.
        /// </summary>
        public void Create()
        {
            CreateBoard();
        }

        /// <summary>
        /// The order of the steps below matters. Boost and key placement change tile data before
        /// logic objects are built from it, the early-level recolouring works on the built logic
        /// objects, and the UI is created last so it shows the final colours.
        /// </summary>
        void CreateBoard()
        {
            // BoostData is spent at most once. It is set to null after this block, so a later
            // Create call skips boost placement entirely.
            if (GameHandler.BoostData != null )
            {
                // A, B and C are used as counts of missiles, bombs and colour-destroy boosts still
                // to place. Zero in all three skips the random placement but still clears
                // BoostData.
                if (GameHandler.BoostData.A > 0 || GameHandler.BoostData.B > 0 || GameHandler.BoostData.C > 0)
                {

                    // Candidate list of tile data whose main object is Normal; each boost replaces
                    // one of them.
                    List<TileData> normalCubes = new List<TileData>();
                    //First Get Normal Cubes from tiles;
                    for (int x = 0; x < MaxBoardCells; x++)
                    {
                        for (int y = 0; y < MaxBoardCells; y++)
                        {
                            // For a cell without an entry in TileDatas, this returns a freshly
                            // built default rather than a stored object.
                            TileData tileData = GetTileData(x, y);
                            if(tileData.MainPlayObject == PlayObject.PlayObjectType.Normal) { 
                                normalCubes.Add(tileData);
                            }
                        }
                    }
                    // The loop ends when candidates run out or all three counts reach zero; counts
                    // still left then are discarded when BoostData is cleared. Example: A=2, B=1
                    // and 40 candidates give two missiles, then one bomb, and the loop stops with
                    // 37 candidates unused.
                    while (normalCubes.Count > 0 && (GameHandler.BoostData.A > 0 || GameHandler.BoostData.B > 0 || GameHandler.BoostData.C > 0))
                    {
                        //Pick random cube;
                        int index = UnityEngine.Random.Range(0, normalCubes.Count);
                        // Picks a uniformly random candidate from those remaining.
                        TileData randomCube = normalCubes[index];
                        // Removing the pick means no cell can receive two boosts.
                        normalCubes.RemoveAt(index);
                        //Then Make The random cube a boost or whatever;

                        //Make Missle
                        if (GameHandler.BoostData.A > 0)
                        {
                            // Missiles are handed out first: B and C are only reached once A is
                            // zero, so with A=2 and B=1 the first two picks become missiles.
                            GameHandler.BoostData.A--;
                            //50/50 missle
                            randomCube.MainPlayObject = UnityEngine.Random.Range(0, 2) == 1 ? PlayObject.PlayObjectType.MissleVertical : PlayObject.PlayObjectType.MissleHorizontal;
                        }
                        //Make Bomb
                        else if (GameHandler.BoostData.B > 0)
                        {
                            // Bombs take the next picks after every missile is placed.
                            GameHandler.BoostData.B--;
                            // A bomb replaces the Normal cube in this cell's data.
                            randomCube.MainPlayObject = PlayObject.PlayObjectType.Bomb;

                        }
                        //Make Color Destroy
                        else if (GameHandler.BoostData.C > 0)
                        {
                            // Colour-destroy boosts are placed last, only after both A and B reach
                            // zero.
                            GameHandler.BoostData.C--;
                            // The cell's main object becomes a colour-destroy boost.
                            randomCube.MainPlayObject = PlayObject.PlayObjectType.ColorDestroy;
                        }





                    }
                }


                // Clearing here also drops leftover counts when the board had fewer Normal cells
                // than boosts requested.
                GameHandler.BoostData = null;
            }




            // First pass: makes sure every cell has a Tile and hands it its data; logic objects
            // come in a later pass.
            for (int x = 0; x < MaxBoardCells; x++)
            {
                // Columns are appended in x order, so Count <= x means column x has not been
                // created yet.
                if(BoardTiles.Count <= x)
                {
                    BoardTiles.Add(new List<Tile>());
                }


                // Walks every row of the current column, creating or reusing a tile for each cell.
                for (int y = 0; y < MaxBoardCells; y++)
                {
                    // Looked up per cell; a default TileData is returned when no entry matches.
                    TileData tile = GetTileData(x, y);

                    //fix misstake
                    if(tile.MainPlayObject == PlayObject.PlayObjectType.MissionKey)
                    {
                        // Any MissionKey left in the data is reset to Normal, so keys on the board
                        // come only from the distribution step below.
                        tile.MainPlayObject =  PlayObject.PlayObjectType.Normal;
                    }

                    // Rows are appended in y order, so an index below Count means the tile already
                    // exists and is reused.
                    bool isexist = BoardTiles[x].Count > y;
                    Tile createdTile;
                    if (isexist)
                    {
                        createdTile = BoardTiles[x][y];

                    }
                    else
                    {
                        // No parent is passed to Instantiate here.
                        createdTile = Instantiate(TilePrefab).GetComponent<Tile>();
                        // Appended at index y because rows are filled in ascending order.
                        BoardTiles[x].Add(createdTile);

                    }

                    


                    // Hands the cell data to the tile; the keys step and the logic pass later read
                    // it back as tile.tileData.
                    createdTile.Create(tile);

                }
            }


           // The number of key objectives decides how many Normal cubes are turned into
           // MissionKey.
           List<ObjectiveCalculater> keys = LevelObjectives.instance.GetObjectivesKeys();
            
            // With no key objectives the step is skipped, which also keeps the division by
            // keys.Count below from dividing by zero.
            if(keys.Count > 0)
            {
                // Holds at most one cube per column, in column order from 0 to 8.
                List<Tile> cubes = new List<Tile>();

                for (int x = 0; x < MaxBoardCells; x++)
                {
                    Tile lastTile = null;
                    // Scans from y = 8 downward and stops at the first Normal cube, so each column
                    // offers the Normal cube with the highest y index; a column without one adds
                    // nothing.
                    for (int y = MaxBoardCells-1; y >=0; y--)
                    {
                        Tile tile = BoardTiles[x][y];


                        if(tile.tileData.MainPlayObject == PlayObject.PlayObjectType.Normal)
                        {
                            lastTile = tile;
                            break;
                        }
                    }
                    if (lastTile != null)
                    {
                        cubes.Add(lastTile);
                    }



                }

                // Skips placement when no column offered a Normal cube.
                if (cubes.Count > 0)
                {
                    int cubesLength = cubes.Count;
                    // Integer spacing between keys. Example: 9 cubes and 2 keys give 4.
                    int distance = cubesLength / keys.Count;
                    int current = 0;
                    // Offsets the first key toward the middle of its first interval. With 9 cubes
                    // and 2 keys: 4-1-(int)2 = 1, so keys go to indices 1 and 5. With 9 cubes and
                    // 3 keys: spacing 3, start 3-1-(int)1.5 = 1, so keys go to 1, 4 and 7.
                    int start = distance - 1 - (int)(distance * 0.5f);
                    // When there are more keys than cubes, the spacing is 0 and start becomes -1,
                    // so this guard places no keys at all. That also keeps the loop from stepping
                    // by zero forever.
                    if (cubes.Count > start && start >= 0)
                    {
                        for (int i = start; i < cubes.Count; i += distance)
                        {
                            // If remainding cubes are not need then break
                            cubes[i].tileData.MainPlayObject = PlayObject.PlayObjectType.MissionKey;
                            // Counts placed keys, so no more cubes are converted than there are
                            // key objectives.
                            current++;
                            if(current >= keys.Count)
                            {
                                break;
                            }
                        }
                    }




                }



            }
                


            //Tiles Created Then We Need To Sync It With Logic!!!!!!!!!!!!!
            //Hard Type Logic Part!!
            for (int x = 0; x < MaxBoardCells; x++)
            {
                // Second pass: builds the logic objects for every cell from its now-final tile
                // data.
                for (int y = 0; y < MaxBoardCells; y++)
                {



                    // Reads the tile built in the first pass; its tileData already reflects boost
                    // and key changes.
                    Tile currentTile = BoardTiles[x][y];
                    TileData tileData = currentTile.tileData;

                    // Init runs on every tile, including those that do not exist, before the
                    // existence check.
                    currentTile.Init();
                    // Cells marked as not existing get no play objects at all.
                    if (!currentTile.IsExist())
                    {
                        // Skipped cells keep ObjectsInTile empty, so GetMainObject on them returns
                        // nothing in the later queries.
                        continue;
                    }



                    //A B C Mainobject
                    PlayObjectBaseLogic.PlayObjectType type = GameHandler.ConvertMainType(tileData.MainPlayObject);
                    // Only normal cubes and colour-destroy boosts get a colour; every other main
                    // type is created with NON.
                    PlayObjectBaseLogic.PlayObjectColor color = PlayObjectBaseLogic.PlayObjectColor.NON;
                    // A data type that maps to NON is built as a normal cube, so every existing
                    // cell holds a main object.
                    if (type == PlayObjectBaseLogic.PlayObjectType.NON)
                    {
                        type = PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE;
                    }
                      
                    if (type == PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE || type == PlayObjectBaseLogic.PlayObjectType.COLOR_DESTROY)
                    {
                        // The random value is shifted up by one, so a helper returning values from
                        // 0 upward never yields colour value 0. The upper end is set by
                        // GameHandler.MaxColor.
                        color = (PlayObjectBaseLogic.PlayObjectColor)(RandomManager.GetBoardCreationRandom(0, GameHandler.instance.MaxColor) + 1);

                    }
                    // Events and UI are both off here; the UI for all objects is built in one pass
                    // at the end of CreateBoard.
                    CommonCreateNewPlayObject(currentTile, type, color, false, false);

                    //Check Main Object then FrontObject
                    if (tileData.FrontPlayObject != PlayObject.PlayObjectType.Non)
                    {

                        // A front object is layered onto the same tile after the main object and
                        // is always created without a colour.
                        type = GameHandler.ConvertMainType(tileData.FrontPlayObject);
                        color = PlayObjectBaseLogic.PlayObjectColor.NON;
                        CommonCreateNewPlayObject(currentTile, type, color, false, false);
                    }
 

 
                }
            }
 

             //Level 1 to 4 Center Same Color Boards
            if ((GameHandler.LevelNumber <= 4))
            {
                // Stays empty for level numbers other than 1 to 4, which leaves no cell protected
                // from recolouring.
                List<Tile> cleanTiles = new List<Tile>();

                // Levels 1 to 4 get progressively larger same-colour groups around the centre: 2,
                // 5, 7 and 9 cells. See CreateMatchInCenter for the exact cells.
                if (GameHandler.LevelNumber == 1)
                {
                    cleanTiles = CreateMatchInCenter(2);
                }
                if (GameHandler.LevelNumber == 2)
                {
                    cleanTiles = CreateMatchInCenter(5);
                }
                if (GameHandler.LevelNumber == 3) {
                    cleanTiles = CreateMatchInCenter(7);
                }
                if (GameHandler.LevelNumber == 4) {
                    cleanTiles = CreateMatchInCenter(9);
                }
                    // Recolours every other cube that has a main object so that it matches neither
                    // its lower nor its left neighbour. The centre cells are left as they are, and
                    // cubes next to them also avoid the centre colour, so the centre group stays
                    // the only ready-made match.
                    ManipulateTileNoMatch(GetAllTiles(), cleanTiles);
            }


            //For Playing Game
            if (!GameHandler.instance.OnlyLogic)
            {

                // UI pass: this runs only after all recolouring, so each view is built from final
                // colours.
                for (int x = 0; x < MaxBoardCells; x++)
                {
                    for (int y = 0; y < MaxBoardCells; y++)
                    {

                        Tile currentTile = BoardTiles[x][y];

                        // Every object in the tile gets a view, front objects included.
                        for (int i = 0; i < currentTile.ObjectsInTile.Count; i++)
                        {

                            PlayObjectBaseLogic po = currentTile.ObjectsInTile[i];

                            // The logic object creates its own view, which is then initialised and
                            // placed.
                            PlayObjectBaseUI baseUI = po.CreatePlayObjectUI();
                            baseUI.OnCreate(po);
                            baseUI.Init();
                            // The position is taken from the tile's grid coordinates through
                            // GraphicHelper, in the board's local space.
                            baseUI.Position(GraphicHelper.GetPositionInBoardLocal(po.CurrentTile.GetX(), po.CurrentTile.GetY()));
                        }

                    }
                }

            }



        }


        /// <summary>
        /// Recolours newly spawned normal cubes on levels below 5. It first removes any match they
        /// form with their lower or left neighbour. Then it tries single-cube recolourings, chosen
        /// at random and preferring colours of unfinished normal-cube objectives, until one gives a
        /// connected group of at least two. It returns true when such a colour stays, and false
        /// otherwise.
        /// </summary>
        public bool ManipulateFallingTiles(List<PlayObjectBaseLogic> newNormalCubesList)
        {
 
            // From level 5 on, falling cubes keep their random colours.
            if (GameHandler.LevelNumber >= 5)
            {
                return false;
            }
                // Collects the tiles holding the new cubes so that ManipulateTileNoMatch can
                // recolour only those.
                List<Tile> newTiles = new List<Tile>();

            //ManipulateTileNoMatch( converts given tiles asap do not create destroyable conncetion!!!
            for (int i = 0; i < newNormalCubesList.Count; i++)
            {
                Tile tile = newNormalCubesList[i].CurrentTile;
                newTiles.Add(tile);
            }

            // An empty ignore list means only the lower and left neighbours' colours are forbidden
            // for each new cube.
            ManipulateTileNoMatch(newTiles, new List<Tile>());

            // Each entry pairs one tile, wrapped in its own new list, with one candidate colour.
            // The list keys are distinct objects, so the same tile can appear under several
            // colours without a duplicate-key error from Add.
            Dictionary<List<Tile>, PlayObjectBaseLogic.PlayObjectColor> colorList = new Dictionary<List<Tile>, PlayObjectBaseLogic.PlayObjectColor>();
            // Holds the subset of candidates whose colour is still needed by an unfinished
            // normal-cube objective; these are tried first.
            Dictionary<List<Tile>, PlayObjectBaseLogic.PlayObjectColor> highColorList = new Dictionary<List<Tile>, PlayObjectBaseLogic.PlayObjectColor>();

            //Check neigbours if there is something need to be uncounnected!
            for (int i = 0; i < newNormalCubesList.Count; i++)
            {
                Tile tile = newNormalCubesList[i].CurrentTile;

                // Counts how many neighbouring normal cubes carry each colour, per new cube.
                Dictionary<PlayObjectBaseLogic.PlayObjectColor, int> colorToNeighborPoCount = new Dictionary<PlayObjectBaseLogic.PlayObjectColor, int>();

                // Loop On Tiles Neigbors
                for (int j = 0; j < tile.Neighbors.Count; j++)
                {
                    // Only neighbours reporting a normal cube are counted; boosts and blockers are
                    // ignored.
                    PlayObjectBaseLogic po = tile.Neighbors[j].GetTouchableObject(true);
                    if (po != null && po.MainType == PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE)
                    {
                        if (!colorToNeighborPoCount.ContainsKey(po.SubType))
                        {
                            colorToNeighborPoCount.Add(po.SubType, 0);
                        }
                        colorToNeighborPoCount[po.SubType]++;
                    }

                }
                //Loop colors
                foreach (PlayObjectBaseLogic.PlayObjectColor color in colorToNeighborPoCount.Keys)
                {
                    //If any color is  0 2 or 3 Need!!!
                    if (colorToNeighborPoCount[color] < 4)
                    {
                        //We Need To Fix This!!
                        colorList.Add(new List<Tile>() { tile}, color);

                        // A candidate is added once for each matching unfinished objective, so two
                        // objectives for the same colour make that tile and colour twice as likely
                        // to be drawn.
                        foreach(ObjectiveCalculater objective in LevelObjectives.instance.AnalizedObjectives)
                        {
                            if (!objective.IsCompleted() && objective.MainType == PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE && objective.SubType == color)
                            {
                                highColorList.Add(new List<Tile>() { tile}, color);

                            }
                        }


                    }
                }
            }

            // Empty when none of the new cubes has a neighbouring normal cube, so nothing can be
            // connected.
            if (colorList.Count == 0)
            {
                //No Need To Fix 
                return false;
            }


            // The general candidate list is used only when no objective candidate exists. If every
            // objective candidate fails, the method returns false without trying the general list.
            if (highColorList.Count > 0)
            {
                bool needChange = true;
                while (needChange && highColorList.Count > 0)
                {
                    needChange = false;
                    // Draws a random position among the remaining keys, which the foreach then
                    // reaches by counting index down to zero in enumeration order.
                    int index = UnityEngine.Random.Range(0, highColorList.Count);
                    foreach (List<Tile> tiles in highColorList.Keys)
                    {
                        if (index == 0)
                        {
                            // The tile in the key is the one holding the new cube, so its main
                            // object is the cube that gets recoloured.
                            PlayObjectBaseLogic po = tiles[0].GetMainObject();
                            PlayObjectBaseLogic.PlayObjectColor oldColor = po.SubType;
                            // Applies the candidate colour tentatively so GetConnectedTiles can
                            // test it.
                            po.SubType = highColorList[tiles];
                            List<Tile> goodTiles = GameHandler.instance.GetConnectedTiles(po.CurrentTile);
                            // A group of at least two connected tiles counts as success, and the
                            // new colour is kept.
                            if (goodTiles.Count >= 2)
                            {
                                // Current Color works we will stay with it


                                return true;
                            }
                            // Restores the original colour so a failed attempt leaves the board as
                            // it was.
                            po.SubType = oldColor;
                            //No use Complete This One Change To Other One
                            highColorList.Remove(tiles);
                            needChange = true;
                            // Leaving the foreach straight after Remove keeps the dictionary from
                            // being enumerated after it changed, which would throw; the while loop
                            // then redraws from the smaller set.
                            break;
                        }
                        index--;
                    }
                }

            }
            else
            {
                // Same random try-and-revert loop as above, over every candidate colour.
                bool needChange = true;
                while (needChange && colorList.Count >0)
                {
                    needChange = false;
                    int index = UnityEngine.Random.Range(0, colorList.Count);
                    foreach (List<Tile> tiles in colorList.Keys)
                    {
                        if (index == 0)
                        {
                            PlayObjectBaseLogic po = tiles[0].GetMainObject();
                            PlayObjectBaseLogic.PlayObjectColor oldColor = po.SubType;
                            po.SubType = colorList[tiles];
                            List<Tile> goodTiles = GameHandler.instance.GetConnectedTiles(po.CurrentTile);
                            if (goodTiles.Count >= 2)
                            {
                                // Current Color works we will stay with it


                                return true;
                            }
                            po.SubType = oldColor;
                            //No use Complete This One Change To Other One
                            colorList.Remove(tiles);
                            needChange = true;
                            break;
                        }
                        index--;
                    }
                }



            }

            // Reached when every tried candidate failed; each trial colour has been reverted, so
            // only the earlier no-match recolouring remains.
            return false;

        }
        /// <summary>
        /// Returns up to 9 tiles in a plus shape around the centre (4,4) and sets the main object
        /// of each to colour A. The order is (4,4), (4,3), (4,5), (3,4), (5,4), (4,2), (4,6),
        /// (2,4), (6,4). So count 2 gives a vertical pair, 5 a small plus, 7 adds the vertical arm
        /// ends, and 9 adds the horizontal ones.
        /// </summary>
        List<Tile> CreateMatchInCenter(int count)
        {
            List<Tile> specialTiles = new List<Tile>();
            for (int i = 0; i < count; i++)
            {
                // x and y reset to the centre on every pass. A count above 9 would therefore
                // return the centre tile again for each extra index.
                int x = MaxBoardCells / 2;
                int y = MaxBoardCells / 2;

                if (i == 1)
                {
                    x = x + 0;
                    y = y - 1;

                }
                if (i == 2)
                {
                    x = x + 0;
                    y = y + 1;

                }
                if (i == 3)
                {
                    x = x - 1;
                    y = y + 0;

                }
                if (i == 4)
                {
                    x = x + 1;
                    y = y + 0;

                }


                if (i == 5)
                {
                    x = x + 0;
                    y = y - 2;

                }
                if (i == 6)
                {
                    x = x + 0;
                    y = y + 2;

                }
                if (i == 7)
                {
                    x = x - 2;
                    y = y + 0;

                }
                if (i == 8)
                {
                    x = x + 2;
                    y = y + 0;
                }





                // GetTile is called without the existence flag, so in-range cells are always
                // returned, even ones marked as not existing.
                Tile tile = GetTile(x, y);
                // A tile without a main object is still added to the result but gets no colour.
                if (tile.GetMainObject() != null)
                {
                    tile.GetMainObject().SubType = PlayObjectBaseLogic.PlayObjectColor.A;
                }

                specialTiles.Add(tile);


            }
            return specialTiles;
        }

        /// <summary>
        /// Walks the whole board in column order and recolours each normal cube in manipulateTiles,
        /// skipping any tile in ignoreTiles. Lower and left neighbours were already handled earlier
        /// in this walk and so hold their final colours. Any later pair is checked when the later
        /// tile looks down or left, so comparing with those two sides is enough. Upper and right
        /// neighbours are checked only when they are in ignoreTiles, because those never change.
        /// The method always returns true.
        /// </summary>
        bool ManipulateTileNoMatch(List<Tile> manipulateTiles, List<Tile> ignoreTiles)
        {

            for (int i = 0; i < MaxBoardCells; i++)
            {
                for (int j = 0; j < MaxBoardCells; j++)
                {
                    Tile currentTile = BoardTiles[i][j];
                    // Ignored tiles are never recoloured, though their colours still matter as
                    // neighbours.
                    if (ignoreTiles.Contains(currentTile))
                    {
                        continue;
                    }

                    // List.Contains is a linear search, so this costs the length of
                    // manipulateTiles for each of the 81 cells.
                    if (manipulateTiles.Contains(currentTile))
                    {
                        //Benim Uygulamam Bu Tile In Icinde Olan  Nesnelere Bakıp Neigibor Color Bakalım
                        for (int k = 0; k < currentTile.ObjectsInTile.Count; k++)
                        {
                            PlayObjectBaseLogic po = currentTile.ObjectsInTile[k];
                            // Only normal cubes are recoloured; front objects and boosts in the
                            // same tile are skipped.
                            if (po.MainType != PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE)
                            {
                                continue;
                            }

                            // GetTile returns null off the board, so edge cells simply have fewer
                            // forbidden colours.
                            PlayObjectBaseLogic downPO = GetTile(i, j - 1) == null ? null : GetTile(i, j - 1).GetMainObject();
                            PlayObjectBaseLogic leftPO = GetTile(i - 1, j) == null ? null : GetTile(i - 1, j).GetMainObject();
                            // NON is always forbidden, so a cube that starts as NON is forced onto
                            // a real colour.
                            List<PlayObjectBaseLogic.PlayObjectColor> forbiddenColors = new List<PlayObjectBaseLogic.PlayObjectColor>() { PlayObjectBaseLogic.PlayObjectColor.NON, (downPO == null ? PlayObjectBaseLogic.PlayObjectColor.NON : downPO.SubType), (leftPO == null ? PlayObjectBaseLogic.PlayObjectColor.NON : leftPO.SubType) };

                            PlayObjectBaseLogic upPO = GetTile(i, j + 1) == null ? null : GetTile(i, j + 1).GetMainObject();
                            PlayObjectBaseLogic rightPO = GetTile(i + 1, j) == null ? null : GetTile(i + 1, j).GetMainObject();
                            // The upper neighbour matters only if it is protected, as the centre
                            // cells from CreateMatchInCenter are; other upper neighbours are
                            // handled when their own turn comes.
                            if (upPO != null && ignoreTiles.Contains(upPO.CurrentTile))
                            {
                                forbiddenColors.Add(upPO.SubType);
                            }
                            if (rightPO != null && ignoreTiles.Contains(rightPO.CurrentTile))
                            {
                                forbiddenColors.Add(rightPO.SubType);
                            }

                            // Caps the colour search at 1000 steps; if it runs out, the cube keeps
                            // whatever colour it was last given.
                            int safte = 1000;
                            //Now Change Color
                            int start = (int)po.SubType;
                            // If every colour from 1 to MaxColor is forbidden, nothing ever passes
                            // this test and only the safety counter ends the loop.
                            while (forbiddenColors.Contains(po.SubType))
                            {
                                safte--;
                                if(safte == 0)
                                {
                                    UnityEngine.Debug.LogError("SAFTEY");
                                    break;
                                }





                                // Value 0 is skipped, so the search never lands on it.
                                if (start == 0)
                                {
                                    start = 1;
                                }

                              

                                // Wraps to 1 after the highest colour value MaxColor.
                                if (start > GameHandler.instance.MaxColor)
                                {
                                    start = 1;
                                }
                                po.SubType = (PlayObjectBaseLogic.PlayObjectColor)start;
                                start++;
                            }








                        }
                    }





                }
            }



            // Callers here ignore the result.
            return true;
        }
 

  





        /// <summary>
        /// Draws strips along the outline of existing tiles that have IsBig set, wherever they
        /// border a missing cell or the board edge. It gathers two corner points per open side and
        /// drops a coloured marker at each point. Horizontal strips come from grouping LEFT points
        /// and DOWN points. Vertical strips come from column-wise groups that are sorted top to
        /// bottom and split into bars by a small state machine.
        /// </summary>
        void CreateBorders()
        {
            // Collects two points per open side of each qualifying tile, each tagged with its tile
            // index and side.
            List<BorderCreationData> allCoords = new List<BorderCreationData>();

            for(int x = 0; x < MaxBoardCells; x++)
            {
                for (int y = 0; y < MaxBoardCells; y++)
                {
                    Tile t = BoardTiles[x][y];
                    // Cells that do not exist get no border of their own.
                    if (!t.IsExist() )
                    {
                        continue;
                    }
                    if (!t.IsBig )
                    {
                        continue;
                    }
 

                    // With the existence flag on, GetTile returns null both off the board and for
                    // non-existing cells, so either case opens a side.
                    bool left = GetTile(x - 1, y, true) == null;
                    bool right = GetTile(x + 1, y, true) == null;
                    bool up = GetTile(x, y + 1, true) == null;
                    bool down = GetTile(x, y - 1, true) == null;


                    // Tile size in world units: the sprite's bounds scaled by the image's lossy
                    // scale.
                    Vector3 size = t.TileImage.sprite.bounds.size;
                    size = new Vector3(size.x * t.TileImage.transform.lossyScale.x,size.y * t.TileImage.transform.lossyScale.y, size.z);

                    Vector3 pos = t.TileImage.transform.position;
                    // Half extents, used to place the corner points around the tile image's
                    // centre.
                    float halfX = size.x * 0.5f;
                    float halfY = size.y * 0.5f;
                    // A LEFT side adds its top-left and then its bottom-left corner; both share
                    // the same x.
                    if (left) { allCoords.Add(new BorderCreationData(new Vector3(pos.x - halfX, pos.y + halfY, pos.z), new Vector2Int(x, y), BorderCreationData.BType.LEFT)); }
                    if (left) { allCoords.Add(new BorderCreationData(new Vector3(pos.x - halfX, pos.y - halfY, pos.z), new Vector2Int(x, y), BorderCreationData.BType.LEFT)); }

                    // A RIGHT side adds its top-right and then its bottom-right corner.
                    if (right) { allCoords.Add(new BorderCreationData(new Vector3(pos.x + halfX, pos.y + halfY, pos.z), new Vector2Int(x, y), BorderCreationData.BType.RIGHT)); }
                    if (right) { allCoords.Add(new BorderCreationData(new Vector3(pos.x + halfX, pos.y - halfY, pos.z), new Vector2Int(x, y), BorderCreationData.BType.RIGHT)); }


                    // An UP side adds its top-right and then its top-left corner.
                    if (up) { allCoords.Add(new BorderCreationData(new Vector3(pos.x + halfX, pos.y + halfY, pos.z), new Vector2Int(x, y), BorderCreationData.BType.UP)); }
                    if (up) { allCoords.Add(new BorderCreationData(new Vector3(pos.x - halfX, pos.y + halfY, pos.z), new Vector2Int(x, y), BorderCreationData.BType.UP)); }


                    // A DOWN side adds its bottom-right and then its bottom-left corner, so the
                    // right corner comes first in the list.
                    if (down) { allCoords.Add(new BorderCreationData(new Vector3(pos.x + halfX, pos.y - halfY, pos.z), new Vector2Int(x, y), BorderCreationData.BType.DOWN)); }
                    if (down) { allCoords.Add(new BorderCreationData(new Vector3(pos.x - halfX, pos.y - halfY, pos.z), new Vector2Int(x, y), BorderCreationData.BType.DOWN)); }





                }
            }





            List<BorderCreationData> leftXCoords = new List<BorderCreationData>();
            List<BorderCreationData> downYCoords = new List<BorderCreationData>();
            List<BorderCreationData> rightXCoords = new List<BorderCreationData>();
            List<BorderCreationData> upYCoords = new List<BorderCreationData>();


            for(int i=0; i< allCoords.Count; i++)
            {
                // One marker object per collected point, placed at that point in world space.
                GameObject g = Instantiate(temp);
                g.transform.position = allCoords[i].position;
                g.transform.localScale = Vector3.one;
                g.SetActive(true);
                if (allCoords[i].Btype == BorderCreationData.BType.LEFT) { g.GetComponentInChildren<SpriteRenderer>().color = Color.green; }

                // UP points get no tint and keep the colour of the clone.
                if (allCoords[i].Btype == BorderCreationData.BType.DOWN) { g.GetComponentInChildren<SpriteRenderer>().color = Color.red; }

                if (allCoords[i].Btype == BorderCreationData.BType.LEFT) { g.GetComponentInChildren<SpriteRenderer>().color = Color.blue; }

                if (allCoords[i].Btype == BorderCreationData.BType.RIGHT) { g.GetComponentInChildren<SpriteRenderer>().color = Color.yellow; }


                // Splits the points into one list per side for the grouping passes below.
                if (allCoords[i].Btype == BorderCreationData.BType.LEFT) { leftXCoords.Add(allCoords[i]); }
                if (allCoords[i].Btype == BorderCreationData.BType.DOWN) { downYCoords.Add(allCoords[i]); }
                if (allCoords[i].Btype == BorderCreationData.BType.RIGHT) { rightXCoords.Add(allCoords[i]); }
                if (allCoords[i].Btype == BorderCreationData.BType.UP) { upYCoords.Add(allCoords[i]); }



            }




            // Each inner list is a chain of LEFT points in the same tile row whose tile columns
            // differ by at most one from some member.
            List<List<BorderCreationData>> sameXCoords = new List<List<BorderCreationData>>();
            List<BorderCreationData> leftMove = new List<BorderCreationData>(leftXCoords);


            // Walks backwards so RemoveAt never shifts a point that has not been visited yet.
            for (int x = leftMove.Count - 1; x >= 0; x--)
            {
                BorderCreationData pozCurrent = leftMove[x];

                bool added = false;
                for (int y = 0; y < sameXCoords.Count; y++)
                {
                    bool chainAdded = false;

                    for (int k = 0; k < sameXCoords[y].Count; k++)
                    {
                        BorderCreationData pozInside = sameXCoords[y][k];

                        // A point joins the first existing group holding a point from the same row
                        // and a column at most one away; other groups are not merged in.
                        if (Mathf.Abs( pozCurrent.tileIndex.x - pozInside.tileIndex.x)   <= 1 && pozCurrent.tileIndex.y == pozInside.tileIndex.y)
                        {
                            chainAdded = true;
                            break;
                        }
                    }


                    if (chainAdded)
                    {
                        sameXCoords[y].Add(pozCurrent);
                        leftMove.RemoveAt(x);
                        added = true;
                        break;
                    }



                }
                if (!added)
                {
                    // A point with no matching group starts a new one.
                    sameXCoords.Add(new List<BorderCreationData>() { pozCurrent });
                    leftMove.RemoveAt(x);
                }
            }



            for (int i = 0; i < sameXCoords.Count; i++)
            {
                // Finds the points with the smallest and largest world x in the group.
                BorderCreationData smallest = sameXCoords[i][0];
                BorderCreationData biggest = sameXCoords[i][0];
                for (int j = 0; j < sameXCoords[i].Count; j++)
                {
                    smallest = smallest.position.x < sameXCoords[i][j].position.x ? smallest : sameXCoords[i][j];
                    biggest = biggest.position.x > sameXCoords[i][j].position.x ? biggest : sameXCoords[i][j];
                }



                SpriteRenderer sp = GameObject.Instantiate(EmptyImage).GetComponent<SpriteRenderer>();
                // The strip runs between the extreme x values. Example: a group from x=1.0 to
                // x=3.0 gives a strip 2.0 long centred at x=2.0 on the smallest point's y.
                float distance = Vector3.Distance(biggest.position, smallest.position);
                sp.transform.position = smallest.position + new Vector3(distance, 0f, 0f) * 0.5f;
                // Scales the sprite so that its width equals the span. Its thickness is 5% of a
                // world tile, independent of the sprite's own height.
                float size = distance / sp.sprite.bounds.size.x;
                float height = GetWorldTileSize() * 0.05f / sp.sprite.bounds.size.y;
                sp.transform.localScale = new Vector3(size, height, 0f);
                sp.gameObject.SetActive(true);

            }
 
            //right down same x
            List<List<BorderCreationData>> sameXdownCoords = new List<List<BorderCreationData>>();
            // Same grouping and drawing as above, applied to DOWN points, so each run of
            // neighbouring bottom edges in a row becomes one horizontal strip.
            List<BorderCreationData> downMove = new List<BorderCreationData>(downYCoords);

            for (int x = downMove.Count - 1; x >= 0; x--)
            {
                BorderCreationData pozCurrent = downMove[x];

                bool added = false;
                for (int y = 0; y < sameXdownCoords.Count; y++)
                {
                    bool chainAdded = false;

                    for (int k = 0; k < sameXdownCoords[y].Count; k++)
                    {
                        BorderCreationData pozInside = sameXdownCoords[y][k];

                        if (Mathf.Abs(pozCurrent.tileIndex.x - pozInside.tileIndex.x) <= 1 && pozCurrent.tileIndex.y == pozInside.tileIndex.y)
                        {
                            chainAdded = true;
                            break;
                        }
                    }


                    if (chainAdded)
                    {
                        sameXdownCoords[y].Add(pozCurrent);
                        downMove.RemoveAt(x);
                        added = true;
                        break;
                    }



                }
                if (!added)
                {
                    sameXdownCoords.Add(new List<BorderCreationData>() { pozCurrent });
                    downMove.RemoveAt(x);
                }
            }



            for (int i = 0; i < sameXdownCoords.Count; i++)
            {
                BorderCreationData smallest = sameXdownCoords[i][0];
                BorderCreationData biggest = sameXdownCoords[i][0];
                for (int j = 0; j < sameXdownCoords[i].Count; j++)
                {
                    smallest = smallest.position.x < sameXdownCoords[i][j].position.x ? smallest : sameXdownCoords[i][j];
                    biggest = biggest.position.x > sameXdownCoords[i][j].position.x ? biggest : sameXdownCoords[i][j];
                }



                SpriteRenderer sp = GameObject.Instantiate(EmptyImage).GetComponent<SpriteRenderer>();
                float distance = Vector3.Distance(biggest.position, smallest.position);
                sp.transform.position = smallest.position + new Vector3(distance, 0f, 0f) * 0.5f;
                float size = distance / sp.sprite.bounds.size.x;
                float height = GetWorldTileSize() * 0.05f / sp.sprite.bounds.size.y;
                sp.transform.localScale = new Vector3(size, height, 0f);
                sp.gameObject.SetActive(true);

            }



            //right  same x
            List<List<BorderCreationData>> sameXRightCoords = new List<List<BorderCreationData>>();
            // The right-hand vertical pass groups RIGHT points by tile column, whatever their row.
            List<BorderCreationData> rightMove = new List<BorderCreationData>(rightXCoords);
            // Fresh copies, because the horizontal passes emptied the earlier lists.
            leftMove = new List<BorderCreationData>(leftXCoords);
            downMove = new List<BorderCreationData>(downYCoords);


            for (int x = rightMove.Count - 1; x >= 0; x--)
            {
                BorderCreationData pozCurrent = rightMove[x];

                bool added = false;
                for (int y = 0; y < sameXRightCoords.Count; y++)
                {
                    bool chainAdded = false;

                    for (int k = 0; k < sameXRightCoords[y].Count; k++)
                    {
                        BorderCreationData pozInside = sameXRightCoords[y][k];

                        // Unlike the horizontal grouping, only the tile column is compared here,
                        // so every RIGHT point of one column lands in one group.
                        if (pozCurrent.tileIndex.x == pozInside.tileIndex.x)
                        {

                                chainAdded = true;


                            break;
                        }
                    }


                    if (chainAdded)
                    {
                        sameXRightCoords[y].Add(pozCurrent);
                        added = true;
                        break;
                    }



                }
                if (!added)
                {
                    sameXRightCoords.Add(new List<BorderCreationData>() { pozCurrent }) ;
                }
            }


            // Despite its name, remove true keeps the point. A LEFT point survives only when the
            // other point of the same tile lies further right. LEFT pairs share one x, so none
            // survive this filter.
            for (int x = leftMove.Count - 1; x >= 0; x--)
            {
                BorderCreationData posCurrent = leftMove[x];
                
                bool remove = false;

                for (int z = leftMove.Count-1; z >= 0; z--)
                {
                    BorderCreationData posCurrent2 = leftMove[z];
                    bool isSame = posCurrent.tileIndex.x == posCurrent2.tileIndex.x && posCurrent.tileIndex.y == posCurrent2.tileIndex.y;
                    if (z != x && isSame)
                    {
                        remove = posCurrent.position.x < posCurrent2.position.x;
                        break;
                    }
                }
                if (!remove)
                {
                    leftMove.RemoveAt(x);
                }
            }
            // Same filter for DOWN points. The bottom-left corner survives because its
            // bottom-right twin lies further right, and the bottom-right corner is dropped.
            for (int x = downMove.Count - 1; x >= 0; x--)
            {
                BorderCreationData posCurrent = downMove[x];
                bool remove = false;

                for (int z = downMove.Count - 1; z >= 0; z--)
                {
                    BorderCreationData posCurrent2 = downMove[z];
                    bool isSame = posCurrent.tileIndex.x == posCurrent2.tileIndex.x && posCurrent.tileIndex.y == posCurrent2.tileIndex.y;
                    if (z != x && isSame)
                    {
                        remove = posCurrent.position.x < posCurrent2.position.x;
                        break;
                    }
                }
                if (!remove)
                {
                    downMove.RemoveAt(x);
                }
            }


            // Adds each surviving point to the first group whose first point is one column to the
            // left at the same world x, within 0.01. A point in the same column also joins if both
            // points are UP or DOWN.
            for (int i=leftMove.Count-1; i>=0; i--)
            {

                BorderCreationData check = leftMove[i];
                bool added = false;

                for (int k=0; k < sameXRightCoords.Count; k++)
                {
                    // Only each group's first point is compared, so the column and x match is
                    // judged against that point alone.
                    BorderCreationData internalCheck = sameXRightCoords[k][0];
                    bool chainCheck = check.Btype == BorderCreationData.BType.DOWN || check.Btype == BorderCreationData.BType.UP;
                    bool chainCheck2 = internalCheck.Btype == BorderCreationData.BType.DOWN || internalCheck.Btype == BorderCreationData.BType.UP;

                    if ((check.tileIndex.x - 1 == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f)
                        ||
                        (check.tileIndex.x == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f && chainCheck && chainCheck2))
                    {
                        sameXRightCoords[k].Add(check);
                        added = true;
                        break;
                    }


                }
                if (!added)
                {
                    sameXRightCoords.Add(new List<BorderCreationData>() { check });

                }
             }

            // Joins the surviving DOWN corners to the right-hand groups using the same rule.
            for (int i = downMove.Count - 1; i >= 0; i--)
            {

                BorderCreationData check = downMove[i];
                bool added = false;

                for (int k = 0; k < sameXRightCoords.Count; k++)
                {
                    BorderCreationData internalCheck = sameXRightCoords[k][0];
                    bool chainCheck = check.Btype == BorderCreationData.BType.DOWN || check.Btype == BorderCreationData.BType.UP;
                    bool chainCheck2 = internalCheck.Btype == BorderCreationData.BType.DOWN || internalCheck.Btype == BorderCreationData.BType.UP;

                    if ((check.tileIndex.x - 1 == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f)
                        ||
                        (check.tileIndex.x == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f && chainCheck && chainCheck2))
                    {
                        sameXRightCoords[k].Add(check);
                        added = true;
                        break;
                    }


                }
                if (!added)
                {
                    sameXRightCoords.Add(new List<BorderCreationData>() { check });

                }
            }
            // Reloads the full lists for a second, opposite filter.
            leftMove = new List<BorderCreationData>(leftXCoords);
            downMove = new List<BorderCreationData>(downYCoords);

            for (int i = leftMove.Count - 1; i >= 0; i--)
            {

                BorderCreationData check = leftMove[i];
                // Starts as true, so a point without a twin from the same tile is kept.
                bool added = true;

                for (int k = leftMove.Count-1; k >=0; k--)
                {
                    BorderCreationData internalCheck = leftMove[k];
                    bool isCurrentPoz = check.tileIndex.x == internalCheck.tileIndex.x && check.tileIndex.y == internalCheck.tileIndex.y;
                 
 
                    if (k != i && isCurrentPoz)
                    {
                        // Keeps the point only when it lies further right than its twin, so again
                        // no equal-x LEFT pair survives.
                        added = check.position.x > internalCheck.position.x;
                        break;
                    }


                }
                if (!added)
                {
                    leftMove.RemoveAt(i);

                }
            }


            for (int i = downMove.Count - 1; i >= 0; i--)
            {

                BorderCreationData check = downMove[i];
                bool added = true;

                for (int k = downMove.Count - 1; k >= 0; k--)
                {
                    BorderCreationData internalCheck = downMove[k];
                    
                    bool isCurrentPoz = check.tileIndex.x == internalCheck.tileIndex.x && check.tileIndex.y == internalCheck.tileIndex.y;

                
                    // For DOWN pairs this keeps the bottom-right corner, the opposite of the
                    // earlier filter.
                    if (k != i && isCurrentPoz )
                    {
                        added = check.position.x > internalCheck.position.x;
                        break;
                    }


                }
                if (!added)
                {
                    downMove.RemoveAt(i);

                }
            }




            for (int i = leftMove.Count - 1; i >= 0; i--)
            {

                BorderCreationData check = leftMove[i];
                bool added = false;

                for (int k = 0; k < sameXRightCoords.Count; k++)
                {
                    BorderCreationData internalCheck = sameXRightCoords[k][0];
                    bool chainCheck = check.Btype == BorderCreationData.BType.DOWN || check.Btype == BorderCreationData.BType.UP;
                    bool chainCheck2 = check.Btype == BorderCreationData.BType.DOWN || check.Btype == BorderCreationData.BType.UP;

                    // The second, same-column alternative adds nothing beyond the first test, so
                    // these points join a group whenever they share its first point's column and
                    // x.
                    if ((check.tileIndex.x == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f)
                        ||
                        (check.tileIndex.x == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f && chainCheck && chainCheck2))
                    {
                        sameXRightCoords[k].Add(check);
                        added = true;
                        break;
                    }


                }
                if (!added)
                {
                    sameXRightCoords.Add(new List<BorderCreationData>() { check });

                }
            }
            for (int i = downMove.Count - 1; i >= 0; i--)
            {

                BorderCreationData check = downMove[i];
                bool added = false;

                for (int k = 0; k < sameXRightCoords.Count; k++)
                {
                    BorderCreationData internalCheck = sameXRightCoords[k][0];
                    bool chainCheck = check.Btype == BorderCreationData.BType.DOWN || check.Btype == BorderCreationData.BType.UP;
                    bool chainCheck2 = check.Btype == BorderCreationData.BType.DOWN || check.Btype == BorderCreationData.BType.UP;

                    if ((check.tileIndex.x == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f)
                        ||
                        (check.tileIndex.x == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f && chainCheck && chainCheck2))
                    {
                        sameXRightCoords[k].Add(check);
                        added = true;
                        break;
                    }


                }
                if (!added)
                {
                    sameXRightCoords.Add(new List<BorderCreationData>() { check });

                }
            }


            // Each right-hand group is sorted and then split into vertical bars.
            for (int x = 0; x < sameXRightCoords.Count; x++)
            {
                bool needRetry = false;
                // Bubble sort by world y, highest first; it repeats until a full sweep makes no
                // swap.
                do
                {
                    needRetry = false;
                    for (int k = sameXRightCoords[x].Count - 1; k >=1; k--)
                    {

                        BorderCreationData current = sameXRightCoords[x][k];
                        if (current.position.y > sameXRightCoords[x][k - 1].position.y)
                        {
                            needRetry = true;
                            sameXRightCoords[x][k] = sameXRightCoords[x][k - 1];
                            sameXRightCoords[x][k - 1] = current;
                        }

                    }
                } while (needRetry);










                // Among points with exactly equal y, LEFT points move ahead of the others, and
                // RIGHT points move ahead of everything but LEFT and RIGHT.
                do
                {
                    needRetry = false;
                    for (int k = sameXRightCoords[x].Count - 1; k >= 1; k--)
                    {
                        
                        BorderCreationData current = sameXRightCoords[x][k];
                        if (current.position.y == sameXRightCoords[x][k - 1].position.y )
                        {
                            if (current.Btype == BorderCreationData.BType.LEFT && sameXRightCoords[x][k - 1].Btype != BorderCreationData.BType.LEFT)
                            {
                                needRetry = true;
                                sameXRightCoords[x][k] = sameXRightCoords[x][k - 1];
                                sameXRightCoords[x][k - 1] = current;
                            }
                            else if(current.Btype == BorderCreationData.BType.RIGHT && sameXRightCoords[x][k - 1].Btype != BorderCreationData.BType.LEFT && sameXRightCoords[x][k - 1].Btype != BorderCreationData.BType.RIGHT)
                            {
                                needRetry = true;
                                sameXRightCoords[x][k] = sameXRightCoords[x][k - 1];
                                sameXRightCoords[x][k - 1] = current;

                            }
                        }
                    }
                } while (needRetry);



                // Each bar is a pair of points: the upper end first, then the lower end.
                List<List<BorderCreationData>> verticalBars = new List<List<BorderCreationData>>();

                // The topmost point opens the first bar.
                BorderCreationData barStart = sameXRightCoords[x][0];
                // Set after an UP point. While set, every point that is not DOWN is skipped until
                // a DOWN point arrives.
                bool downClear = false;
                //Now We Have Ordered Pieces Of Borders Sperate Them By Creation!
                for (int k = 1; k < sameXRightCoords[x].Count; k++)
                {

                    BorderCreationData point = sameXRightCoords[x][k];
                    bool currentIsDown = point.Btype == BorderCreationData.BType.DOWN;
                    bool isLast = k + 1 == sameXRightCoords[x].Count;

                    // Points that are not DOWN after an UP point are skipped, so the next bar can
                    // only start from a DOWN point.
                    if (downClear && !currentIsDown)
                    {
                        continue;
                    }

                    // An UP point closes the current bar.
                    downClear = point.Btype == BorderCreationData.BType.UP;
                    if (downClear)
                    {

                        bool goSpanw = true;
                        // A bar from a DOWN point to an UP point is drawn only when the tile one
                        // column left and one row below the start exists.
                        if (barStart.Btype == BorderCreationData.BType.DOWN && point.Btype == BorderCreationData.BType.UP)
                        {
                            //Get Down
                            if (GetTile(barStart.tileIndex.x -1, barStart.tileIndex.y-1, true) == null )
                            {
                                goSpanw = false;
                            }
                        }
                        if (goSpanw)
                        {
                            verticalBars.Add(new List<BorderCreationData>() { barStart, point});
                        }
                        // Cleared so the next DOWN point can open a new bar.
                        barStart = null;
                    }
                    else if (currentIsDown)
                    {
                        // A DOWN point with no open bar becomes the new start.
                        if (barStart == null)
                        {
                            barStart = point;
                        }
                        else
                        {
                            // A bar opened by a LEFT point ends at this DOWN point only if the
                            // start's own tile exists; otherwise the DOWN point restarts the bar.
                            if (barStart.Btype == BorderCreationData.BType.LEFT)
                            {
                                if (GetTile(barStart.tileIndex.x, barStart.tileIndex.y, true) != null)
                                {
                                    verticalBars.Add(new List<BorderCreationData>() { barStart, point });
                                    barStart = null;
                                }
                                else
                                {
                                    barStart = point;
                                }
                            }
                            else if (barStart.Btype == BorderCreationData.BType.RIGHT)
                            {
                                // A bar opened by a RIGHT point always ends at the next DOWN
                                // point.
                                verticalBars.Add(new List<BorderCreationData>() { barStart, point });
                                barStart = null;
                            }
                        }
                    }
                    else if (isLast && barStart != null)
                    {
                        // The last point of the group closes any bar still open.
                        verticalBars.Add(new List<BorderCreationData>() {  barStart, point });
                        barStart = null;

                    }

                    


 
                }



                for (int k = 0; k < verticalBars.Count; k++)
                {
                    BorderCreationData smallest = verticalBars[k][0];
                    BorderCreationData biggest = verticalBars[k][1];






                    SpriteRenderer sp = GameObject.Instantiate(EmptyImage).GetComponent<SpriteRenderer>();
                    // The length is the distance between the two ends. The centre sits half that
                    // distance above the lower end, since the list is sorted from highest y down.
                    float distance = Vector3.Distance(smallest.position, biggest.position);
                    sp.transform.position = biggest.position + new Vector3(0f, distance, 0f) * 0.5f;
                    // Thickness is again 5% of a world tile. Here the x scale holds the thickness
                    // and the y scale holds the length.
                    float height = GetWorldTileSize() * 0.05f / sp.sprite.bounds.size.x;
                    float size = distance / sp.sprite.bounds.size.y;

                    sp.transform.localScale = new Vector3(height, size, 0f);
                    sp.gameObject.SetActive(true);

                }











            }



            // The left-hand vertical pass mirrors the right-hand one, grouping UP points by
            // column.
            List<List<BorderCreationData>> sameXLeftCoords = new List<List<BorderCreationData>>();
            List<BorderCreationData> upMove = new List<BorderCreationData>(upYCoords);
            leftMove = new List<BorderCreationData>(leftXCoords);
            downMove = new List<BorderCreationData>(downYCoords);


            // A point is removed only when a twin from the same tile exists and lies at least as
            // far right. A point with no twin stays, and so does the right-hand member of a DOWN
            // pair; a LEFT pair, sharing one x, is removed entirely.
            for (int x = leftMove.Count - 1; x >= 0; x--)
            {
                BorderCreationData posCurrent = leftMove[x];
                bool keep = false;
                bool found = false;

                for (int z = leftMove.Count - 1; z >= 0; z--)
                {
                    BorderCreationData posCurrent2 = leftMove[z];
                    bool isSame = posCurrent.tileIndex.x == posCurrent2.tileIndex.x && posCurrent.tileIndex.y == posCurrent2.tileIndex.y;
                    if (z != x && isSame)
                    {
                        found = true;
                        keep = posCurrent.position.x > posCurrent2.position.x;
                        break;
                    }
                }
                if (!keep && found)
                {
                    leftMove.RemoveAt(x);
                }
            }
            for (int x = downMove.Count - 1; x >= 0; x--)
            {
                BorderCreationData posCurrent = downMove[x];
                bool keep = false;
                bool found = false;

                for (int z = downMove.Count - 1; z >= 0; z--)
                {
                    BorderCreationData posCurrent2 = downMove[z];
                    bool isSame = posCurrent.tileIndex.x == posCurrent2.tileIndex.x && posCurrent.tileIndex.y == posCurrent2.tileIndex.y;
                    if (z != x && isSame)
                    {
                        found = true;
                        keep = posCurrent.position.x > posCurrent2.position.x;
                        break;
                    }
                }
                if (!keep && found)
                {
                    downMove.RemoveAt(x);
                }
            }


            // Every UP point of one tile column ends up in one group.
            for (int x = upMove.Count - 1; x >= 0; x--)
            {
                BorderCreationData pozCurrent = upMove[x];

                bool added = false;
                for (int y = 0; y < sameXLeftCoords.Count; y++)
                {
                    bool chainAdded = false;

                    for (int k = 0; k < sameXLeftCoords[y].Count; k++)
                    {
                        BorderCreationData pozInside = sameXLeftCoords[y][k];

                        if (     pozCurrent.tileIndex.x == pozInside.tileIndex.x)
                        {
                            chainAdded = true;
                            break;
                        }
                    }


                    if (chainAdded)
                    {
                        sameXLeftCoords[y].Add(pozCurrent);
                        added = true;
                        break;
                    }



                }
                if (!added)
                {
                    sameXLeftCoords.Add(new List<BorderCreationData>() { pozCurrent });
                }
            }


            for (int i = leftMove.Count - 1; i >= 0; i--)
            {

                BorderCreationData check = leftMove[i];
                bool added = false;

                for (int k = 0; k < sameXLeftCoords.Count; k++)
                {
                    BorderCreationData internalCheck = sameXLeftCoords[k][0];
                    bool chainCheck = check.Btype == BorderCreationData.BType.DOWN || check.Btype == BorderCreationData.BType.UP;
                    bool chainCheck2 = internalCheck.Btype == BorderCreationData.BType.DOWN || internalCheck.Btype == BorderCreationData.BType.UP;

                    // Mirrors the right-hand rule, matching a point whose column is one to the
                    // left of the group's first point at the same world x.
                    if ((check.tileIndex.x + 1 == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f)
                        ||
                        (check.tileIndex.x == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f && chainCheck && chainCheck2))
                    {
                        sameXLeftCoords[k].Add(check);
                        added = true;
                        break;
                    }


                }
                if (!added)
                {
                    sameXLeftCoords.Add(new List<BorderCreationData>() { check });

                }
            }

            for (int i = downMove.Count - 1; i >= 0; i--)
            {

                BorderCreationData check = downMove[i];
                bool added = false;

                for (int k = 0; k < sameXLeftCoords.Count; k++)
                {
                    BorderCreationData internalCheck = sameXLeftCoords[k][0];
                    bool chainCheck = check.Btype == BorderCreationData.BType.DOWN || check.Btype == BorderCreationData.BType.UP;
                    bool chainCheck2 = internalCheck.Btype == BorderCreationData.BType.DOWN || internalCheck.Btype == BorderCreationData.BType.UP;

                    if ((check.tileIndex.x + 1 == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f)
                        ||
                        (check.tileIndex.x == internalCheck.tileIndex.x && Mathf.Abs(check.position.x - internalCheck.position.x) < 0.01f && chainCheck && chainCheck2))
                    {
                        sameXLeftCoords[k].Add(check);
                        added = true;
                        break;
                    }


                }
                if (!added)
                {
                    sameXLeftCoords.Add(new List<BorderCreationData>() { check });

                }
            }

            for (int x = 0; x < sameXLeftCoords.Count; x++)
            {
                bool needRetry = false;
                // Same bubble sort, highest y first. This pass has no tie-break by side.
                do
                {
                    needRetry = false;
                    for (int k = sameXLeftCoords[x].Count - 1; k >= 1; k--)
                    {

                        BorderCreationData current = sameXLeftCoords[x][k];
                        if (current.position.y > sameXLeftCoords[x][k - 1].position.y)
                        {
                            needRetry = true;
                            sameXLeftCoords[x][k] = sameXLeftCoords[x][k - 1];
                            sameXLeftCoords[x][k - 1] = current;
                        }

                    }
                } while (needRetry);











                List<List<BorderCreationData>> verticalBars = new List<List<BorderCreationData>>();

                BorderCreationData barStart = sameXLeftCoords[x][0];
                bool downClear = false;

                for (int k = 1; k < sameXLeftCoords[x].Count; k++)
                {

                    BorderCreationData point = sameXLeftCoords[x][k];
                    bool currentIsDown = point.Btype == BorderCreationData.BType.DOWN;
                    bool isLast = k + 1 == sameXLeftCoords[x].Count;

                    // As in the right-hand pass, points that are not DOWN after an UP point are
                    // skipped.
                    if (downClear && !currentIsDown)
                    {
                        continue;
                    }

                    downClear = point.Btype == BorderCreationData.BType.UP;
                    if (downClear)
                    {

                        bool goSpanw = true;
                        // A bar from a DOWN point to an UP point needs the tile one column right
                        // and one row below the start to exist.
                        if (barStart.Btype == BorderCreationData.BType.DOWN && point.Btype == BorderCreationData.BType.UP)
                        {
                            //Get Down
                            if (GetTile(barStart.tileIndex.x + 1, barStart.tileIndex.y - 1, true) == null)
                            {
                                goSpanw = false;
                            }
                        }
                        if (goSpanw)
                        {
                            verticalBars.Add(new List<BorderCreationData>() { barStart, sameXLeftCoords[x][k] });
                        }
                        barStart = null;
                    }
                    else if (currentIsDown)
                    {
                        // Here every DOWN point simply restarts the bar, with no side-specific
                        // checks.
                        barStart = sameXLeftCoords[x][k];
                    }
                    else if (isLast)
                    {
                        // The last point closes the open bar.
                        verticalBars.Add(new List<BorderCreationData>() { barStart , point});
                      
                        barStart = null;

                    }
                }
                for (int k = 0; k < verticalBars.Count; k++)
                    {
                        BorderCreationData smallest = verticalBars[k][0];
                        BorderCreationData biggest = verticalBars[k][1];






                        SpriteRenderer sp = GameObject.Instantiate(EmptyImage).GetComponent<SpriteRenderer>();
                        float distance = Vector3.Distance(smallest.position, biggest.position);
                        // Drawn the same way as the right-hand vertical strips.
                        sp.transform.position = biggest.position + new Vector3(0f, distance, 0f) * 0.5f;
                        float height = GetWorldTileSize() * 0.05f / sp.sprite.bounds.size.x;
                        float size = distance / sp.sprite.bounds.size.y;

                        sp.transform.localScale = new Vector3(height, size, 0f);
                        sp.gameObject.SetActive(true);

                    }

                







            }










        }

        /// <summary>
        /// Linear search over TileDatas, so each call costs the list's length; CreateBoard calls it
        /// for all 81 cells.
        /// </summary>
        private TileData GetTileData(int x, int y)
        {

            for(int i=0; i < TileDatas.Count; i++)
            {
                if(TileDatas[i].X == x && TileDatas[i].Y == y)
                {
                    return TileDatas[i];
                }
            }


            // The default object is not added to TileDatas, so each miss returns a new instance
            // with Exist set to true.
            return new TileData() { X = x, Y =y, Exist = true };
        }

        public float GetTileSize()
        {


            // Tile size in the rect's local units. Example: a width of 900 gives 100. sizeDelta
            // matches the rect's width only when its horizontal anchors coincide.
            return BoardParent.sizeDelta.x / MaxBoardCells;
        }

        public float GetWorldTileSize()
        {
            // GetWorldCorners fills the corners in the order bottom-left, top-left, top-right,
            // bottom-right.
            Vector3[] corners = new Vector3[4];
            BoardParent.GetWorldCorners(corners);

            // The world width is top-right x minus bottom-left x. Example: corners at x=-2.25 and
            // x=2.25 give 4.5, so a tile is 0.5 wide.
            return (corners[2].x - corners[0].x) / MaxBoardCells;
        }





        /// <summary>
        /// Returns the tile at (x, y), or null when the cell is off the board. Example: GetTile(-1,
        /// 3) returns null. With ignoreDisable true, a non-existing cell also returns null; without
        /// it, that tile object is returned anyway.
        /// </summary>
        public static Tile GetTile(int x, int y, bool ignoreDisable = false)
        {
            //We are on the edge!!
            if (x < 0 || x >= MaxBoardCells || y < 0 || y >= MaxBoardCells)
            {
                return null;
            }
            //We Are in Block But It May Not Be Exist In Here
            if (ignoreDisable && !instance.BoardTiles[x][y].IsExist() )
            {
                return null;
            }

             
            return instance.BoardTiles[x][y];
        }




        //Any Column
        public List<Tile> GetRowX(int x, int offset)
        {
            // Despite its name, returns whole columns: every tile of each column from x-offset to
            // x+offset, with columns off the board skipped. Example: x=8 and offset 1 give columns
            // 7 and 8.
            List<Tile> tilesInRow = new List<Tile>();

            for (int i = -offset; i <= offset; i++)
            {

                // When Board Tiles Smaller When Check X <= 9  here skip

                if (BoardTiles.Count <= x + i)
                {
                    // Skips columns past the last one, so Count may be smaller than MaxBoardCells.
                    continue;
                }
                //When Board Today Smaller When Check Deleted Ones
                if (0 > x + i)
                {
                    continue;
                }
                for (int j = 0; j < BoardTiles[x + i].Count; j++)
                {
                    tilesInRow.Add(BoardTiles[x + i][j]);
                }

            }

            return tilesInRow;
        }


        //Any Row
        public List<Tile> GetRowY(int y, int offset)
        {
            // Returns rows y-offset to y+offset across every column, grouped by column first. The
            // board height is taken from column 0.
            List<Tile> tilesInRow = new List<Tile>();

            for (int i = 0; i < BoardTiles.Count; i++)
            {
                for (int j = -offset; j <= offset; j++)
                {
                    // When Board Tiles Smaller When Check Y <= 9  here skip
                    if (BoardTiles[0].Count <= y + j)
                    {
                        continue;
                    }


                    //When Board Tiles Smaller When Check  when <=0 here skip
                    if (0 > y + j)
                    {
                        continue;
                    }


                    tilesInRow.Add(BoardTiles[i][y + j]);
                }

            }

            return tilesInRow;
        }
        /// <summary>
        /// Returns the square of side 2*distance+1 around the tile, clipped at the edges and
        /// including the tile itself. Example: distance 1 at corner (0,0) gives 4 tiles.
        /// Non-existing cells are included because GetTile is called without the flag.
        /// </summary>
        public List<Tile> GetAroundTiles(Tile center, int distance)
        {
            List<Tile> aroundTiles = new List<Tile>();

            for (int x = -distance; x <= distance; x++)
            {
                for (int y = -distance; y <= distance; y++)
                {
                    int relativeX = center.GetX() + x;
                    int relativeY = center.GetY() + y;

                    Tile t = GetTile(relativeX, relativeY);
                    if(t != null)
                    {
                        aroundTiles.Add(t);
                    }




                }
            }

            return aroundTiles;
        }

        /// <summary>
        /// Returns normal cubes of the given colour, plus any object whose flagForColorDestroy is
        /// this hitter. The null check keeps a null hitter from matching objects that have no flag.
        /// </summary>
        public List<Tile> GetTilesOfColor(PlayObjectBaseLogic.PlayObjectColor color, PlayObjectBaseLogic hitter)
        {
            List<Tile> colorTiles = new List<Tile>();


            for (int i = 0; i < BoardTiles.Count; i++)
            {
                for (int j = 0; j < BoardTiles[i].Count; j++)
                {
                    // Only the main object of each tile is tested.
                    PlayObjectBaseLogic po = BoardTiles[i][j].GetMainObject();
                    if (po == null)
                    {
                        continue;
                    }

                    if (
                        (po.MainType == PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE && po.SubType == color)
                        ||
                        (po.flagForColorDestroy == hitter && po.flagForColorDestroy != null)
                        )
                    {
                        colorTiles.Add(BoardTiles[i][j]);

                    }

                }
            }


            return colorTiles;
        }



        /// <summary>
        /// Returns every tile whose main object is a normal cube, of any colour. The argument is
        /// not read.
        /// </summary>
        public List<Tile> GetTilesAllColors(bool onlyNormalCubes)
        {
            List<Tile> colorTiles = new List<Tile>();


            for (int i = 0; i < BoardTiles.Count; i++)
            {
                for (int j = 0; j < BoardTiles[i].Count; j++)
                {
                    PlayObjectBaseLogic po = BoardTiles[i][j].GetMainObject();
                    if (po == null)
                    {
                        continue;
                    }

                    if (po.MainType == PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE)
                    {
                        colorTiles.Add(BoardTiles[i][j]);

                    }

                }
            }


            return colorTiles;
        }




        /// <summary>
        /// Returns every tile that holds a main object, so non-existing cells drop out, since
        /// CreateBoard gives them no objects.
        /// </summary>
        public List<Tile> GetAllTiles()
        {
            List<Tile> colorTiles = new List<Tile>();


            for (int i = 0; i < BoardTiles.Count; i++)
            {
                for (int j = 0; j < BoardTiles[i].Count; j++)
                {
                    PlayObjectBaseLogic po = BoardTiles[i][j].GetMainObject();
                    if (po == null)
                    {
                        continue;
                    }
                    colorTiles.Add(BoardTiles[i][j]);


                }
            }


            return colorTiles;
        }

        /// <summary>
        /// Returns tiles whose main object reports itself as a boost through GetIsBoost.
        /// </summary>
        public List<Tile> GetTilesAllBoosts()
        {
            List<Tile> boostTiles = new List<Tile>();


            for (int i = 0; i < BoardTiles.Count; i++)
            {
                for (int j = 0; j < BoardTiles[i].Count; j++)
                {
                    PlayObjectBaseLogic po = BoardTiles[i][j].GetMainObject();
                    if (po == null)
                    {
                        continue;
                    }

                    if (po.GetIsBoost())
                    {
                        boostTiles.Add(BoardTiles[i][j]);

                    }



                }
            }


            return boostTiles;
        }
        /// <summary>
        /// Returns tiles whose main object has exactly the given main type; front objects are not
        /// checked.
        /// </summary>
        public List<Tile> GetTilesOfMainType(PlayObjectBaseLogic.PlayObjectType type)
        {
            List<Tile> colorTiles = new List<Tile>();


            for (int i = 0; i < BoardTiles.Count; i++)
            {
                for (int j = 0; j < BoardTiles[i].Count; j++)
                {
                    PlayObjectBaseLogic po = BoardTiles[i][j].GetMainObject();
                    if (po == null)
                    {
                        continue;
                    }

                    if (po.MainType == type)
                    {
                        colorTiles.Add(BoardTiles[i][j]);

                    }

                }
            }


            return colorTiles;
        }




        /// <summary>
        /// Builds a logic object through CreatePlayObject, attaches it to the tile, and then sets
        /// its types. It builds the view only when createUI is true and the game is not running
        /// logic-only. It fires the object's OnCreate unless disableEvents is set. CreateBoard
        /// passes false for both flags and builds views in one pass later.
        /// </summary>
        public PlayObjectBaseLogic CommonCreateNewPlayObject(Tile tile, PlayObjectBaseLogic.PlayObjectType mainType, PlayObjectBaseLogic.PlayObjectColor subType, bool disableEvents, bool createUI)
        {




            PlayObjectBaseLogic po = CreatePlayObject<PlayObjectBaseLogic>(mainType);
            if(po != null)
            {
                // The tile is attached before the types are set.
                po.SetTile(tile);
                po.SetTypes(mainType, subType);

                // A view created here is placed straight at the tile's grid position in board
                // space.
                if (!GameHandler.instance.OnlyLogic && createUI)
                {
                    
                    PlayObjectBaseUI baseUI = po.CreatePlayObjectUI();
                    baseUI.OnCreate(po);
                    baseUI.Init();
                    baseUI.Position(GraphicHelper.GetPositionInBoardLocal(tile.GetX(), tile.GetY()));
                }
            }


            //For sound effects etc
            if (!disableEvents)
            {
                // The existing comment ties OnCreate to effects such as sound; CreateBoard
                // suppresses them during setup.
                po.OnCreate();
            }


            return po;
        }


        /// <summary>
        /// Maps a main type to a new logic instance. Types not listed, including NON, return
        /// default(T), which is null for reference types.
        /// </summary>
        public static T CreatePlayObject<T>(PlayObjectBaseLogic.PlayObjectType typeId)
        {
            switch (typeId)
            {
                // The detour through object is required because C# cannot cast a concrete class
                // straight to an unconstrained type parameter. A T that does not match the
                // instance throws InvalidCastException.
                case PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE: return (T)(object)new NormalCubeLogic();
                // Both missile directions share MissleLogic. The direction is carried by the main
                // type that SetTypes stores.
                case PlayObjectBaseLogic.PlayObjectType.MISSLE_HORIZONTAL: return (T)(object)new MissleLogic();
                case PlayObjectBaseLogic.PlayObjectType.MISSLE_VERTICAL: return (T)(object)new MissleLogic();
                case PlayObjectBaseLogic.PlayObjectType.BOMB: return (T)(object)new BombLogic();
                case PlayObjectBaseLogic.PlayObjectType.COLOR_DESTROY: return (T)(object)new ColorDestroyLogic();
                case PlayObjectBaseLogic.PlayObjectType.BUBBLE: return (T)(object)new BubbleLogic();
                case PlayObjectBaseLogic.PlayObjectType.BOX: return (T)(object)new BoxLogic();
                case PlayObjectBaseLogic.PlayObjectType.FRONT_ICE: return (T)(object)new FrontIceLogic();
                case PlayObjectBaseLogic.PlayObjectType.JAIL: return (T)(object)new JailLogic();
                case PlayObjectBaseLogic.PlayObjectType.LEGO_WHITE: return (T)(object)new LegoWhiteLogic();
                case PlayObjectBaseLogic.PlayObjectType.LEGO_COLOR: return (T)(object)new LegoColorLogic();

                case PlayObjectBaseLogic.PlayObjectType.SPREADING: return (T)(object)new SpreadingLogic();
                case PlayObjectBaseLogic.PlayObjectType.TOY: return (T)(object)new ToyLogic();

            }

            return default(T);
        }


    }
}
