/*
 * Supplies the appear point to the base helper. While the saved scene state is Arrival or
 * FerretMeet it returns the cutscene point, and in every other state the usual point. Both are
 * returned as local positions.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class GFL_BroLocationHelper : LND_BroLocationHelper
	{
		[SerializeField]
		private Transform _usualAppearPoint;
		[SerializeField]
		private Transform _cutSceneAppearPoint;

		public override Vector3 appearPoint
		{
			get
			{
				switch(UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.gf.landing.sceneState.value)
				{
					case GFL_SceneState.Arrival:
					case GFL_SceneState.FerretMeet:
						return _cutSceneAppearPoint.localPosition;
					
					default:
						return _usualAppearPoint.localPosition;
				}
			}
		}
	}
}
