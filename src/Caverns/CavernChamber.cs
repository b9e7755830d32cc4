/*
 * Places one set of cavern holes, one hole per layer, for a surface slice when the slice is
 * spawned, and returns them to their pools when the slice is pushed. OnInstantiate copies the
 * layers, preset and master path generator from the CavernManager and sizes the hole list. OnSpawn
 * then runs Generate, unless the shared static flag turns generation off. OnPush hands every hole
 * back. The width chosen by Generate is what the offset property reports.
 */
using UnityEngine;
using SC.Math;
using DALRITRO.Utilities;

namespace Caverns
{
    public class CavernChamber : BaseEnvironmentSurfaceSlice
    {
        /// <summary>
        /// Static, so one switch covers every chamber. Turning it off skips only hole generation;
        /// the base spawn still runs.
        /// </summary>
        private static bool _canGenerate = true;

        public static bool canGenerate {
            get {
                return _canGenerate;
            }
            set {
                _canGenerate = value;
            }
        }

        private BasePathGenerator _masterPathGenerator;

        private CavernsPreset _preset;

        private Layer[] _layers;

        private System.Collections.Generic.List<CavernHole> _holes;

        private float _width;

        /// <summary>
        /// Reports the preset chamber width from the last Generate call, and 0 before the first
        /// one.
        /// </summary>
        public override float offset {
            get {
                return _width;
            }
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            var manager = DALRITRO.Utilities.UnitySemiSingleton<CavernManager>.I;
            if (manager) {
                _layers = manager.layers;
                _preset = manager.preset;
                _masterPathGenerator = manager.masterPathGenerator;
            }
            // Must run after the manager fields are copied, because InitHoles reads _layers.
            InitHoles();
        }

        public override void OnPush()
        {
            base.OnPush();
            // Runs after the base push so each hole spawned by Generate goes back to its layer
            // pool and the list is empty before the next spawn.
            ClearHoles();
        }

        public override void OnSpawn (Vector2 point)
        {
            base.OnSpawn (point);
            if (_canGenerate) {
                Generate(point);
            }
        }

        /// <summary>
        /// With one layer, t is 0, so the single hole takes the first layer's values; two or more
        /// layers give t from 0 to 1.
        /// </summary>
        private void Generate(Vector2 point) {
            _width = _preset.chamberWidth;
            // Moves the anchor to the chamber centre and then shifts it by a fraction of the
            // width. For example, a width of 10 and an xOffsetFactor of 0.1 move it by 5 + 1 = 6.
            point.x += _width * 0.5f;
            point.x += _width * _preset.xOffsetFactor;

            float yOffsetFactor = _width * _preset.yOffsetFactor;
            float xDeviationFactor = _width * _preset.xDeviationFactor;
            float yDeviationFactor = _width * _preset.yDeviationFactor;
            float sizeConvergence = _preset.sizeConvergence;
            float aspectRatioConvergenceFrom = _preset.aspectRatioConvergence;
            float aspectRatioConvergenceTo = _preset.aspectRatioConvergence;
            float scale = _preset.scale;

            for (int i = 0, layerCount = _layers.Length; i < layerCount; i++) {
                var layer = _layers[i];
                var localPoint = point;
                var parallaxLayer = layer.parallaxLayer;
                var hole = layer.holePool.Pop();

                var t = layerCount > 1 ? (float)i / (float)(layerCount - 1) : 0f;

                // The x deviation is applied before the parallax projection, and both y terms
                // after it, so only the x shift is subject to the layer's parallax.
                localPoint.x += xDeviationFactor * t;
                GeneratorHelper.GetParallaxedPoints(parallaxLayer, _masterPathGenerator, ref localPoint, 0f);
                localPoint.y += yOffsetFactor;
                localPoint.y += yDeviationFactor * t;

                // With three layers, t is 0, 0.5 and 1. A sizeConvergence of 0.5 then gives size
                // factors of 1, 0.75 and 0.5. With a holeScaleFactor of 2 and a scale of 1, the
                // middle hole's size is 1.5.
                var sizeFactor = Mathf.Lerp(1f, sizeConvergence, t);
                var aspectRatio = Mathf.Lerp(
                    aspectRatioConvergenceFrom, aspectRatioConvergenceTo, t);
                var size = layer.holeScaleFactor * sizeFactor * scale;

                hole.Spawn(localPoint, size, aspectRatio);

                _holes.Add(hole);
            }
        }

        private void ClearHoles() {
            for (int i = 0, l = _holes.Count; i < l; i++) {
                _holes[i].PushToPool();
            }
            // Pushing the holes does not remove them from the list, so the list is cleared as a
            // separate step.
            _holes.ClearIfNotEmpty();
        }

        private void InitHoles() {
            int holeCount = 0;
            foreach (var layer in _layers) {
                holeCount += layer.holePool.size;
            }
            // The capacity is the total of all layer pool sizes, which is enough for every hole
            // the pools can supply.
            _holes = new System.Collections.Generic.List<CavernHole>(holeCount);
        }
    }
}
