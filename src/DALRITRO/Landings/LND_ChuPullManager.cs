/*
 * Picks the ghost or common pull strategy from CarManager's current car name on each Init, then
 * forwards Pull and ForceComplete to it. Before the first Init, both calls do nothing.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_ChuPullManager : MonoBehaviour
	{
		[SerializeField]
		private LND_ChuPullBase _common;
		[SerializeField]
		private LND_ChuPullBase _ghost;

		private LND_ChuPullBase _current;

		public void Init(Animator animator, Transform body)
		{
			var isGhost = CarManager.I.carName == CarName.Ghost;
			_current = isGhost ? _ghost : _common;
			_current.Init(animator, body);
		}

		public void Pull()
		{
			if(null != _current)
			{
				_current.Pull();
			}
		}

		public void ForceComplete()
		{
			if(null != _current)
			{
				_current.ForceComplete();
			}
		}
	}
}
