/*
 * Moves a transform along a figure-eight lemniscate around its starting local position, using a
 * coroutine run on a given behaviour. Calling Move again restarts the motion cleanly.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using DALRITRO.Utilities;

public class InfinityTrajectoryMoveHelper
{
	public bool isMoving => _coroutine != null;
	
	private Coroutine _coroutine;
	private MonoBehaviour _behaviour;

	public void Move(
		MonoBehaviour mb, Transform trans, 
		float xScale, float yScale, float phase, 
		Func<float> getSpeed)
	{
		// Any running loop is stopped first, so each helper moves only one target at a time.
		Stop();

		_behaviour = mb;
		_coroutine = mb.StartCoroutine(MoveCoroutine(trans, xScale, yScale, phase, getSpeed));
	}

	IEnumerator MoveCoroutine(
		Transform target, 
		float lineScaleX, float lineScaleY, float phase,
		Func<float> speed)
	{
		var t = 0f;
		var motion = 0f;
		// The starting position becomes the centre offset of the curve.
		var offset = target.localPosition;
		
		while (true)
		{
			// Speed is read every frame, so it can change mid-motion. Motion wraps into 0..1; for
			// example, 2.3 gives t = 0.3.
			motion += Time.deltaTime * speed();
			t = Mathf.Repeat(motion, 1f);
			
			var position = CurveUtility.LemniscateOfBernoulliPoint(lineScaleX, lineScaleY, t, phase);
			target.localPosition = position + offset;
			
			yield return null;
		}
	}

	public void Stop()
	{
		CoroutineUtility.StopCoroutineSafe(_behaviour, ref _coroutine);
	}
}
