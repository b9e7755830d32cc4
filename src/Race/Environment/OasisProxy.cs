/*
 * Lays out one oasis on the race ground as a row of bushes with trees spread among them. It is
 * spawned and pushed like other decorations. Spawning starts a coroutine that walks along x from
 * the spawn point, samples the surface and waits for the world builder before placing each bush. A
 * schedule chosen up front decides after which bushes a tree appears. Bushes and trees come from
 * pools built once per instance and go back to them on push. Quest progress can scale both counts.
 */
using DALRITRO.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WunderCameraExtra;

namespace Race.Environment {
  public class OasisProxy : BaseDecoration, IHideableEnvironmentItem {
    #region Constants
    private const string kOasisTreesParallaxLayerName = "OasisTrees";
    /// <summary>
    /// Margin beyond the hide moment; an oasis is recycled only when it starts more than this far
    /// ahead.
    /// </summary>
    private const float kHideOffset = 0.5f;
    #endregion

    #region Fields
    [SerializeField] private OasisPreset _preset = null;

    /// <summary>
    /// Moved along with the layout point so the recycler slave tracks how far the oasis has grown.
    /// </summary>
    private Transform _recyclerSlaveTransform;

    private WunderCameraParallaxLayer _treeLayer = null;
    private ComponentPool<OasisBush> _bushPool = null;
    private RandomComponentPool<OasisTree> _treePool = null;

    private List<OasisBush> _bushes = null;
    private List<OasisTree> _trees = null;

    /// <summary>
    /// Ascending bush indices after which a tree is placed, filled by ScheduleTrees before each
    /// layout.
    /// </summary>
    private List<int> _treeBushIndices = null;

    private WorldBuilder _worldBuilder = null;

    private Coroutine _spawnCoroutine = null;

    private float _bushCountFactor = 1.0f;
    private float _treeCountFactor = 1.0f;
    #endregion

    #region BaseDecoration implementation
    public override void InitPrefab() {}

    /// <summary>
    /// Any known surface except HillFake allows an oasis; a null surface does not. Each bush still
    /// checks its own ground sample.
    /// </summary>
    public override bool CanSpawn(BaseSurface surface) {
      if (null != surface) {
        SurfaceType surfaceType = surface.type;

        switch (surfaceType) {
          case SurfaceType.HillFake: {
            return false;
          }
          default: {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Order matters: the count factors must be set before InitPools sizes the pools from them, and
    /// InitParallax must run first because the tree pool is parented to the tree layer.
    /// </summary>
    public override void OnInstantiate() {
      base.OnInstantiate();

      InitCountFactors();
      InitParallax();
      InitPools();
      
      _recyclerSlaveTransform = _recyclerSlave.transform;
      _worldBuilder = BaseRaceManager.I.worldBuilder;

      HideableHelper<IHideableEnvironmentItem>.Register(this);
    }

    public override void OnPush() {
      base.OnPush();
      
      // Stopped before clearing so the coroutine cannot pop new bushes into lists that are being
      // emptied.
      CoroutineUtility.StopCoroutineSafe(this, ref _spawnCoroutine);

      ClearBushes();
      ClearTrees();
    }

    public override void OnSpawn(Vector3 point) {
      base.OnSpawn(point);

      _spawnCoroutine = StartCoroutine(SpawnBushesCoroutine(point));
    }
    #endregion

    #region IHideableEnvironmentItem implementation
    public void Hide(float fromMoment) {
      if (!isInPool && (_transform.position.x > fromMoment + kHideOffset)) {
        Recycle();
      }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Places each bush only once the world builder's moment is at least one unit past it. A sample
    /// that does not hit Ground places neither bush nor tree and advances by the empty gap. A
    /// spawned bush advances by its offset times the overlap factor instead.
    /// </summary>
    private IEnumerator SpawnBushesCoroutine(Vector3 startPoint) {
      float emptyGap = _preset.bushEmptyGap;

      Vector2 point = startPoint;
      // Example: a drawn count of 15 with a quest factor of 2 gives ceil(30) = 30 bushes.
      int bushCount = Mathf.CeilToInt(_preset.bushCount * _bushCountFactor);
      int treeIndex = 0;

      ScheduleTrees(bushCount);

      for (int n = 0; n < bushCount; ++n) {
        while (point.x > _worldBuilder.moment - 1.0f) {
          yield return null;
        }

        float step = emptyGap;

        RaycastHit2D hit;

        if (SurfaceHelper.Sample(ref point, out hit, true) &&
            IsSpawnable(BaseSurface.Get(hit.collider))) {
          OasisBush bush = _bushPool.Pop();
          
          if (bush) {
            step = bush.offset * _preset.bushOverlap;

            Vector2 bushPoint = point;
            bushPoint.y += _preset.bushHeight;

            bush.OnSpawn(bushPoint);

            _bushes.Add(bush);
          }

          int treeCount = _treeBushIndices.Count;

          // A tree is placed at most once per bush and only on a ground sample, so a scheduled
          // index that lands on a gap moves the tree to the next spawnable bush.
          if (treeCount > 0 && treeIndex < treeCount && n >= _treeBushIndices[treeIndex]) {
            OasisTree tree = _treePool.Pop();

            Vector2 treePoint = point;
            // Shifted by the parallax layer's offset so the tree lines up with this point although
            // it lives on a parallax layer.
            treePoint.x += _treeLayer.GetParallaxOffsetX(treePoint.x);

            tree.Spawn(treePoint);

            _trees.Add(tree);

            treeIndex++;
          }
        }

        point.x += step;
        // Updated on every step, including gaps, so the slave ends at the last sampled point.
        _recyclerSlaveTransform.position = point;
      }
    }

    private void ScheduleTrees(int bushCount) {
      _treeBushIndices.ClearIfNotEmpty();

      float factorSpread = _preset.treeFactorSpread;
      int factor = _preset.treeFactor;
      int minCount = _preset.treeMinCount;

      // bushCount / factor is integer division. Example: 15 bushes and factor 8 give 1, times a
      // tree factor of 1 is 1, and the minimum of 1 keeps it at 1.
      int treeCount = Mathf.Max(Mathf.CeilToInt((bushCount / factor) * _treeCountFactor), minCount);

      // Spaces trees evenly with treeCount + 1 slots. With 15 bushes and 1 tree the step is
      // ceil(7.5) = 8, and randStep moves the index by at most round(8 * 0.25) = 2, so it lands
      // between 6 and 10.
      int step = Mathf.CeilToInt(bushCount / (float)(treeCount + 1));

      if (step > 0) {
        for (int n = 0; n < treeCount; n++) {
          int randStep = Mathf.RoundToInt(step * RandomUtility.fromMinusOneToOne * factorSpread);
          int idx = ((n + 1) * step) + randStep;

          // Indices pushed outside the bush range are dropped, so fewer trees than treeCount can
          // be scheduled.
          if (idx >= 0 && idx < bushCount) {
            _treeBushIndices.Add(idx);
          }
        }
      }
    }

    private void ClearBushes() {
      for (int n = 0, count = _bushes.Count; n < count; ++n) {
        _bushes[n].PushToPool();
      }

      _bushes.ClearIfNotEmpty();
    }

    private void ClearTrees() {
      for (int n = 0, count = _trees.Count; n < count; ++n) {
        _trees[n].PushToPool();
      }

      _trees.ClearIfNotEmpty();
    }

    private void InitPools() {
      if (null == _bushPool) {
        // Sized for the largest possible oasis: range max 20 with factor 2 gives 40 bushes.
        int poolSize = Mathf.CeilToInt(_preset.bushCountRange.max * _bushCountFactor);
        
        _bushPool = new ComponentPool<OasisBush>(poolSize, _preset.bushPrefab, transform.parent);
        _bushes = new List<OasisBush>(poolSize);
      }
      
      if (null == _treePool) {
        int minSize = _preset.treeMinCount;
        // Mirrors ScheduleTrees with the largest bush count and the smallest tree factor. Example:
        // 20 bushes, min factor 8 and factor 1 give 20 / 8 = 2 by integer division, so the pool
        // holds max(1, 2) = 2 trees.
        int sizeOnMinStep = Mathf.CeilToInt(Mathf.CeilToInt(_preset.bushCountRange.max * _bushCountFactor) / _preset.treeFactorRange.min * _treeCountFactor);
        int poolSize = Mathf.Max(minSize, sizeOnMinStep);

        OasisTree[] treePrefabs = _preset.treePrefabs;
        treePrefabs.Shuffle();

        _treePool = new RandomComponentPool<OasisTree>(poolSize, treePrefabs, _treeLayer.transform);
        _trees = new List<OasisTree>(poolSize);
        _treeBushIndices = new List<int>(poolSize);
      }
    }

    private void InitParallax() {
      var parallax = BaseRaceManager.I.cameraParallax;
      _treeLayer = parallax[kOasisTreesParallaxLayerName];
    }

    private void InitCountFactors() {
      // When the rain quest is completed, both counts use the preset's quest factors; otherwise
      // they stay at 1.
      Quest quest = QuestManager.I.GetQuest(QuestName.DD_Rain);

      if (quest && quest.state == QuestState.Completed) {
        _bushCountFactor = _preset.bushCountQuestFactor;
        _treeCountFactor = _preset.treeCountQuestFactor;
      }
    }

    /// <summary>
    /// Stricter than CanSpawn: only Ground samples take a bush or tree.
    /// </summary>
    private static bool IsSpawnable(BaseSurface surface) {
      bool isSpawnable = false;

      if (null != surface) {
        SurfaceType surfaceType = surface.type;

        switch (surfaceType) {
          case SurfaceType.Ground: {
            isSpawnable = true;
          } break;
        }
      }

      return isSpawnable;
    }
    #endregion
  }
}
