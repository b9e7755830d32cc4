/*
 * Backlight element whose accessibility is its graphic's raycast flag and which fires a serialized
 * event on use.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIBacklightPress : BaseBacklight
{
	#region Fields
	[SerializeField]
	[FormerlySerializedAs("graphic")]
	private Graphic _graphic;
	[SerializeField]
	private UnityEvent _onPress;
	#endregion

	#region Properties
	public override bool isAccessible
	{
		get { return _graphic.raycastTarget; }
		protected set { _graphic.raycastTarget = value; }
	}
	#endregion

	#region Methods
	public override bool UpdateInput(InputPlayer inputPlayer)
	{
		// Use is consumed even while inactive, but the event fires only when isActive is true.
		if (inputPlayer.use)
		{
			if (isActive) _onPress.Invoke();

			return true;
		}

		return false;
	}
	#endregion
}
