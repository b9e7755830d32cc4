/*
 * Asset holding what the builder reads about a tile set: sprite sheets, per-module edge
 * limitations, neighbour lists, support counts and probabilities, all filled through the setters.
 * Set copies the neighbour list and recomputes support counts from it, so it must run again
 * whenever the neighbours change. Clear empties only the neighbours.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using DALRITRO.Utilities;

using UnityEngine;

namespace WaveFunctionCollapse {
[CreateAssetMenu(menuName = "ScriptableObjects/WFC/ModuleData", fileName = "ModuleData")]
public class ModuleData : ScriptableObject {
  /// <summary>
  /// A texture with a selection weight, defaulting to 1.
  /// </summary>
  [Serializable]
  public class ProbableTexture : IProbable {
    public Texture2D texture;

    public float probability => _probability;

    [SerializeField, NormalizedRange]
    private float _probability = 1;
  }

  private const NeighbourType kAllNeighbourType = NeighbourType.Top | NeighbourType.Left | NeighbourType.Right
      | NeighbourType.Bottom;

  [Serializable]
  private class TextureList : CustomPropertyArray<ProbableTexture> { }

  [SerializeField, ReadOnly]
  private SpriteSheet[] _spriteSheets;

  [SerializeField, ReadOnly]
  private Limitations[] _limitations;

  [SerializeField, ReadOnly]
  private List<Neighbour> _neighbours = new List<Neighbour>();

  [SerializeField, ReadOnly]
  private Connections _connections;

  [SerializeField, ReadOnly]
  private float[] _probabilities;

  public SpriteSheet[] spriteSheets => _spriteSheets;
  public Limitations[] limitations => _limitations;
  public ReadOnlyCollection<Neighbour> neighbours => _neighbours.AsReadOnly();
  public Connections connections => _connections;

  public float[] probabilities => _probabilities;

  public void Clear() {
    _neighbours.ClearIfNotEmpty();
  }

  public void Set(IList<Neighbour> neighbours) {
    _neighbours = new List<Neighbour>(neighbours);
    _connections = GetConnections();
  }

  public void SetSpriteSheets(IList<SpriteSheet> spriteSheets) {
    _spriteSheets = spriteSheets.ToArray();
  }

  public void SetLimitations(IList<Limitations> limitations) {
    _limitations = limitations.ToArray();
  }

  public void SetProbabilities(IList<float> probabilities) {
    _probabilities = probabilities.ToArray();
  }

  /// <summary>
  /// connections[type][n] counts the modules that list n as their neighbour on side type; if
  /// modules 0 and 2 both allow module 5 on top, top[5] is 2. Every listed index must be below the
  /// module count.
  /// </summary>
  private Connections GetConnections() {
    NeighbourType[] types = {
        NeighbourType.Top,
        NeighbourType.Left,
        NeighbourType.Right,
        NeighbourType.Bottom,
      };

    int count = _neighbours.Count;
    var connections = new Connections(count);
    foreach (Neighbour neighbour in _neighbours) {
      foreach (NeighbourType type in types) {
        List<int> list = neighbour[type];
        IList<int> connectionsList = connections[type];
        foreach (int n in list) {
          connectionsList[n] += 1;
        }
      }
    }
    return connections;
  }
}
}
