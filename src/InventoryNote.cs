/*
 * Shows the main quest's task, with its progress or completion, as a note and keeps it in step
 * with quest events. Init runs once: it subscribes to quest selection and progress, and to
 * deselection only when asked. It then fills the note, or hides it if there is no main quest.
 * OnDestroy unsubscribes the same set, since the flag is fixed at Init.
 */
using BitStrap;
using Localization;
using UnityEngine;
using UnityEngine.UI;

using DALRITRO.Utilities;

public class InventoryNote : MonoBehaviour
{
	private const int kLongTextLineCount = 4;

	[SerializeField]
	private LocalizableFormat _localizable;
	[SerializeField]
	private Text _text;
	[SerializeField]
	private RectTransform _firstLine;
	[SerializeField]
	private RectTransform _secondLine;

	private bool _isInited;
	private bool _isDeselectingQuest;

	protected void OnDestroy()
	{
		Unsubscribe();
	}

	public void Init(bool isDeselectingQuest)
	{
		if (_isInited) return;
		_isInited = true;
		_isDeselectingQuest = isDeselectingQuest;

		Subscribe();
		
		Quest quest = QuestManager.I.mainQuest;
		if (quest) UpdateTask(quest);
		else gameObject.SetActive(false);
	}

	private void UpdateTask(Quest quest)
	{
		if (quest.isBoss)
		{
			gameObject.SetActive(false);
			return;
		}

		// Only Default quests change the note's text and visibility; boss quests hide it, and
		// other types leave it as it was.
		switch (quest.type)
		{
			case QuestType.Default:
				gameObject.SetActive(true);

				if (quest.requiredStepCount == quest.doneStepCount)
				{
					_localizable.Refresh("{0}\n{1}", quest.task, "Quests_Common_Complete");
				}
				else
				{
					// A quest with one required step shows only its task line. Otherwise the
					// quest's stats template follows on the next line.
					string statsTemplate = quest.requiredStepCount == 1 ? string.Empty : quest.stats;
					_localizable.Refresh("{0}\n" + statsTemplate, quest.task);
				}

				UpdateTextPosition();
				break;
		}
	}

	[Button]
	private void UpdateTextPosition()
	{
		// Text of fewer than four lines sits at the second-line anchor, while longer text moves up
		// to the first-line anchor.
		int lineCount = _text.cachedTextGenerator.lineCount;
		_text.rectTransform.anchoredPosition = lineCount < kLongTextLineCount
			? _secondLine.anchoredPosition
			: _firstLine.anchoredPosition;
	}

	private void OnQuestDeselected(Quest quest)
	{
		if (quest.type != QuestType.Default)
		{
			return;
		}
	
		gameObject.SetActive(false);
	}

	private void Subscribe()
	{
		QuestManager.onQuestSelected += UpdateTask;
		QuestManager.onQuestProgressed += UpdateTask;

		if (_isDeselectingQuest)
		{
			QuestManager.onQuestDeselected += OnQuestDeselected;
		}
	}

	private void Unsubscribe()
	{
		QuestManager.onQuestSelected -= UpdateTask;
		QuestManager.onQuestProgressed -= UpdateTask;

		if (_isDeselectingQuest)
		{
			QuestManager.onQuestDeselected -= OnQuestDeselected;
		}
	}
}
