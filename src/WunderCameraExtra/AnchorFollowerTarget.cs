using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Follows one of a camera's anchors (a screen edge or corner in world space).
	/// </summary>
	public class AnchorFollowerTarget : BaseFollowerTarget
	{
		private readonly WunderCamera _camera;
		private readonly WunderCamera.Anchor _anchor;

		public AnchorFollowerTarget(WunderCamera camera, WunderCamera.Anchor anchor, Vector2 influence, Vector3 offset)
			: base(influence, offset)
		{
			_camera = camera;
			_anchor = anchor;
		}

		public override Vector3 position
		{
			get { return _camera.anchors[_anchor]; }
		}
	}
}
