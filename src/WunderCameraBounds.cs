/*
 * Serializable wrapper around a camera bound group of narrow, wide and ultra bounds, with factory
 * methods, copying and reset. After deserialization it repairs an unset ultra bound by deriving it
 * from the wide bound at 21:9. In editor builds FixNull resets the whole group when any bound has
 * zero size or a non-positive aspect.
 */
using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Describes in-depth how WunderCamera handles different aspects.
/// A structure holds one's type of bound.
/// You can be much more precise in aspects possibilities.
/// </summary>
[Serializable]
public struct WunderCameraBounds : ISerializationCallbackReceiver
{
  public WunderCameraInternal.BoundGroup boundGroup;

  public static WunderCameraBounds Create()
  {
    var instance = new WunderCameraBounds();
    instance.Reset();
    return instance;
  }

  public static WunderCameraBounds Create(ref WunderCameraInternal.BoundGroup boundGroup)
  {
    return new WunderCameraBounds { boundGroup = boundGroup };
  }

  public static WunderCameraBounds Create(WunderCameraInternal.Bound narrow, WunderCameraInternal.Bound wide,
    WunderCameraInternal.Bound ultraWide)
  {
    return new WunderCameraBounds { boundGroup = new WunderCameraInternal.BoundGroup(narrow, wide, ultraWide) };
  }

  /// <summary>
  /// The struct argument is already a copy, so it is returned as is.
  /// </summary>
  public static WunderCameraBounds Create(WunderCameraBounds other) { return other; }

  public void CopyFrom(WunderCameraBounds other) { boundGroup = other.boundGroup; }

  public void Reset() { boundGroup.Reset(); }

  /// <summary>
  /// Calls to this method are removed from builds without UNITY_EDITOR, so runtime code cannot rely
  /// on it.
  /// </summary>
  [Conditional("UNITY_EDITOR")]
  public void FixNull()
  {
    var n = boundGroup.narrow;
    var w = boundGroup.wide;
    var u = boundGroup.ultra;
    if (n.size == Vector2.zero || w.size == Vector2.zero || u.size == Vector2.zero || n.aspect <= 0f ||
      w.aspect <= 0f || u.aspect <= 0f)
    {
      Reset();
    }
  }

  private void FixUltra()
  {
    var w = boundGroup.wide;
    var u = boundGroup.ultra;
    // For example, a deserialized group whose ultra bound has zero size gets ultra rebuilt from
    // wide with aspect 2.3333333 (21:9); narrow and wide are left unchanged.
    if (u.size == Vector2.zero || u.aspect <= 0f)
    {
      boundGroup.ultra = new WunderCameraInternal.Bound(w, WunderCameraHelper.aspect21by9);
    }
  }

  #region ISerializationCallbackReceiver

  public void OnBeforeSerialize() {}

  public void OnAfterDeserialize() { FixUltra(); }

  #endregion // ISerializationCallbackReceiver
}
