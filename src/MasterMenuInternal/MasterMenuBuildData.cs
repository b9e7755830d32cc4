/*
 * Keeps a "Build: …" label's anchored position matched to a window each LateUpdate, though Awake
 * schedules the object's own destruction right away.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal {
	public class MasterMenuBuildData : MonoBehaviour {
		private const string kFormat = "Build: {0}";

		[SerializeField]
		private RectTransform _window;
		[SerializeField]
		private Text _text;

		private RectTransform _rectTransform;

		private void Awake() {
			_rectTransform = transform as RectTransform;
			Destroy(gameObject);
		}

		private void LateUpdate() {
			// Copied every frame so the label tracks the window after the window's layout has
			// changed.
			_rectTransform.anchoredPosition = _window.anchoredPosition;
		}

		private void SetBuild(string build) {
			_text.text = string.Format(kFormat, build);
		}
	}
}
