using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Follows a point computed by the caller, asked for anew every frame.
	/// </summary>
	public class ExternalPositionFollowerTarget : BaseFollowerTarget
	{
		public delegate Vector3 Getter();

		private readonly Getter _getter;

		public ExternalPositionFollowerTarget(Getter getter, Vector2 influence, Vector3 offset)
			: base(influence, offset)
		{
			_getter = getter;
		}

		public override Vector3 position
		{
			get { return _getter(); }
		}
	}
}
