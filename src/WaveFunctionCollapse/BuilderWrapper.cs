/*
 * Adds an inspector button that builds a fresh grid under this object's transform from the
 * serialized module data and size, with optional logging of removal trails.
 */
using SC.Math;
using UnityEngine;

namespace WaveFunctionCollapse {
public class BuilderWrapper : MonoBehaviour {
  private static readonly Vector2i kDefaultSize = new Vector2i(8, 8);

  [SerializeField]
  private ModuleData _data;

  [SerializeField]
  private Vector2i _size = kDefaultSize;

  [SerializeField]
  private bool _logKills;

  private GameObject _gameObject;
  private Transform _transform;

  [BitStrap.Button]
  private void Build() {
    var builder = new Builder(transform, _data, _size, _logKills);
    builder.Build();
  }
}
}
