/*
 * A pooled cloud made of child sprites and moved by its layer. On instantiation it caches its
 * renderers and their combined bounds relative to its own position. Spawn stores a speed, places
 * the cloud at a random point in a spawn rect adjusted by those bounds, and gives every renderer
 * one material. The pool shows and hides it through OnPop and OnPush, and leftEdge and rightEdge
 * give its world extent for visibility checks.
 */
using System.Collections.Generic;
using BitStrap;
using DALRITRO.Utilities;
using UnityEngine;

namespace Weather.CloudyInternal {
public class Cloud : Poolable<Cloud> {
  private const int kEstimateCount = 32;

  private List<SpriteRenderer> _sprites = new List<SpriteRenderer>(kEstimateCount);

  private GameObject _gameObject;
  private Transform _transform;
  private Transform _parent;

  private Bounds _bounds;

  private float _speed;

  public float speed => _speed;

  public Vector3 localPosition {
    get => _transform.localPosition;
    set => _transform.localPosition = value;
  }

  public float leftEdge => _transform.position.x + _bounds.min.x;
  public float rightEdge => _transform.position.x + _bounds.max.x;

  public override void OnInstantiate() {
    GetComponentsInChildren(_sprites);
    _gameObject = gameObject;
    _transform = transform;
    _parent = _transform.parent;
    _bounds = CalculateBounds();
  }

  public override void OnPop() {
    _gameObject.SetActive(true);
  }

  public override void OnPush() {
    _gameObject.SetActive(false);
  }

  public void Spawn(Rect rect, float zPos, Material material, float speed) {
    _speed = speed;
    SetPosition(rect, zPos);
    SetMaterial(material);
  }

  private void SetPosition(Rect rect, float zPos) {
    // x is in world space, while the rect's y values are offsets from the parent's height.
    rect = OffsetSpawnRect(rect);
    float s = Random.Range(rect.xMin, rect.xMax);
    float y = Random.Range(rect.yMin, rect.yMax);
    y += _parent.position.y;
    _transform.position = new Vector3(s, y, zPos);
  }

  private void SetMaterial(Material material) {
    for (int i = 0, count = _sprites.Count; i < count; i++) {
      SpriteRenderer sr = _sprites[i];
      sr.sharedMaterial = material;
    }
  }

  /// Important to calculate bounds after all the sprites had been initialized
  private Bounds CalculateBounds() {
    Bounds total = default;

    for (int i = 0, count = _sprites.Count; i < count; i++) {
      SpriteRenderer spriteRenderer = _sprites[i];
      if (i == 0) {
        total = spriteRenderer.bounds;
      } else {
        total.Encapsulate(spriteRenderer.bounds);
      }
    }

    // Makes the combined world bounds relative to the cloud's origin, so leftEdge and rightEdge
    // stay correct after it moves.
    total.center -= transform.position;
    return total;
  }

  /// <summary>
  /// Raises the rect's minimum by the negated bounds minimum and extends its maximum by the bounds
  /// maximum; x 10..20 with bounds -2..2 becomes 12..22. If the remaining width is below the
  /// extent, the range collapses to its minimum.
  /// </summary>
  private Rect OffsetSpawnRect(Rect spawnRect) {
    Vector3 min = _bounds.min;
    Vector3 max = _bounds.max;
    Vector3 ext = _bounds.extents;
    spawnRect.xMin -= min.x;
    if (spawnRect.width >= ext.x) {
      spawnRect.xMax += max.x;
    } else {
      spawnRect.xMax = spawnRect.xMin;
    }
    spawnRect.yMin -= min.y;
    if (spawnRect.height >= ext.y) {
      spawnRect.yMax += max.y;
    } else {
      spawnRect.yMax = spawnRect.yMin;
    }
    return spawnRect;
  }

  [Button]
  private void PrintBounds() {
    CalculateBounds();
  }
}
}
