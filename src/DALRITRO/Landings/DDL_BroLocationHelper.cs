/*
 * Picks where the character appears in the landing scene from the saved scene state, using one
 * point for cut-scene states and another for the rest.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class DDL_BroLocationHelper : LND_BroLocationHelper
	{
		[SerializeField]
		private Transform _usualAppearPoint;

		[SerializeField]
		private Transform _cutSceneAppearPoint;

		public override Vector3 appearPoint
		{
			get
			{
				var state = (UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.dd.landing.sceneState.value);

				// Arrival, ChameleonMeet, ChameleonUnlock and Tomb map to the cut-scene point; any
				// other value, including ones not listed, falls to the usual point. Both cases
				// return local positions.
				switch (state)
				{
					case DDL_SceneState.Arrival:
					case DDL_SceneState.ChameleonMeet:
					case DDL_SceneState.ChameleonUnlock:
					case DDL_SceneState.Tomb:
						return (_cutSceneAppearPoint.localPosition);
					case DDL_SceneState.BeforeCarRestore:
					case DDL_SceneState.AfterCarRestore:
					case DDL_SceneState.Usual:
					case DDL_SceneState.Boss:
					default:
						return (_usualAppearPoint.localPosition);
				}
			}
		}
	}
}
