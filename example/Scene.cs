/*
 * Creates, in code, the objects Unity would load from the scene and its prefabs: a tile prefab
 * with its image, the object view prefab, the lightning prefab, a scaled BoardParent, a Board
 * holding the level layout, and the GameHandler, LevelObjectives, ReferanceHandler and Audio
 * objects. Build makes no tiles itself. GameHandler.Start calls Board.Create only once the host
 * runs Engine.Frame, so every reference must be set before then.
 */
using BlockBlastTwo;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds what the Unity scene and its prefab assets would hold: the prefabs, BoardParent, the
    /// scene objects and a 9x9 level layout. The host then runs frames with Engine.Frame.
    /// </summary>
    public static class Scene
    {
        public static void Build()
        {
            GameObject tilePrefab = new GameObject("Tile");
            GameObject tileImage = new GameObject("TileImage");
            tileImage.transform.SetParent(tilePrefab.transform);
            // Tile.Create turns TileImage on or off by the cell's Exist flag, so the prefab
            // carries the Image on a child.
            tilePrefab.AddComponent<Tile>().TileImage = tileImage.AddComponent<Image>();

            GameObject playObjectUI = new GameObject("PlayObjectUI");
            // CreatePlayObjectUI takes pooled copies of this prefab and reads PlayObjectBaseUI
            // from them, so the component must be on it.
            playObjectUI.AddComponent<PlayObjectBaseUI>();

            GameObject lightningPart = new GameObject("LightningPart");
            lightningPart.AddComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(0.1f, 0.1f));
            GameObject lightning = new GameObject("Lightning");
            lightning.AddComponent<ColorDestroyEffect>().partPrefab = lightningPart;

            // 900 wide at scale 0.005: a tile is 100 local and 0.5 world units.
            RectTransform boardParent = new GameObject("BoardParent").AddComponent<RectTransform>();
            boardParent.sizeDelta = new Vector2(900f, 900f);
            boardParent.localScale = Vector3.one * 0.005f;

            Board board = new GameObject("Board").AddComponent<Board>();
            board.BoardParent = boardParent;
            board.TilePrefab = tilePrefab;
            // Every cell is Normal and exists, except the four corners, which don't exist, a box
            // and an iced cell.
            for (int x = 0; x < Board.MaxBoardCells; x++)
            {
                for (int y = 0; y < Board.MaxBoardCells; y++)
                {
                    // 8 is the last index of a 9-cell side, so only (0,0), (0,8), (8,0) and (8,8)
                    // match.
                    bool corner = (x == 0 || x == 8) && (y == 0 || y == 8);
                    // Cell (6,2) gets a box as its main object, and (2,6) a normal main object
                    // with front ice over it.
                    board.TileDatas.Add(new TileData()
                    {
                        X = x,
                        Y = y,
                        Exist = !corner,
                        MainPlayObject = corner ? PlayObject.PlayObjectType.Non : x == 6 && y == 2 ? PlayObject.PlayObjectType.Box : PlayObject.PlayObjectType.Normal,
                        FrontPlayObject = x == 2 && y == 6 ? PlayObject.PlayObjectType.FrontIce : PlayObject.PlayObjectType.Non
                    });
                }
            }

            // Colours run from A up to MaxColor, so 4 allows A through D.
            new GameObject("GameHandler").AddComponent<GameHandler>().MaxColor = 4;

            LevelObjectives objectives = new GameObject("LevelObjectives").AddComponent<LevelObjectives>();
            // With CurrentCount 0, GetObjectivesKeys returns this objective twice, once per key.
            objectives.AnalizedObjectives.Add(new ObjectiveCalculater() { MainType = PlayObjectBaseLogic.PlayObjectType.MISSION_KEY, TargetCount = 2 });
            objectives.AnalizedObjectives.Add(new ObjectiveCalculater() { MainType = PlayObjectBaseLogic.PlayObjectType.NORMAL_CUBE, SubType = PlayObjectBaseLogic.PlayObjectColor.A, TargetCount = 20 });

            ReferanceHandler references = new GameObject("ReferanceHandler").AddComponent<ReferanceHandler>();
            references.Lightning = lightning;
            references.LightningItemHitIdleParticle = new GameObject("LightningItemHitIdleParticle");
            references.LightningItemHitParticle = new GameObject("LightningItemHitParticle");
            references.PlayObjectUI = playObjectUI;

            Audio audio = new GameObject("Audio").AddComponent<Audio>();
            // Audio.playSound looks clips up by name, so callers must pass these exact names.
            audio.Clips.Add(new AudioClip("BlockBlast2-Beam"));
            audio.Clips.Add(new AudioClip("BlockBlast2-2ColorDestroy"));
        }
    }
}
