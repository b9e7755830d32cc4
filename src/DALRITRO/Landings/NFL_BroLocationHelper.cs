/*
 * Gives the bro's appear point for the current scene state and reads the save on every access.
 * During the shop or callboard presentation it returns the cut-scene point, otherwise the usual
 * point; both are local positions.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	public class NFL_BroLocationHelper : LND_BroLocationHelper
	{
		[SerializeField] private Transform _usualAppearPoint;
		[SerializeField] private Transform _cutSceneAppearPoint;

		public override Vector3 appearPoint
		{
			get
			{
				var sceneState = UnityAutoSingleton<SaveManager>.I.activeSlot
				                                                    .persistentBiomeData
				                                                    .nf.landing
				                                                    .sceneState.value;

				switch(sceneState)
				{
					case NFL_SceneState.ShopPresentation:
					case NFL_SceneState.CallboardPresentation:
						return _cutSceneAppearPoint.localPosition;
					default:
						return _usualAppearPoint.localPosition;
				}
			}
		}
	}
}
