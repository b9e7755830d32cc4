/*
 * Places the rainbow horizontally relative to the camera centre and vertically relative to the
 * parallax layer each time it begins.
 */
using SC.Math;
using UnityEngine;

namespace Weather
{
	public class RaceRainbow : BaseRainbow
	{
		#region Actions

		#region BaseRainbow

		protected override void BeginInternal()
		{
			base.BeginInternal();

			SetPosition();
		}

		#endregion


		#region Regular

		private void SetPosition()
		{
			var outerRootPosition = (Vector2) _cameraAnchors[WunderCamera.Anchor.Center];
			Vector2 preferredOffset = _preset.offset;

			outerRootPosition.x += preferredOffset.x;
			// For example, centre x 10, offset (2, 1) and layer y 4 give the position (12, 5).
			outerRootPosition.y = _parallaxLayerTransform.position.y + preferredOffset.y;

			_outerRoot.position = outerRootPosition;
		}

		#endregion

		#endregion
	}
}
