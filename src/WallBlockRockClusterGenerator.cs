/*
 * Surface generator that copies its path generator into the shared rock data before running base
 * Init.
 */
using UnityEngine;

public class WallBlockRockClusterGenerator : SimpleEnvironmentSurfaceGenerator
{
	[SerializeField]
	private WallBlockRockSharedData			_sharedData;

	public override void			Init()
	{
		InitSharedData();
		base.Init();
	}



	private void			InitSharedData()
	{
		_sharedData.pathGenerator = _pathGenerator;
	}

}
