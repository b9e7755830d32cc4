/*
 * Gives the back tree a preset assigned in the inspector.
 */
using Optional = SC.Attributes.OptionalAttribute;
using Math = System.Math;
using SystemObject = System.Object;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Vector4 = UnityEngine.Vector4;
using Vector2Int = UnityEngine.Vector2Int;
using Vector3Int = UnityEngine.Vector3Int;
using Quaternion = UnityEngine.Quaternion;
using Mathf = UnityEngine.Mathf;
using DALRITRO.Utilities;

public class UsualBackTree : BaseBackTree {


    [UnityEngine.SerializeField]   protected BaseTreePreset _preset;


    /// <summary>
    /// BaseBackTree caches this value in OnInstantiate, so changing _preset later does not affect
    /// an instance that is already built.
    /// </summary>
    protected override BaseTreePreset basePreset { get { return _preset; } }

}
