/*
 * Caches child transforms' local positions once, then serves them by index, at random, or as one
 * array.
 */
using UnityEngine;

// A class that holds 3D positions
public class PositionHelper : MonoBehaviour {

    protected Vector3[] _positions = null;

    public int count {
        get { return _positions.Length; }
    }

    public Vector3 random {
        // Integer Random.Range excludes the upper bound, giving an index from 0 to Length-1.
        get { return _positions[Random.Range(0, _positions.Length)]; }
    }

    public Vector3[] all {
        get { return _positions; }
    }

    public Vector3 this[int index] {
        get { return _positions[index]; }
    }

    void Awake() {
        Init();
    }

    public void Init() {
        // Later calls keep the existing array, so calling Init before Awake doesn't rebuild it.
        if (_positions == null) {
            AddPositions();
        }
    }

    protected virtual void AddPositions() {
        Transform positions = transform;
        int count = positions.childCount;
        _positions = new Vector3[count];

        if (count == 0) {
            return;
        }

        for (int i=0; i<count; i++) {
            // Local positions are relative to this transform, kept in child order.
            _positions[i] = positions.GetChild(i).localPosition;
        }
    }
}
