/*
 * Sets up the giant-eyes mirage and wraps its run. Before the base coroutine, the obstacle
 * generator is switched off and the controller waits until no wall-split decoration is active.
 * Pose reaction aspects are disabled from the start of the mirage to its end.
 */
using Reactions;
using DALRITRO.Utilities;
using System;
using System.Collections;
using UnityEngine;

namespace Mirage
{
	public class GiantEyesMirageController: BaseMirageController<GiantEyesMirage, GiantEyesMiragePreset, GiantEyesMirageTrigger>
	{
		#region EVENTS
		
		public event Action onAppear;
		
		#endregion




		#region FIELDS

		private BasePoseReactionAspect[] _poseAspects;

		#endregion




		#region GENERIC METHODS

		protected override void InstantiateMirage()
		{
			base.InstantiateMirage();
			_poseAspects = BaseRaceManager.I.reactionController.poseAspects;
			// Passing RaiseOnAppear instead of the event's current delegate means handlers added
			// to onAppear after this call still fire.
			_mirage.Init(_preset, onAppear: RaiseOnAppear);
		}

		protected override IEnumerator MirageCoroutine()
		{
			_worldBuilder.obstacleGenerator.enabled = false;

			//wait for all active wall split decorations to finish
			while (BaseWallSplitDecoration.isAnyActive)
			{
				yield return null;
			}

			yield return base.MirageCoroutine();
		}

		protected override void StartMirage(Vector3 point)
		{
			base.StartMirage(point);
			BasePoseReactionAspect.SetState(_poseAspects, false);
		}

		protected override void EndMirage()
		{
			base.EndMirage();
			BasePoseReactionAspect.SetState(_poseAspects, true);
		}

		#endregion




		#region UTILITIES

		private void RaiseOnAppear() => onAppear.InvokeSafe();

		#endregion
    }
}
