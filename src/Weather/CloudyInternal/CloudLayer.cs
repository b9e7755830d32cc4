/*
 * Runs one band of clouds drawn from a shuffled pool. Init must come first: it stores the weather
 * preset and camera, adds the parallax layer, and creates the pool and cloud list. Begin spawns
 * the preset's cloud count either over the whole view or just past the right edge. Each Refresh
 * moves every cloud left by its speed and tests one cloud; a cloud fully past the left edge goes
 * back to the pool and is replaced in the same list slot by one spawned beyond the right edge.
 * Clear returns all clouds and restarts the check order.
 */
using UnityEngine;

using DALRITRO.Utilities;
using SC.Math;
using System.Collections.Generic;
using WunderCameraExtra;

namespace Weather.CloudyInternal {
public class CloudLayer : MonoBehaviour {
  /// <summary>
  /// Index of the cloud checked last; it starts at -1 so the first check looks at index 0.
  /// </summary>
  private int _cloudIndex = -1;

  [SerializeField]
  private Material _material;

  [SerializeField]
  private CloudLayerPreset _preset;

  [SerializeField]
  private CloudContainer _container;

  [SerializeField]
  private WunderCameraParallaxLayer _parallaxLayer;

  private Transform _transform;

  private CloudyWeatherPreset _weatherPreset;

  private WunderCamera _camera;
  private WunderCameraAnchors _anchors;

  private RandomComponentPool<Cloud> _pool;
  private List<Cloud> _clouds;

  /// <summary>
  /// The camera view widened on x by the max screen offset range, with y taken from the layer's
  /// height range.
  /// </summary>
  private Rect fullScreenRect {
    get {
      FloatRange heightRange = _preset.heightRange;
      FloatRange offsetRange = _weatherPreset.inMaxScreenOffset;
      Rect rect = _anchors.rect;
      rect.xMin += offsetRange.min;
      rect.xMax += offsetRange.max;
      rect.yMin = heightRange.min;
      rect.yMax = heightRange.max;
      return rect;
    }
  }

  /// <summary>
  /// A strip right of the view, running from the right anchor plus the upper bound of the min
  /// offset to the right anchor plus the upper bound of the max offset.
  /// </summary>
  private Rect rightEdgeRect {
    get {
      float offset = _anchors[WunderCamera.Anchor.Right].x;
      float min = _weatherPreset.inMinScreenOffset.max;
      float max = _weatherPreset.inMaxScreenOffset.max;
      FloatRange heightRange = _preset.heightRange;
      Rect result = new Rect() {
        xMin = offset + min,
        xMax = offset + max,
        yMin = heightRange.min,
        yMax = heightRange.max,
      };
      return result;
    }
  }

  public void Init(CloudyWeatherPreset weatherPreset, WunderCamera camera) {
    _transform = transform;

    _weatherPreset = weatherPreset;
    _camera = camera;
    _anchors = _camera.anchors;

    _camera.parallax.Add(_parallaxLayer);

    InitPool();
  }

  public void Clear() {
    _cloudIndex = -1;
    for (int i = 0, count = _clouds.Count; i < count; i++) {
      _clouds[i].PushToPool();
    }
    _clouds.Clear();
  }

  public void Begin(Cloudy.Mode mode) {
    Spawn(mode);
  }

  public void Refresh(bool checkVisibility = true) {
    UpdateCloudPositions();
    if (checkVisibility) {
      CheckVisibility();
    }
  }

  private void UpdateCloudPositions() {
    float dt = Time.deltaTime;
    for (int i = 0, count = _clouds.Count; i < count; i++) {
      Cloud cloud = _clouds[i];
      Vector3 position = cloud.localPosition;
      position.x -= cloud.speed * dt;
      cloud.localPosition = position;
    }
  }

  private void CheckVisibility() {
    int count = _clouds.Count;
    if (count > 0) {
      // Checks one cloud per call, round-robin: with 3 clouds the checks go 0, 1, 2, 0.
      _cloudIndex = (_cloudIndex + 1) % count;
      Cloud cloud = _clouds[_cloudIndex];
      float rightEdge = cloud.rightEdge;
      // Threshold left of the view; a cloud is recycled only once its right edge crosses it.
      float outEdge = _anchors[WunderCamera.Anchor.Left].x + _weatherPreset.outScreenOffset.min;
      if (rightEdge < outEdge) {
        cloud.PushToPool();
        SpawnBeyondRightEdge(_cloudIndex);
      }
    }
  }

  private void Spawn(Cloudy.Mode mode) {
    Rect rect = default;
    switch (mode) {
      case Cloudy.Mode.FullScreen:
      default: {
        rect = fullScreenRect;
        break;
      }
      case Cloudy.Mode.BeyondEdge: {
        rect = rightEdgeRect;
        break;
      }
    }

    for (int i = 0, count = _preset.cloudCount; i < count; i++) {
      float zPos = _preset.zPos;
      float speed = _preset.speed;
      Cloud cloud = _pool.Pop();
      _clouds.Add(cloud);
      cloud.Spawn(rect, zPos, _material, speed);
    }
  }

  private void SpawnBeyondRightEdge(int index) {
    float zPos = _preset.zPos;
    float speed = _preset.speed;
    Rect rect = rightEdgeRect;
    Cloud cloud = _pool.Pop();
    cloud.Spawn(rect, zPos, _material, speed);
    _clouds[index] = cloud;
  }

  private void InitPool() {
    int cloudCount = _preset.cloudCount;
    // The pool holds at least as many clouds as the layer spawns.
    int poolSize = Mathf.Max(cloudCount, _preset.poolSize);
    Cloud[] clouds = _container.clouds;
    clouds.Shuffle();
    _pool = new RandomComponentPool<Cloud>(poolSize, clouds, _transform);
    _clouds = new List<Cloud>(cloudCount);
  }
}
}
