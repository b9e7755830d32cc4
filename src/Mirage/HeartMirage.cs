/*
 * Runs the heart mirage, which recolors the scene while it passes. Spawn blocks cavern chamber
 * generation, hides cavern holes, resets and offsets the parallax layers, fades in ambient sound
 * and starts a repaint check; Stop lifts the block, fades out and zooms back in. The check applies
 * the mirage look to the shared materials, darkens the foreground repainter, shows the view
 * objects and sets the mirage background once the first marker's viewport x drops below 1. It
 * restores materials, repainter, view objects and background when the second marker's viewport x
 * drops below 0. Init must run first, since it snapshots the materials, layer positions and
 * background color.
 */
using DG.Tweening;
using Mirage.HeartInternal;
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;
using WunderCameraExtra;

namespace Mirage
{
    public class HeartMirage : BaseScrollingMirage
    {
        #region DATA TYPES

        /// <summary>
        /// Pairs a material with its mirage look and repaints the normal material itself. Init
        /// clones the normal material into _orig, so PaintNormal can copy the original properties
        /// and shader back.
        /// </summary>
        [Serializable]
        public struct Materials
        {
            #region GENERIC METHODS


            public void Init()
            {
                // _orig lives inside the struct, so Init must be called on the stored array
                // element rather than on a copy, or the snapshot is lost.
                _orig = UnityEngine.Object.Instantiate(normal);
            }

            public void PaintNormal() => MaterialUtility.CopyPropertiesAndShaderFromMaterial(normal, _orig);

            public void PaintMirage() => MaterialUtility.CopyPropertiesAndShaderFromMaterial(normal, mirage);

            #endregion




            #region FIELDS

            public Material normal;
            public Material mirage;

            Material _orig;

            #endregion
        }

        [Serializable]
        public class MaterialsList: CustomPropertyArray<Materials>
        { }

        #endregion




        #region FIELDS

        [Header("Main")]
        [SerializeField] private Animator _animator;

        [SerializeField] private AudioSource _ambientAudio;

        [SerializeField] private GameObject[] _viewObjects;

        [SerializeField] private KeleCitySharedData _sharedData;

        [SerializeField] private MaterialsList _materials;

        [Header("Markers")]
        [SerializeField] private Transform _paintMirageMarker;
        [SerializeField] private Transform _paintNormalMarker;

        [Header("Points")]
        [SerializeField] private Transform _center;

        [SerializeField] private Transform _caveOn;
        [SerializeField] private Transform _caveOff;
        [SerializeField] private Transform _decoOn;
        [SerializeField] private Transform _decoOff;

        [Header("Colors")]
        [SerializeField] private Color _mirageBackColor;

        private HeartMiragePreset _preset;

        private Tween _audioTween;

        private Coroutine _timeCoroutine;

        private Vector3[] _layersPositions;
        private WunderCameraParallaxLayer[] _layers;

        private HeartMirageForegroundRepainter _repainter;

        /// <summary>
        /// Camera background color captured at Init and put back by PaintNormal.
        /// </summary>
        private Color _normalBackColor;

        #endregion




        #region PROPERTIES

        protected override BaseMiragePreset basePreset => _preset;

        #endregion




        #region GENERIC METHODS

        /// <summary>
        /// Puts the original material properties back when this object is destroyed; the repainter,
        /// view objects and background are not touched here.
        /// </summary>
        private void OnDestroy()
        {
            PaintRevert();
        }

        public void Init(HeartMiragePreset preset)
        {
            InitInternal();
            _preset = preset;

            //additional
            _animator.enabled = false;
            
            _repainter = HeartMirageForegroundRepainter.I;
            InitPaint();
            InitParallax();
            StoreLayersPositions();
            SetViewObjectsState(false);

            _normalBackColor = BaseRaceManager.I.camera.slave.camera.backgroundColor;
        }

        public override void Spawn(Vector3 point)
        {
            base.Spawn(point);
            _animator.enabled = true;

            // Blocks cavern chamber generation until Stop sets the flag back.
            Caverns.CavernChamber.canGenerate = false;

            HideCavernHoles();

            // Not kept in a field, so Stop does not end it; it ends on its own after painting
            // normal.
            StartCoroutine(CheckRepainting());

            RestoreLayersPositions();
            AdaptLayers();
            FadeInAmbient();
            ZoomOut();
        }

        public override void Stop()
        {
            Caverns.CavernChamber.canGenerate = true;

            FadeOutAmbient();
            ZoomIn();
            base.Stop();
        }

        #endregion




        #region UTILITIES

        private void HideCavernHoles()
        {
            // Passes the world x of the camera's right anchor as the hide offset.
            var farOffset = _anchors[WunderCamera.Anchor.Right].x;
            HideableHelper<CavernHole>.Hide(farOffset);
        }
        
        /// <summary>
        /// First waits for the mirage marker's viewport x to drop below 1 and paints the mirage
        /// look. Then it waits for the normal marker's viewport x to drop below 0 and paints
        /// normal. Each branch fires a single time per run.
        /// </summary>
        private IEnumerator CheckRepainting()
        {
            while (true)
            {
                var worldMarkerPoint = _paintMirageMarker.transform.position;
                if (_anchors.GetViewportPoint(worldMarkerPoint).x < 1f)
                {
                    PaintMirage();
                    break;
                }
                yield return null;
            }
            
            while (true)
            {
                var worldMarkerPoint = _paintNormalMarker.transform.position;
                if (_anchors.GetViewportPoint(worldMarkerPoint).x < 0f)
                {
                    PaintNormal();
                    yield break;
                }
                yield return null;
            }
        }

        private void PaintMirage()
        {
            var list = _materials.list;
            for (int i = 0, n = list.Length; i < n; i++)
            {
                list[i].PaintMirage();
            }
            _repainter.RepaintToDark();
            SetViewObjectsState(true);
            // Kele decorations are hidden with an offset of 0, and PaintNormal does not show them
            // again.
            HideableHelper<BaseKeleDecoration>.Hide(0f);

            BaseRaceManager.I.camera.slave.camera.backgroundColor = _mirageBackColor;
        }

        private void PaintNormal()
        {
            var list = _materials.list;
            for (int i = 0, n = list.Length; i < n; i++)
            {
                list[i].PaintNormal();
            }
            _repainter.RepaintToNormal();
            SetViewObjectsState(false);

            BaseRaceManager.I.camera.slave.camera.backgroundColor = _normalBackColor;
        }

        /// <summary>
        /// Restores only the materials, unlike PaintNormal, which also resets the repainter, view
        /// objects and background.
        /// </summary>
        private void PaintRevert()
        {
            var list = _materials.list;
            for (int i = 0, n = list.Length; i < n; i++)
            {
                list[i].PaintNormal();
            }
        }

        /// <summary>
        /// The fade targets the source's volume as read before the fade starts; any running fade is
        /// killed first so only one tween drives the volume.
        /// </summary>
        private void FadeInAmbient()
        {
            var delay = _preset.ambientFadeInDelay;
            var duration = _preset.ambientFadeInDuration;
            var volume = _ambientAudio.volume;

            _audioTween.KillSafe();
            _audioTween = AudioSourceUtility.FadeIn(_ambientAudio, duration, volume, delay, 0f);
            _ambientAudio.Play();
        }

        private void FadeOutAmbient()
        {
            var delay = _preset.ambientFadeOutDelay;
            var duration = _preset.ambientFadeOutDuration;

            _audioTween.KillSafe();
            _audioTween = AudioSourceUtility.FadeOut(_ambientAudio, duration, delay);
        }

        private void SetViewObjectsState(bool state)
        {
            for (int i = 0, n = _viewObjects.Length; i < n; i++)
            {
                _viewObjects[i].SetActive(state);
            }
        }

        /// <summary>
        /// Moves each layer's world x by the offset it computes for _center's world x, after Spawn
        /// has reset the layers to their Init positions, then schedules the generator toggles.
        /// </summary>
        private void AdaptLayers()
        {
            var center = _center.position.x;

            for (int i = 0, n = _layers.Length; i < n; i++)
            {
                var layer = _layers[i];

                var layerTransform = layer.transform;
                var layerOffset = layer.GetParallaxOffsetX(center);

                var p = layerTransform.position;
                p.x += layerOffset;
                layerTransform.position = p;
            }

            ScheduleGeneratorsToggling();
        }

        /// <summary>
        /// Each cave and decoration generator in the shared data gets an off state at its off point
        /// and an on state at its on point; every Spawn adds another pair.
        /// </summary>
        private void ScheduleGeneratorsToggling()
        {
            var caves = _sharedData.baseGenerators;
            for (int i = 0, n = caves.Length; i < n; i++)
            {
                var cave = caves[i];
                cave.AddStatePoint(_caveOff, false);
                cave.AddStatePoint(_caveOn, true);
            }

            var decos = _sharedData.decoGenerators;
            for (int i = 0, n = decos.Length; i < n; i++)
            {
                var deco = decos[i];
                deco.AddStatePoint(_decoOff, false);
                deco.AddStatePoint(_decoOn, true);
            }
        }

        /// <summary>
        /// The array is indexed in step with _layers, so both must come from the same InitParallax
        /// call.
        /// </summary>
        private void StoreLayersPositions()
        {
            int n = _layers.Length;
            _layersPositions = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                var t = _layers[i].transform;
                _layersPositions[i] = t.localPosition;
            }
        }

        private void RestoreLayersPositions()
        {
            for (int i = 0, n = _layers.Length; i < n; i++)
            {
                _layers[i].transform.localPosition = _layersPositions[i];
            }
        }

        /// <summary>
        /// Gathers the parallax layers on this object and its active children and registers each
        /// one with the camera parallax.
        /// </summary>
        private void InitParallax()
        {
            var p = BaseRaceManager.I.cameraParallax;
            _layers = GetComponentsInChildren<WunderCameraParallaxLayer>();
            foreach(var layer in _layers)
            {
                p.Add(layer);
            }
        }

        private void InitPaint()
        {
            var list = _materials.list;
            for (int i = 0, n = list.Length; i < n; i++)
            {
                list[i].Init();
            }
        }

        #endregion
    }
}
