/*
 * Describes a quest as an authored asset: name, type, starting state, modifier, task text, step
 * counts and biome. Names go through stable-enum wrappers. Quest copies all of this on
 * construction and later re-reads everything except state and done steps through Init.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Quests/QuestPreset")]
public class QuestPreset : ScriptableObject
{
	private const float kDefaultModPerStepRatio = 1f;

	[SerializeField]
	private QuestNameStableEnum _questName;

	[SerializeField]
	private QuestType _type;

	[SerializeField]
	private QuestState _state;

	[SerializeField]
	private ModificatorNameStableEnum _modName;

	[SerializeField]
	private string _task;

	[SerializeField]
	private int _requiredStepCount = 0;

	[SerializeField]
	private int _doneStepCount = 0;

	[SerializeField]
	private BiomeNameStableEnum _biomeName;

	public QuestName questName { get { return _questName.value; } }
	public QuestType type { get { return _type; } }
	public QuestState state { get { return _state; } }
	public ModificatorName modName { get { return _modName.value; } }
	public string task { get { return _task; } }
	public int requiredStepCount { get { return _requiredStepCount; } }
	public int doneStepCount { get { return _doneStepCount; } }
	public BiomeName biomeName { get { return _biomeName.value; } }
	/// <summary>
	/// The default of 1 makes requiredModCount equal the remaining step count.
	/// </summary>
	public virtual float modPerStepRatio => kDefaultModPerStepRatio;
}
