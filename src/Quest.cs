/*
 * Holds one quest's runtime data. The descriptive fields are copied from a preset and are not
 * serialized. Only done steps and state are serialized, so after loading, the descriptive fields
 * stay at their defaults until Init runs again. The constructor is the only place progress is
 * taken from a preset.
 */
using UnityEngine;
using System;

[Serializable]
public class Quest
{
	private const string kStatsFormat = "{0} / {1}";

	private QuestName _questName = QuestName.NONE;
	private QuestType _type;
	private ModificatorName _modName = ModificatorName.NONE;
	private BiomeName _biomeName = BiomeName.NONE;
	private float _modPerStepRatio = 0f;
	private int _requiredStepCount = 0;

	private string _task;

	[SerializeField]
	private int _doneStepCount = 0;

	[SerializeField]
	private QuestState _state = QuestState.Locked;

	public QuestName questName { get { return _questName; } }
	public QuestType type { get { return _type; } }
	public ModificatorName modName { get { return _modName; } }
	public string task { get { return _task; } }
	public BiomeName biomeName { get { return _biomeName; } }
	public int requiredStepCount { get { return _requiredStepCount; } }
	/// <summary>
	/// Rounds up the remaining steps times the ratio: 5 remaining steps at 0.5 gives ceil(2.5) = 3.
	/// </summary>
	public int requiredModCount { get { return Mathf.CeilToInt(remainStepCount * _modPerStepRatio); } }

	public int doneStepCount
	{
		get { return _doneStepCount; }
		set { _doneStepCount = value; }
	}

	public int remainStepCount => _requiredStepCount - _doneStepCount;

	public QuestState state
	{
		get { return _state; }
		set { _state = value; }
	}

	public bool isBoss => QuestType.Boss == _type;
	/// <summary>
	/// Every type except Side counts as main, bosses included.
	/// </summary>
	public bool isMain => QuestType.Side != _type;
	public string stats
	{
		get { return string.Format(kStatsFormat, _doneStepCount, _requiredStepCount); }
	}

	public Quest(QuestPreset preset)
	{
		// Init deliberately skips done steps and state. Re-initialising a stored quest therefore
		// keeps its saved progress, and only a new quest takes those values from the preset.
		Init(preset);
		_doneStepCount = preset.doneStepCount;
		_state = preset.state;
	}

	public void Init(QuestPreset preset)
	{
		_questName = preset.questName;
		_type = preset.type;
		_modName = preset.modName;
		_biomeName = preset.biomeName;
		_requiredStepCount = preset.requiredStepCount;
		_modPerStepRatio = preset.modPerStepRatio;
		_task = preset.task;
	}

	/// <summary>
	/// Lets `if(quest)` and `!quest` serve as null checks throughout the quest code.
	/// </summary>
	public static implicit operator bool(Quest quest)
	{
		return quest != null;
	}
}
