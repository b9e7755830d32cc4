/*
 * Asset wrapper holding a WunderCameraBounds value; Create builds an in-memory instance with the
 * given bounds, which the property then only reads.
 */
using UnityEngine;

namespace WunderCameraExtra
{

	public class WunderCameraBoundsAsset : ScriptableObject
	{

		[SerializeField]
		private WunderCameraBounds _bounds;

		public WunderCameraBounds bounds
		{
			get
			{
				return _bounds;
			}
		}

		public static WunderCameraBoundsAsset Create( WunderCameraBounds bounds )
		{
			WunderCameraBoundsAsset a = CreateInstance<WunderCameraBoundsAsset>();
			a._bounds = bounds;
			return a;
		}

	}

}
