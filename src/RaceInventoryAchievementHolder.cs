/*
 * Holds the achievement that RaceInventory looks up on its theme audio object.
 */
using UnityEngine;

public class RaceInventoryAchievementHolder : MonoBehaviour
{
	[SerializeField] private MomentsOfCalmAchievement _achievement;

	public MomentsOfCalmAchievement achievement { get { return _achievement; } }
}
