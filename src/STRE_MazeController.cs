/*
 * Generates the maze grid, builds one tile object per cell, and each frame reveals tiles around
 * the player by raycasting. Generate scales the configured size, runs the generator, destroys the
 * previous children, then instantiates tiles with random sprites, sorting order, shadows, triggers
 * and Frank. It then adds sun rays and dark voids at the entrance and exit, fades the view
 * distance in and raises OnGenerated. Update casts 32 rays from the player's local position and
 * tells each hidable hit to stay shown, stopping one hit past the first occluding wall.
 */
using System;
using BitStrap;
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;
using CoroutineUtility = DALRITRO.Utilities.CoroutineUtility;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class STRE_MazeController : MonoBehaviour
{
    [Header("Appearance")]
    [Space(8f)]
    [SerializeField] private GameObject wallPrefab;
    [SerializeField] private GameObject wallFullPrefab;
    [SerializeField] private GameObject floorPrefab;
    [SerializeField] private GameObject sunRaysPrefab;
    [SerializeField] private GameObject darkVoidPrefab;
    [SerializeField] private GameObject floorTriggerPrefab;
    [SerializeField] private GameObject frank;
    [Header("Maze size")]
    [SerializeField] private int width = 7;
    [SerializeField] private int height = 7;
    [SerializeField] private int linkFactor = 20;
    [SerializeField] private int mul = 4;
    [SerializeField] private int add = 1;
    [Space(8f)]
    [Header("Decorations")]
    [SerializeField] private int roomNum = 4;
    [SerializeField] private int maxRoomWidth = 3;
    [SerializeField] private int maxRoomHeight = 3;
    [SerializeField] private int frankDistance = 8;
    [Space(8f)]
    [Header("Secret")]
    [Range(0, 1)] [SerializeField] private float entranceImpact = 1f;
    [Range(0, 1)] [SerializeField] private float exitImpact = 1f;
    [Space(8f)]
    [Header("View")]
    [SerializeField] private float viewDistance = 2f;

    private MazeGenerator generator = new MazeGenerator();
    private int _hiddenLayerMask;
    private int angleJit;

    private Vector2i realSize;
    private Vector2 lappedTileSize;
    private RaycastHit2D[] raycastResults;
    private STRE_TileCollection tileCollection;
    private Transform _chuTransform;
    private const float viewDistanceFadeDuration = 0.75f;
    private float maxViewDistance;

    public event Action OnGenerated;

    private void Awake() {
        // Tiles are spaced by size minus lapping, so neighbours overlap by the lapping amount.
        lappedTileSize = STRE_Helper.tileSize - STRE_Helper.tileLapping;

        tileCollection = GetComponent<STRE_TileCollection>();

        // maxViewDistance keeps the inspector value and viewDistance starts at zero, so no rays
        // reach anything until Generate fades the distance back in.
        maxViewDistance = viewDistance;
        viewDistance = 0;
        _hiddenLayerMask = SmartTagsAndLayers.Layers.Hidden.Mask;
        _chuTransform = STRE_Manager.I.insideChu.chuTransform;
    }

    private void Update()
    {
        UpdateVisibleTiles(_chuTransform.localPosition);
    }

    public void Generate()
    {
        width = Mathf.Max(2, width);
        height = Mathf.Max(2, height);

        // With the defaults of 7×7, mul 4 and add 1, the grid is 29×29 cells; the clamp to at
        // least 2 keeps it at least 9×9.
        realSize = new Vector2i(width, height) * mul + new Vector2i(add, add);

        STRE_Helper.mazeSize = realSize;

        // The hit buffer is sized from the grid diagonal plus one: for 29×29 that is ceil(41.01) +
        // 1 = 43 hits.
        int viewDistanceBufferCount = Mathf.CeilToInt(realSize.magnitude) + 1;
        raycastResults = new RaycastHit2D[viewDistanceBufferCount];

        generator.Generate(realSize, linkFactor, roomNum, new Vector2i(maxRoomWidth, maxRoomHeight), entranceImpact, exitImpact);
        generator.FindFranksComfyPlace(frankDistance);
        Clean();
        Build();

        // Tweens view distance from its current value to maxViewDistance over 0.75 s, starting
        // after a one-second delay.
        FadeViewDistance(maxViewDistance, viewDistanceFadeDuration, 1);

        if (OnGenerated != null)
            OnGenerated();
    }

    public MazeGenerator.IMaze GetMaze() {
        return generator.GetMaze();
    }

    public void FadeOutViewDistance(float delay = 0f) {
        FadeViewDistance(0f, viewDistanceFadeDuration, delay);
    }

    private void FadeViewDistance(float distance, float duration, float delay) {
        // The delay runs as a coroutine on this object, and the tween then writes viewDistance
        // directly, which UpdateVisibleTiles reads as the ray length every frame.
        StartCoroutine(CoroutineUtility.DelayedAction(() => {
            DOTween.To(() => viewDistance, x => viewDistance = x, distance, duration);
        }, delay));
    }

    private void Clean() {
        // Destroy is deferred to the end of the frame, so the child list does not change while it
        // is being enumerated.
        foreach (Transform tr in this.transform)
            Destroy(tr.gameObject);
    }

    private void Build() {
        MazeGenerator.IMaze maze = generator.GetMaze();

        // Each cell sits at its x and y times the lapped tile size. Its order is computed once and
        // shared by the tile, its trigger and Frank.
        for (int y = 0; y < maze.Size.y; y++) {
            for (int x = 0; x < maze.Size.x; x++) {
                Vector2i pos = new Vector2i(x, y);
                int tileOrder = STRE_Helper.GetTileOrder(pos);

                GameObject tile = GetTile(pos);
                Transform trans = tile.transform;
                trans.parent = this.transform;
                trans.localPosition = new Vector3(x * lappedTileSize.x, y * lappedTileSize.y, 0);
                trans.localScale = Vector3.one;

                STRE_BaseTileHelper tileHelper = tile.GetComponent<STRE_BaseTileHelper>();
                tileHelper.RandomizeTiles(tileCollection);
                tileHelper.SetOrder(tileOrder);

                PlaceShadows(pos, tileHelper);

                PlaceTrigger(pos, tile);

                PlaceFrank(pos, tile);
            }
        }

        PlaceSunRays();
        PlaceDarkVoid();
    }

    /// <summary>
    /// A wall that has another wall directly above it uses the full-wall prefab, and other walls
    /// use the plain one. The y bound check keeps the top row from reading past the grid. Entrance,
    /// exit and any other type fall back to the floor prefab.
    /// </summary>
    private GameObject GetTile(Vector2i pos) {
        MazeGenerator.IMaze maze = generator.GetMaze();

        MazeGenerator.IWeightMap weights = maze.WeightMap;
        MazeGenerator.TileType type = maze.Tiles.GetValue(pos);

        GameObject prefab;

        switch (type) {
            case MazeGenerator.TileType.Floor:
                prefab = floorPrefab;
                break;
            case MazeGenerator.TileType.Wall:
                Vector2i upPos = pos + new Vector2i(0, 1);
                if (upPos.y < maze.Size.y && STRE_Helper.IsWall(maze.Tiles.GetValue(upPos))) {
                    prefab = wallFullPrefab;
                } else {
                    prefab = wallPrefab;
                }
                break;
            default:
                prefab = floorPrefab;
                break;
        }

        GameObject go = Object.Instantiate(prefab);
        // The tile controller reads this type to decide whether the tile blocks sight.
        go.GetComponent<STRE_TileController>().type = type;
        return go;
    }

    /// <summary>
    /// Only floor, entrance and exit cells get shadows. Bit i of the mask is set when the neighbour
    /// at shadowDirs[i] is a wall. For example, walls at directions 0 and 2 give 1 + 4 = 5, which
    /// selects wallShadows sprite 5. Neighbours at or past the upper x or y bound are skipped.
    /// </summary>
    private void PlaceShadows(Vector2i pos, STRE_BaseTileHelper tileHelper) {
        MazeGenerator.IMaze maze = generator.GetMaze();

        MazeGenerator.TileType curTile = maze.Tiles.GetValue(pos);
        if (curTile == MazeGenerator.TileType.Floor || curTile == MazeGenerator.TileType.Exit || curTile == MazeGenerator.TileType.Entrance) {
            int mask = 0;
            for (int i = 0; i < STRE_Helper.shadowDirs.Length; i++) {
                Vector2i nPos = pos + STRE_Helper.shadowDirs[i];
                if (nPos.x < maze.Size.x && nPos.y < maze.Size.y && STRE_Helper.IsWall(maze.Tiles.GetValue(nPos))) {
                    mask += 1 << i;
                }
            }

            tileHelper.ApplyShadow(tileCollection, mask);
        }
    }

    private void PlaceSunRays() {
        MazeGenerator.IMaze maze = generator.GetMaze();

        // Entrance.
        {
            GameObject go = Object.Instantiate(sunRaysPrefab);
            Transform trans = go.transform;
            trans.SetParent(this.transform, false);
            // Entrance rays sit half a tile left of and below the entrance cell, and they sort by
            // the cell beneath it.
            trans.localPosition = new Vector3((maze.Entrance.x - 0.5f) * lappedTileSize.x, (maze.Entrance.y - 0.5f) * lappedTileSize.y, 0f);
            go.GetComponent<STRE_SunRaysController>().SetOrder(STRE_Helper.GetTileOrder(maze.Entrance + Vector2i.down));
        }
        // Exit.
        {
            GameObject go = Object.Instantiate(sunRaysPrefab);
            Transform trans = go.transform;
            trans.SetParent(this.transform, false);
            // The exit rays sit half a tile right of and below the exit cell, mirrored by the
            // negative x scale below.
            trans.localPosition = new Vector3((maze.Exit.x + 0.5f) * lappedTileSize.x, (maze.Exit.y - 0.5f) * lappedTileSize.y, 0f);
            go.GetComponent<STRE_SunRaysController>().SetOrder(STRE_Helper.GetTileOrder(maze.Exit + Vector2i.down));

            Vector3 scale = trans.localScale;
            scale.x *= -1f;
            trans.localScale = scale;
        }
    }

    /// <summary>
    /// Dark voids use the same offsets and exit mirroring as the sun rays but are given no sorting
    /// order.
    /// </summary>
    private void PlaceDarkVoid() {
        MazeGenerator.IMaze maze = generator.GetMaze();

        // Entrance.
        {
            GameObject go = Object.Instantiate(darkVoidPrefab);
            Transform trans = go.transform;
            trans.SetParent(this.transform, false);
            trans.localPosition = new Vector3((maze.Entrance.x - 0.5f) * lappedTileSize.x, (maze.Entrance.y - 0.5f) * lappedTileSize.y, 0f);
        }
        // Exit.
        {
            GameObject go = Object.Instantiate(darkVoidPrefab);
            Transform trans = go.transform;
            trans.SetParent(this.transform, false);
            trans.localPosition = new Vector3((maze.Exit.x + 0.5f) * lappedTileSize.x, (maze.Exit.y - 0.5f) * lappedTileSize.y, 0f);

            Vector3 scale = trans.localScale;
            scale.x *= -1f;
            trans.localScale = scale;
        }
    }

    /// <summary>
    /// The plate is parented to the tile's moving child, so it rises and sinks with the tile as it
    /// is shown or hidden.
    /// </summary>
    private void PlaceTrigger(Vector2i pos, GameObject tile) {
        MazeGenerator.IMaze maze = generator.GetMaze();
        if (maze.Triggers.Contains(pos)) {
            Transform trans = tile.GetComponent<STRE_TileController>().tile;
            GameObject go = Object.Instantiate(floorTriggerPrefab);
            go.transform.SetParent(trans, false);
            go.GetComponent<STRE_MazeTrigger>().SetOrder(STRE_Helper.GetTileOrder(pos));
        }
    }
    
    /// <summary>
    /// The single Frank object is reparented, not instantiated, onto the moving child of the cell
    /// the generator chose.
    /// </summary>
    private void PlaceFrank(Vector2i pos, GameObject tile) {
        MazeGenerator.IMaze maze = generator.GetMaze();
        if (maze.Frank == pos) {
            Transform trans = tile.GetComponent<STRE_TileController>().tile;
            frank.transform.SetParent(trans, false);
            frank.GetComponent<STRE_FrankController>().SetOrder(STRE_Helper.GetTileOrder(pos));
        }
    }

    /// <summary>
    /// The floor colour goes from yellow to red as the cell's weight is remapped from the map's
    /// minimum to maximum; a weight halfway between gives orange.
    /// </summary>
    private Color GetTileColor(Vector2i pos) {
        MazeGenerator.IMaze maze = generator.GetMaze();

        MazeGenerator.IWeightMap weights = maze.WeightMap;
        MazeGenerator.TileType type = maze.Tiles.GetValue(pos);

        switch (type) {
            case MazeGenerator.TileType.Floor:
                float w = weights.Map.GetValue(pos).Lerp(weights.MinWeight, weights.MaxWeight, 0f, 1f);
                return Color.Lerp(Color.yellow, Color.red, w);
            case MazeGenerator.TileType.Wall:
                return Color.blue;
            case MazeGenerator.TileType.Entrance:
                return Color.green;
            case MazeGenerator.TileType.Exit:
                return Color.magenta;
            default:
                return Color.blue;
        }
    }
    
    /// <summary>
    /// Rays are spread evenly around a full circle. Each frame the whole fan is rotated by a
    /// cycling third of a segment plus up to a quarter of a segment either way, so the gaps between
    /// rays shift over frames. For example, segment 5 with angleJit 2 and no random part sits at (5
    /// + 0.667) · 2π/32 ≈ 1.11 rad.
    /// </summary>
    private void UpdateVisibleTiles(Vector2 origin) {
        int angleSegmentCount = 32;
        
        // The prefix increment makes angleJit cycle 1, 2, 0.
        angleJit = ++angleJit % 3;
        float tweakBase = angleJit / 3f;
        float tweakRand = UnityEngine.Random.Range(-0.25f, 0.25f);

        for (int i = 0; i < angleSegmentCount; ++i) {
            float angle = (i + tweakBase + tweakRand) * (2f * Mathf.PI) / (float)angleSegmentCount;
            Vector2 dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            
            // Rays start 0.05 units out along their direction and hit only the Hidden layer. They
            // are capped by viewDistance and by the buffer length.
            int hitCount = Physics2D.RaycastNonAlloc(origin + dir * 0.05f, dir, raycastResults, viewDistance, _hiddenLayerMask);

            bool foundOccluder = false;
            // Hits come nearest first, and each one gets its index as the order that lengthens its
            // animation. Colliders sit on a child of the hidable's object. The hit right after the
            // first occluder is still kept shown before the loop stops.
            for (int j = 0; j < hitCount; ++j) {
                RaycastHit2D hit = raycastResults[j];
                STRE_BaseHidableController controller = hit.transform.parent.GetComponent<STRE_BaseHidableController>();

                controller.KeepShown(j);
                
                if (foundOccluder)
                    break;
                
                if (controller.IsOccluder())
                    foundOccluder = true;
            }
        }
    }
}
