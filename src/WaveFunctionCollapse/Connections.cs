/*
 * Stores one integer per module for each of the four sides, used as support counts. The copy
 * constructor clones every array so each copy can change alone, and the indexer maps a side to its
 * array, returning null for any value other than a single side.
 */
using System.Collections.Generic;

namespace WaveFunctionCollapse {
[System.Serializable]
public struct Connections {
  public int[] top;
  public int[] left;
  public int[] right;
  public int[] bottom;

  public Connections(int count) {
    top = new int[count];
    left = new int[count];
    right = new int[count];
    bottom = new int[count];
  }

  public Connections(Connections other) {
    top = (int[])other.top.Clone();
    left = (int[])other.left.Clone();
    right = (int[])other.right.Clone();
    bottom = (int[])other.bottom.Clone();
  }

  public IList<int> this[NeighbourType type] {
    get {
      switch (type) {
        case NeighbourType.Top:
          return top;
        case NeighbourType.Left:
          return left;
        case NeighbourType.Right:
          return right;
        case NeighbourType.Bottom:
          return bottom;
        default:
          return null;
      }
    }
  }
}
}
