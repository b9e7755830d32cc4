/*
 * Holds three anchor points for a character portrait and at most one parked portrait. PushPortrait
 * overwrites any portrait already held. PopPortrait returns the held portrait and clears it,
 * returning null when empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal
{
	public class MasterMenuPortraitDepot : MonoBehaviour
	{
		[SerializeField] RectTransform _portraitUpPoint = null;
		[SerializeField] RectTransform _portraitDownPoint = null;
		[SerializeField] RectTransform _portraitCenterPoint = null;

		/// <summary>
		/// Null until Awake runs.
		/// </summary>
		RectTransform _rectTransform = null;
		MasterMenuCharacterPortrait _portrait = null;

		public RectTransform portraitUpPoint { get { return _portraitUpPoint; } }
		public RectTransform portraitDownPoint { get { return _portraitDownPoint; } }
		public RectTransform portraitCenterPoint { get { return _portraitCenterPoint; } }
		public RectTransform rectTransform { get { return _rectTransform; } }

		void Awake()
		{
			_rectTransform = GetComponent<RectTransform>();
		}

		public void PushPortrait(MasterMenuCharacterPortrait portrait)
		{
			_portrait = portrait;
		}

		public MasterMenuCharacterPortrait PopPortrait()
		{
			MasterMenuCharacterPortrait result = _portrait;
			_portrait = null;
			return result;
		}
	}
}
