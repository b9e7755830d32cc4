/*
 * Debug minimap drawn as UI squares and rebuilt whenever the maze controller finishes generating.
 * Each cell becomes a 2×2 image placed by its grid coordinates and coloured by tile type. Floors
 * are tinted green to red by distance, and the max-weight cell and Frank's cell are marked magenta
 * and white. Toggle switches the panel between hidden and half opacity.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using BitStrap;
using System.Diagnostics;

using Debug = UnityEngine.Debug;
using UnityEngine.UI;

public class STRE_MazeMiniMap : MonoBehaviour
{
    private static readonly Vector2i tileSize = new Vector2i(2, 2);
    private static readonly Dictionary<MazeGenerator.TileType, Color> tileColors = new Dictionary<MazeGenerator.TileType, Color>() {
        { MazeGenerator.TileType.Entrance, Color.green },
        { MazeGenerator.TileType.Exit, Color.red },
        { MazeGenerator.TileType.Floor, Color.yellow },
        { MazeGenerator.TileType.Wall, Color.blue }
    };

    [SerializeField] private RectTransform root;
    [SerializeField] private GameObject tilePrefab;

    private const float maxAlpha = 0.5f;

    private STRE_MazeController mazeController;
    private CanvasGroup group;

    private void Awake()
    {
        mazeController = GetComponent<STRE_MazeController>();
        mazeController.OnGenerated += Rebuild;
        
        group = root.GetComponent < CanvasGroup>();
        group.alpha = 0f;
    }

    [Button]
    private void Toggle() {
        // maxAlpha - alpha flips 0 to 0.5 and 0.5 back to 0, starting from the 0 set in Awake.
        group.alpha = maxAlpha - group.alpha;
    }

    private void Rebuild() {
        Clean();
        Build();
    }

    private void Clean() {
        foreach (Transform tr in root)
            Destroy(tr.gameObject);
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to Build are dropped outside editor builds, so
    /// there Rebuild only clears the panel.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void Build() {
        MazeGenerator.IMaze maze = mazeController.GetMaze();
        if (maze == null)
            return;

        MazeGenerator.TileType[,] tiles = maze.Tiles;

        Vector2i maxWeightCoord = maze.WeightMap.MaxWeightCoord;

        for (int y = 0; y < maze.Size.y; y++) {
            for (int x = 0; x < maze.Size.x; x++) {
                MazeGenerator.TileType tileType = tiles[x, y];

                GameObject go = Instantiate(tilePrefab);
                go.name = "Tile";
                RectTransform trans = go.GetComponent<RectTransform>();
                trans.SetParent(root, false);

                Vector3 pos = new Vector3(x, y, 0f);
                pos.Scale((Vector2)tileSize);

                trans.pivot = Vector2.zero;
                trans.anchoredPosition = pos;
                trans.sizeDelta = tileSize;

                Image image = go.GetComponent<Image>();
                image.color = tileColors[tileType];

                // Colorize weight.
                if (tileType == MazeGenerator.TileType.Floor) {
                    // Distance is remapped from [min, max] to [0, 1], and the hue then runs from
                    // 0.333 (green) at the minimum to 0 (red) at the maximum; a midway distance
                    // gives hue ≈ 0.17, yellow.
                    float weight = MathExt.Lerp(maze.DistanceMap.Map[x, y], maze.DistanceMap.MinWeight, maze.DistanceMap.MaxWeight, 0f, 1f);
                    float h = Mathf.Lerp(0.333f, 0f, weight);
                    image.color = Color.HSVToRGB(h, 1f, 1f);
                }

                // The markers are applied after tinting, so if both land on one cell, Frank's
                // white wins.
                if (maxWeightCoord.x == x && maxWeightCoord.y == y)
                    image.color = Color.magenta;

                if (maze.Frank.x == x && maze.Frank.y == y)
                    image.color = Color.white;
            }
        }
    }
}
