/*
 * A pooled container whose CavernHole children each get a new random shape on instantiation; push
 * and pop only hide and show it, and Spawn only moves it.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class CavernSplit : Poolable<CavernSplit> {
  #region ComponentFields
    GameObject _gameObject;
    Transform _transform;
  #endregion ~ Fields

 
  #region UnityCallbacks
    public override void OnInstantiate() {
      base.OnInstantiate();

      _gameObject = gameObject;
      _transform = transform;

      InitHoles();
    }

    public override void OnPush() {
      _gameObject.SetActive(false);
    }

    public override void OnPop() {
      _gameObject.SetActive(true);
    }
  #endregion ~ UnityCallbacks


  #region Methods
    public void Spawn(Vector2 position) {
      _transform.position = position;
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive objects by default, so only active child holes are
    /// reshaped.
    /// </summary>
    void InitHoles() {
      var holes = GetComponentsInChildren<CavernHole>();
      for (int i = 0, count = holes.Length; i < count; i++) {
        holes[i].Randomize();
      }
    }
  #endregion ~ Methods
}
