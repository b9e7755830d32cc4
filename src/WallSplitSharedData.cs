/*
 * Asset holding the wall and deco generator arrays, hidden from the Inspector.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Decorations/Data/WallSplitSharedData", fileName = "WallSplitSharedData")]
public class WallSplitSharedData : ScriptableObject
{
		[HideInInspector]
		public TickableGenerator[]    wallGenerators;

		[HideInInspector]
		public TickableGenerator[]    decoGenerators;
}
