/*
 * Asset carrying one flag, set by SleeperQuest from save data, that gates waking sleepers.
 */
using UnityEngine;

namespace Quests
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Special/SleeperQuestSharedData")]
	public class SleeperQuestSharedData : ScriptableObject
	{
		[HideInInspector]
		public bool canBeAwaken;
	}
}
