/*
 * Keeps this object at a chosen anchor of the master camera plus an offset, also in edit mode.
 * Init caches the transform, and Apply reads the anchor each time it runs and moves the object
 * there, doing nothing while the component is disabled.
 */
using UnityEngine;

namespace WunderCameraExtra
{

	[ExecuteInEditMode]
	public class WunderCameraAnchorPin : BaseWunderCameraSubordinate
	{

		[SerializeField]
		protected Anchor _anchor;

		/// <summary>
		/// Only read when _anchor is Custom.
		/// </summary>
		[SerializeField]
		protected Vector2 _customAnchor;

		[SerializeField]
		protected Vector3 _offset;

		protected Transform _transform;

		public Vector3 offset
		{
			get
			{
				return _offset;
			}
			set
			{
				_offset = value;
			}
		}

		/// <summary>
		/// Maps the local enum onto the camera's anchors; Custom goes through GetWorldPoint with
		/// _customAnchor, and any unlisted value falls back to Center.
		/// </summary>
		protected Vector3 worldPosition
		{
			get
			{
				WunderCameraAnchors anchors = _master.anchors;
				switch ( _anchor )
				{
					case Anchor.Custom:
						return anchors.GetWorldPoint( _customAnchor );
					case Anchor.Bottom:
						return anchors[ WunderCamera.Anchor.Bottom ];
					case Anchor.BottomLeft:
						return anchors[ WunderCamera.Anchor.BottomLeft ];
					case Anchor.BottomRight:
						return anchors[ WunderCamera.Anchor.BottomRight ];
					case Anchor.Center:
						return anchors[ WunderCamera.Anchor.Center ];
					case Anchor.Left:
						return anchors[ WunderCamera.Anchor.Left ];
					case Anchor.Right:
						return anchors[ WunderCamera.Anchor.Right ];
					case Anchor.Top:
						return anchors[ WunderCamera.Anchor.Top ];
					case Anchor.TopLeft:
						return anchors[ WunderCamera.Anchor.TopLeft ];
					case Anchor.TopRight:
						return anchors[ WunderCamera.Anchor.TopRight ];
					default:
						return anchors[ WunderCamera.Anchor.Center ];
				}
			}
		}

		public override void Apply()
		{
			if ( enabled )
			{
				_transform.position = worldPosition + _offset;
			}
		}

		protected override void Init()
		{
			base.Init();
			// Cached here because Apply, including in subclasses, writes through _transform.
			_transform = transform;
		}

		public enum Anchor
		{

			BottomLeft,
			Left,
			TopLeft,
			Top,
			TopRight,
			Right,
			BottomRight,
			Bottom,
			Center,
			Custom

		}

	}

}
