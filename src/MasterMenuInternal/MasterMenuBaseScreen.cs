using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// Base of every master menu screen (tables and popups): keeps the owning controller, the UI
	/// audio server and the screen's own input zone, which is bound to the screen in Init.
	/// </summary>
	public abstract class MasterMenuBaseScreen : MonoBehaviour
	{
		/// <summary>
		/// Optional: a screen without an input zone takes no navigation input.
		/// </summary>
		[SerializeField] protected MasterMenuBaseInputZone _inputZone;

		protected MasterMenuController _owner;
		protected UIAudioServer _audioServer;

		RectTransform _rectTransform;

		public MasterMenuController owner { get { return _owner; } }

		public RectTransform rectTransform
		{
			get
			{
				if (null == _rectTransform)
				{
					_rectTransform = GetComponent<RectTransform>();
				}
				return _rectTransform;
			}
		}

		public virtual void Init(MasterMenuController owner)
		{
			_owner = owner;
			_audioServer = owner.audioServer;
			InitInputZone();
		}

		/// <summary>
		/// The zone was already registered with the menu's zone manager; here it learns its screen.
		/// </summary>
		public virtual void InitInputZone()
		{
			if (null != _inputZone)
			{
				_inputZone.Init(this);
			}
		}
	}
}
