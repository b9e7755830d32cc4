/*
 * Locks every listed kickable when the scene state is Arrival. Other states leave the kickables as
 * they are, and nothing here unlocks them.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class GFL_KickableHelper : MonoBehaviour
	{
		[SerializeField]
		private KickableMaster[] _lockedOnArrival;

		public void Init(GFL_SceneState sceneState)
		{
			switch(sceneState)
			{
				case GFL_SceneState.Arrival:
				{
					LockOnArrival();
					break;
				}
			}
		}

		private void LockOnArrival()
		{
			for(int i = 0, iLen = _lockedOnArrival.Length; i < iLen; ++i)
			{
				_lockedOnArrival[i].Lock();
			}
		}
	}
}
