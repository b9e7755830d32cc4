/*
 * Backlight element that only highlights: accessibility maps to a graphic's raycast flag, and it
 * never consumes input.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIBacklightSimple : BaseBacklight
{
	#region Fields
	[SerializeField]
	[FormerlySerializedAs("graphic")]
	private Graphic _graphic;
	#endregion
	
	#region Properties
	public override bool isAccessible
	{
		// Turning accessibility off stops the graphic from receiving pointer raycasts.
		get { return _graphic.raycastTarget; }
		protected set { _graphic.raycastTarget = value; }
	}
	#endregion

	#region Methods
	// do nothing
	public sealed override bool UpdateInput(InputPlayer inputPlayer) { return false; }
	#endregion
}
