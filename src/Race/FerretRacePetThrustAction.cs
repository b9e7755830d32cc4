/*
 * Concrete pet action that invokes a supplied delegate when fired and makes the protected Schedule
 * public so FerretRacePet can arm it.
 */
using System;
using DALRITRO.Utilities;

namespace Race
{
	public class FerretRacePetThrustAction : BaseFerretRacePetAction
	{
		public FerretRacePetThrustAction(Action action)
		{
			_action = action;
		}

		public void Schedule(IdentityTriggerHit hit, float distance = 0)
		{
			base.Schedule(hit, distance);
		}

		protected override void DoAction()
		{
			_action.InvokeSafe();
		}

		private Action _action;
	}
}
