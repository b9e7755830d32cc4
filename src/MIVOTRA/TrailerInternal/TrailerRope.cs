/*
 * Draws a sagging rope between a begin point and a moving attachment by placing the spline's inner
 * points every frame. Init moves the rope onto the joint anchor and creates the inner points with
 * sag weights. Update lays the points on the line from begin to attachment and pulls them down
 * further the closer the attachment is relative to the joint distance.
 */
namespace MIVOTRA.TrailerInternal {
	using UnityEngine;
	using System.Collections.Generic;
	using DALRITRO.Utilities;

	public class TrailerRope : MonoBehaviour {

		const float HALF_PI = Mathf.PI * 0.5f;

		[SerializeField]
		SplineLineRenderer _spline;

		[SerializeField]
		DistanceJoint2D _joint;

		[HeaderAttribute("Dynamic")]
		[SerializeField]
		Transform _begin;

		[SerializeField]
		Transform _end;

		[SerializeField]
		int _innerPointsCount = 8;

		[SerializeField]
		float _tensionPower = 1f;

		[SerializeField]
		float _hangFactor = 0.8f;

		Transform _transform;
		Transform _attachment;

		List<Point> _dynamicPoints;

		class Point {

			public Transform transform;
			public float forceFactor;

			public Point( Transform transform, float forceFactor ) {
				this.transform = transform;
				this.forceFactor = forceFactor;
			}
		}

		void OnValidate() {
			_innerPointsCount = Mathf.Max( _innerPointsCount, 1 );
		}

		void Update() {
			UpdatePoints();
		}

		public void Init( Transform attachment ) {
			_attachment = attachment;

			var jointTransform = _joint.transform;
			var worldJointPosition = jointTransform.TransformPoint( _joint.anchor );
			this.transform.position = worldJointPosition;

			InitDynamicPoints();
		}

		void InitDynamicPoints() {
			_dynamicPoints = new List<Point>( _innerPointsCount );

			// Weights rise toward the middle: 8 points give forceRange 4 and ratios 0.2, 0.4, 0.6,
			// 0.8, 0.8, 0.6, 0.4, 0.2; with an odd count, the middle point keeps ratio 1.
			var forceRange = Mathf.FloorToInt( _innerPointsCount * 0.5f );

			var root = _spline.pointsRoot;

			for ( int i = 0; i < _innerPointsCount; i++ ) {
				var lRatio = 1f;
				if ( i < forceRange ) {
					lRatio = ( float )( i + 1 ) / ( float )( forceRange + 1 );
				} else if ( i >= _innerPointsCount - forceRange ) {
					lRatio = ( float )( _innerPointsCount - i ) / ( float )( forceRange + 1 );
				}

				// Sine of ratio times pi/2 maps 0..1 onto 0..1 and flattens near the middle.
				var lForce = Mathf.Sin( lRatio * HALF_PI );

				CreatePoint( root, lForce );
			}

			var lPoints = new List<Transform>( _innerPointsCount + 2 );
			lPoints.Add( _begin );
			for ( int i = 0; i < _innerPointsCount; i++ ) {
				var point = _dynamicPoints[i];
				lPoints.Add( point.transform );
			}
			lPoints.Add( _end );

			_spline.SetPoints( lPoints );
		}

		void CreatePoint( Transform root, float forceFactor ) {
			var instance = new GameObject();
			var instanceTransform = instance.transform;
			instanceTransform.SetParent( root );

			var lPoint = new Point( instanceTransform, forceFactor );
			_dynamicPoints.Add( lPoint );
		}

		void UpdatePoints() {
			if ( _dynamicPoints.IsNullOrEmpty() ) {
				return;
			}

			Vector2 beginPoint = _begin.position;
			Vector2 endPoint = _attachment.position;

			// The end transform follows the attachment, so the spline's last point matches it.
			_end.position = endPoint;

			var dist = Vector2.Distance( beginPoint, endPoint );
			var jointDist = _joint.distance;

			// t is 0 at or beyond the joint distance and 1 when the ends meet; for example,
			// distance 2, joint 4 and power 1 give t = 0.5.
			var t = Mathf.Pow( 1f - Mathf.Clamp01( dist / jointDist ), _tensionPower );

			// Negative, so points drop in y: joint 4, hang 0.8 and t 0.5 give a full-weight drop
			// of 1.6.
			var force = -( jointDist * _hangFactor ) * t;

			var lPointsCount = _dynamicPoints.Count;
			for ( int i = 0, n = lPointsCount; i < n; i++ ) {
				var r = ( float )( i + 1 ) / ( float )( n + 1 );

				var p = Vector2.Lerp( beginPoint, endPoint, r );

				var point = _dynamicPoints[i];

				p.y += ( force * point.forceFactor );

				point.transform.position = p;
			}
		}

	}

}
