/*
 * Holds one pending action that is tied to a detected identity trigger and an x-position at which
 * it fires. Schedule arms it from a raycast hit. GetState compares a moment against the stored
 * position. Check fires DoAction once, disarming the action first.
 */
using UnityEngine;

namespace Race
{
	public abstract class BaseFerretRacePetAction
	{
		public enum State
		{
			Inactive,
			Awaiting,
			Ready
		}

		public IdentityTrigger identity { get { return _identity; } }

		protected abstract void DoAction();

		public virtual void Reset()
		{
			_identity = null;
			_moment = 0;
		}

		public void Check(float moment)
		{
			if (GetState(moment) == State.Ready)
			{
				Reset();
				DoAction();
			}
		}

		public State GetState(float moment)
		{
			if (null == _identity || !_identity.isActiveAndEnabled)
			{
				return State.Inactive;
			}

			if (moment >= _moment)
			{
				return State.Ready;
			}

			return State.Awaiting;
		}

		protected void Schedule(IdentityTriggerHit hit, float distance = 0)
		{
			if (hit)
			{
				_identity = hit.identity;
				// The fire point is the hit's x minus distance. A hit at x 10 with distance 2
				// makes the action Ready from moment 8 onward.
				_moment = hit.hit.point.x - distance;
			}
			else
			{
				_moment = 0;
				_identity = null;
			}
		}

		public static implicit operator bool(BaseFerretRacePetAction action)
		{
			return null != action._identity;
		}

		private IdentityTrigger _identity;
		private float _moment;
	}
}
