/*
 * Stretches a sprite to cover the camera's view. GetCameraAABB builds a world rectangle from the
 * four side anchors. UpdateStretching optionally enlarges one axis so the sprite keeps its
 * proportions while still covering, divides by the parent's scale to get localScale, and centres
 * the sprite on the rectangle.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace WunderCameraExtra
{

	[ExecuteInEditMode]
	[RequireComponent( typeof( SpriteRenderer ) )]
	public class WunderCameraStretchableSprite : BaseWunderCameraSubordinate
	{

		private static readonly Vector2 kPivotOffset = new Vector2( -0.5f, -0.5f );

		/// <summary>
		/// Read in the order x, y, x, y by the unrotated path, giving Left.x, Top.y, Right.x and
		/// Bottom.y.
		/// </summary>
		private static readonly WunderCamera.Anchor[] kCornerAnchors = new WunderCamera.Anchor[ ]
		{
			WunderCamera.Anchor.Left,
			WunderCamera.Anchor.Top,
			WunderCamera.Anchor.Right,
			WunderCamera.Anchor.Bottom
		};

		private SpriteRenderer _target;

		private Transform _transform;

		[SerializeField]
		private bool _preserveAspectRatio = true;

		public bool preserveAspectRatio
		{
			get
			{
				return _preserveAspectRatio;
			}
			set
			{
				_preserveAspectRatio = value;
			}
		}

		[SerializeField]
		private bool _useSpritePivot = true;

		public override void Apply()
		{
			UpdateStretching();
		}

		private void Awake()
		{
			CaptureTarget();
		}

		private void CaptureTarget()
		{
			_target = GetComponent<SpriteRenderer>();
			_transform = transform;
		}

		private Rect GetCameraAABB()
		{
			Transform t = _master.slave.cameraTransform;
			WunderCameraAnchors anchors = _master.anchors;
			bool isTileRotated = ( t.rotation != Quaternion.identity );
			Rect result = default ( Rect );
			// With rotation the side anchors are not axis-aligned, so the box starts at the first
			// anchor and grows to enclose all four.
			if ( isTileRotated )
			{
				Vector2 first = anchors[ kCornerAnchors[ 0 ] ];
				result = new Rect( first, Vector2.zero );
				for ( int i = 0, i_max = kCornerAnchors.Length; i < i_max; i++ )
				{
					Vector2 v = anchors[ kCornerAnchors[ i ] ];
					result.xMin = Mathf.Min( result.xMin, v.x );
					result.yMin = Mathf.Min( result.yMin, v.y );

					result.xMax = Mathf.Max( result.xMax, v.x );
					result.yMax = Mathf.Max( result.yMax, v.y );
				}
			}
			else
			{
				Vector4 v4 = default ( Vector4 );
				for ( int i = 0, i_max = kCornerAnchors.Length; i < i_max; i++ )
				{
					Vector2 v = anchors[ kCornerAnchors[ i ] ];
					v4[ i ] = v[ i % 2 ];
				}

				// The rectangle starts at Left.x and Bottom.y, with width Right.x minus Left.x and
				// height Top.y minus Bottom.y.
				result = new Rect( v4.x, v4.w, v4.z - v4.x, v4.y - v4.w );
			}
			return result;
		}

		private void UpdateStretching()
		{
			if ( null == _target || null == _target.sprite )
			{
				return;
			}
			Rect w = GetCameraAABB();
			Vector2 s = w.size;
			float remappedRatio = s.x / s.y;

			Sprite sprite = _target.sprite;
			Vector3 t = sprite.bounds.extents * 2f;
			float spriteRatio = t.x / t.y;

			Vector2 result = s;
			if ( _preserveAspectRatio )
			{
				// Example: a 16x9 view (ratio about 1.78) and a square sprite (ratio 1). Since 1 <
				// 1.78, the height becomes 9 * 1.78 = 16, so the sprite is sized 16x16 and covers
				// the view.
				if ( spriteRatio > remappedRatio )
				{
					result.x *= spriteRatio / remappedRatio;
				}
				else
				{
					result.y *= remappedRatio / spriteRatio;
				}
			}

			Vector3 r = _transform.parent.lossyScale;
			// A zero parent scale would divide by zero, so the sprite is left as it is.
			if ( r.x != 0f && r.y != 0f )
			{
				Vector2 scale = new Vector2( result.x / t.x / r.x, result.y / t.y / r.y );
				_transform.localScale = scale;

				float z = _transform.position.z;

				Vector3 p = w.center;
				if ( _useSpritePivot )
				{
					// kPivotOffset shifts the pivot by half on each axis, and the result is scaled
					// by the stretched size and added to the centre.
					Vector2 spritePivotOffset = SpriteUtility.SpritePivot( _target.sprite ) + kPivotOffset;
					spritePivotOffset.Scale( result );
					p += ( Vector3 ) spritePivotOffset;
				}
				// Keeps the sprite's existing depth.
				p.z = z;

				_transform.position = p;
			}
		}

	}

}
