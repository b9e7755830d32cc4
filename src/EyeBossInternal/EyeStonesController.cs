/*
 * Spawns rolling stones just past the camera's right edge whenever an EyeStonesAnimatorBehaviour
 * on the animator reports damage. Init must run first: it caches the race camera's anchors and
 * hands OnDamage to every such behaviour.
 */
using Race;
using UnityEngine;
using DALRITRO.Utilities;

namespace EyeBossInternal
{
public class EyeStonesController : MonoBehaviour
{
	[SerializeField]
	private Animator _animator;
	[SerializeField]
	private float _edgeOffset = 1f;

	private RMB_ObstacleGenerator _obstacleGenerator;
	private WunderCameraAnchors _cameraAnchors;

	public void Init(RMB_ObstacleGenerator obstacleGenerator)
	{
		_obstacleGenerator = obstacleGenerator;
		InitCamera();
		InitAnimatorBehaviours();
	}

	private void InitAnimatorBehaviours()
	{
		EyeStonesAnimatorBehaviour[] behaviours = _animator.GetBehaviours<EyeStonesAnimatorBehaviour>();
		foreach(EyeStonesAnimatorBehaviour behaviour in behaviours)
		{
			behaviour.Init(OnDamage);
		}
	}

	private void InitCamera()
	{
		WunderCamera wunderCamera = UnitySemiSingleton<BaseRaceManager>.I.camera;
		_cameraAnchors = wunderCamera.anchors;
	}

	private void OnDamage()
	{
		// _edgeOffset moves the spawn point beyond the visible right edge.
		float posX = _cameraAnchors[WunderCamera.Anchor.Right].x + _edgeOffset;
		_obstacleGenerator.SpawnStones(posX);
	}
}
}
