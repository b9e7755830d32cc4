/*
 * Wraps the heart mirage run with generator and reaction control. While the spawn is awaited, the
 * obstacle generator and the preceding generators are off. At the start, hideable environment
 * items are hidden from the spawn point's x, environment generators stop and pose aspects are
 * disabled. At the end, after the base handling, environment and preceding generators are turned
 * back on and pose aspects are re-enabled.
 */
using UnityEngine;
using Reactions;
using DALRITRO.Utilities;
using System.Collections;

namespace Mirage
{
	public class HeartMirageController: BaseMirageController<HeartMirage, HeartMiragePreset, HeartMirageTrigger>
	{
		#region FIELDS
		
		[Tooltip("Generators which must be turned off while Mirage is awaiting to be spawned.")]
        [SerializeField] private TickableGenerator[] _precedingGenerators;

        [Tooltip("Generators which must be turned off when Mirage is already spawned.")]
        [SerializeField] private TickableGenerator[] _environmentGenerators;

        private BasePoseReactionAspect[] _poseAspects;

        #endregion




        #region GENERIC METHODS

        protected override void InstantiateMirage()
		{
			base.InstantiateMirage();
			_poseAspects = BaseRaceManager.I.reactionController.poseAspects;
			_mirage.Init(_preset);
		}

		protected override IEnumerator MirageCoroutine()
		{
			_worldBuilder.obstacleGenerator.enabled = false;
			SetPrecedingGeneratorsState(false);
			yield return base.MirageCoroutine();
		}

		protected override void StartMirage(Vector3 point)
		{
			base.StartMirage(point);
			// The spawn point's x is passed as the moment from which environment items are hidden.
			StopEnvironment(point.x);
			BasePoseReactionAspect.SetState(_poseAspects, false);
		}

		protected override void EndMirage()
		{
			base.EndMirage();
			ResumeEnvironment();
			// Preceding generators are re-enabled only here, so they stay off for the whole run
			// and not just for the wait.
			SetPrecedingGeneratorsState(true);
			BasePoseReactionAspect.SetState(_poseAspects, true);
		}

        #endregion




        #region UTILITIES

        private void StopEnvironment (float moment)
		{
			HideableHelper<IHideableEnvironmentItem>.Hide(moment);

			for (int i = 0, n = _environmentGenerators.Length; i < n; i++)
            {
                _environmentGenerators[i].enabled = false;
            }
		}

		private void ResumeEnvironment()
		{
			for (int i = 0, n = _environmentGenerators.Length; i < n; i++)
            {
                _environmentGenerators[i].enabled = true;
            }
		}

		private void SetPrecedingGeneratorsState(bool state)
		{
			for (int i = 0, n = _precedingGenerators.Length; i < n; i++)
            {
                _precedingGenerators[i].enabled = state;
            }
		}

        #endregion
    }
}
