/*
 * Keeps the menu camera and UI aligned with a window, and chooses the CanvasScaler's width/height
 * match from the resolution's aspect. The inspector's aspect/match pairs are de-duplicated and
 * sorted once. Init subscribes to settings changes and applies the current resolution, and each
 * change looks up the bracketing entries to pick or interpolate a match value. Each LateUpdate
 * moves the camera root to the window and copies the guide UI's scale and size onto the main UI.
 * While the component is enabled, those main-UI properties are registered as driven through a
 * DrivenRectTransformTracker. The guide canvas is enabled only after five frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SC.Math;
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal {
	public class MasterMenuCameraController : MonoBehaviour {
		/// <summary>
		/// These are the properties LateUpdate copies; registering them as driven tells Unity this
		/// component controls them.
		/// </summary>
		private const DrivenTransformProperties kDrivenProperties =
			DrivenTransformProperties.Scale | DrivenTransformProperties.SizeDelta;

		[Serializable]
		public class AspectMatchList : CustomPropertyArray<AspectMatch> {
		}

		[Serializable]
		public class AspectMatch {
			public float aspect;
			[Range(0, 1f)]
			public float widthHeightMatch;
		}

		enum RangeSearchResult {
			None,
			Left,
			Right,
			Range,
			Exact,
		}

		[SerializeField]
		private WunderCamera _camera;
		[SerializeField]
		private Transform _cameraRoot;
		[SerializeField]
		private Transform _window;
		[SerializeField]
		private RectTransform _mainUI;
		[SerializeField]
		private RectTransform _guideUI;
		[SerializeField]
		private Canvas _guideUICanvas;
		[SerializeField]
		private CanvasScaler _canvasScaler;

		[SerializeField]
		private AspectMatchList _aspectMatches;

		private DrivenRectTransformTracker _tracker;
		private AspectMatch[] _sortedUniqueAspectMatches;

		/// <summary>
		/// Last aspect handled by UpdateMatch; an equal value skips the search. It starts at 0.
		/// </summary>
		private float _oldReferenceAspect;
		private float _oldCameraAspect;

		private void Awake() {
			InitAspectMatches();

			StartCoroutine(ActivateCanvasCoroutine());
		}

		private void OnEnable() {
			ApplyTracker();
		}

		private void OnDisable() {
			_tracker.Clear();
		}

		private void OnDestroy() {
			Unsubscribe();
		}

		private void LateUpdate() {
			_cameraRoot.position = _window.position;

			_mainUI.localScale = _guideUI.localScale;
			_mainUI.sizeDelta = _guideUI.sizeDelta;
		}

		public void Init() {
			// InitAspectMatches builds only once, so the earlier call from Awake makes this one
			// return immediately.
			InitAspectMatches();

			Subscribe();
			Setup();
		}

		private void Setup() {
			var settings = OptionsManager.I.settings;

			UpdateMatch(settings);
		}

		private void InitAspectMatches() {
			if (_sortedUniqueAspectMatches != null) {
				return;
			}

			var aspectMatches = _aspectMatches.list;

			var count = aspectMatches.Length;
			var sortedUniqueMatches = new SortedDictionary<float, float>();
			for (int i = 0; i < count; ++i) {
				var match = aspectMatches[i];
				// For a duplicate aspect, the later entry's match overwrites the earlier one.
				// SortedDictionary then yields keys in ascending order, which gives the sorted
				// array below.
				sortedUniqueMatches[match.aspect] = match.widthHeightMatch;
			}

			_sortedUniqueAspectMatches = new AspectMatch[sortedUniqueMatches.Count];
			var index = 0;
			foreach (var kvp in sortedUniqueMatches) {
				_sortedUniqueAspectMatches[index++] =
					new AspectMatch() {
						aspect = kvp.Key,
						widthHeightMatch = kvp.Value
					};
			}
		}

		private void UpdateMatch(SettingsData settings) {
			var resolution = settings.resolution;
			// The float cast avoids integer division. For example, 1920x1080 gives about 1.778
			// rather than 1.
			var aspect = (float)resolution.width / resolution.height;

			UpdateMatch(aspect);
		}

		private void UpdateMatch(float aspect) {
			// Exact float comparison. The new aspect is stored even when the search returns None,
			// so the same aspect is not searched again.
			if (_oldReferenceAspect != aspect) {
				_oldReferenceAspect = aspect;

				AspectMatch leftAspect = null;
				AspectMatch rightAspect = null;

				switch (FindRange(aspect, ref leftAspect, ref rightAspect)) {
				case RangeSearchResult.None:
					return;
				case RangeSearchResult.Left:
				case RangeSearchResult.Exact:
					_canvasScaler.matchWidthOrHeight = leftAspect.widthHeightMatch;
					break;
				case RangeSearchResult.Right:
					_canvasScaler.matchWidthOrHeight = rightAspect.widthHeightMatch;
					break;
				case RangeSearchResult.Range:
					_canvasScaler.matchWidthOrHeight = Lerp(aspect, leftAspect, rightAspect);
					break;
				}
			}
		}

		private RangeSearchResult FindRange(float aspect, ref AspectMatch leftAspect, ref AspectMatch rightAspect) {
			var count = _sortedUniqueAspectMatches.Length;
			if (count < 1) {
				return RangeSearchResult.None;
			}

			var left = 0;
			var right = count - 1;

			var minAspect = _sortedUniqueAspectMatches[left];
			var maxAspect = _sortedUniqueAspectMatches[right];
			// Below the smallest entry, two or more entries yield Range over the first two, so
			// Lerp decides the value instead of copying the first entry.
			if (aspect < minAspect.aspect) {
				leftAspect = minAspect;
				if (count < 2) {
					// With a single entry, its match is used as is.
					return RangeSearchResult.Left;
				}

				rightAspect = _sortedUniqueAspectMatches[left + 1];
				return RangeSearchResult.Range;
			}

			if (aspect > maxAspect.aspect) {
				rightAspect = maxAspect;
				if (count < 2) {
					return RangeSearchResult.Right;
				}

				leftAspect = _sortedUniqueAspectMatches[right - 1];
				return RangeSearchResult.Range;
			}

			// Binary search; at this point the aspect lies between the smallest and largest
			// entries inclusive.
			while (left <= right) {
				var mid = left + (right - left) / 2;
				var midAspect = _sortedUniqueAspectMatches[mid];
				if (aspect == midAspect.aspect) {
					leftAspect = midAspect;
					return RangeSearchResult.Exact;
				}

				// Checks the gap between mid and its successor. For entries 1.33, 1.6 and 1.78
				// with aspect 1.7: left 0, right 2, mid 1 (1.6); 1.6 < 1.7 < 1.78, so the result
				// is Range(1.6, 1.78).
				var nextMidAspect = _sortedUniqueAspectMatches[mid + 1];
				if (midAspect.aspect < aspect && aspect < nextMidAspect.aspect) {
					leftAspect = midAspect;
					rightAspect = nextMidAspect;
					return RangeSearchResult.Range;
				}

				if (aspect > midAspect.aspect) {
					left = mid + 1;
				} else {
					right = mid - 1;
				}
			}

			return RangeSearchResult.None;
		}

		private float Lerp(float aspect, AspectMatch left, AspectMatch right) {
			var lerp = MathExt.InverseLerp(left.aspect, right.aspect, aspect);
			// LerpUnclamped mixes the two match values by the aspect's fraction between the two
			// entries, as given by MathExt.InverseLerp.
			return Mathf.LerpUnclamped(left.widthHeightMatch, right.widthHeightMatch, lerp);
		}

		private IEnumerator ActivateCanvasCoroutine() {
			// Five yields wait five frames before the guide canvas is enabled.
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;

			_guideUICanvas.enabled = true;
		}

		private void ApplyTracker() {
			var mainUIRectTransform = _mainUI.GetComponent<RectTransform>();
			if (mainUIRectTransform != null) {
				// Clearing before Add stops repeated enables from stacking entries; OnDisable
				// clears too, releasing the properties.
				_tracker.Clear();
				_tracker.Add(this, mainUIRectTransform, kDrivenProperties);
			}
		}

		private void OnSettingsChanged(SettingsData settings) {
			UpdateMatch(settings);
		}

		private void Subscribe() {
			OptionsManager.onSettingsChanged += OnSettingsChanged;
		}

		private void Unsubscribe() {
			OptionsManager.onSettingsChanged -= OnSettingsChanged;
		}
	}
}
