/*
 * Chooses which dialogue a preset quest chain should show. The chain runs from an enter line,
 * through a cycle of middle lines, to an exit line once the quest is completed. GetDialogue
 * returns a dialogue and records the follow-up state in _nextState. That state only takes effect
 * when OnDialoguePlay runs, so callers play the returned dialogue and then call OnDialoguePlay.
 * Quest race counts from the statistics manager gate each step after the enter line.
 */
using System;
using UnityEngine;

using Statistics;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
	[Serializable]
	public class LND_QuestDialogueChain
	{
		private enum State
		{
			Enter = 0,
			AfterEnter,
			Middle,
			AfterExit
		}

		[SerializeField] private State _currentState;

		private LND_QuestDialogueChainPreset _chain;
		private State _nextState;

		[SerializeField] private int _raceCountOnDialoguePlay;
		[SerializeField] private int _middleIndex;
		/// <summary>
		/// One bit per middle index marks that the line has been played before.
		/// </summary>
		[SerializeField] private int _repeatedMiddleMask;
		public bool isRepeatedDialogue
		{
			// True when the pending dialogue is a middle line whose index is already marked as
			// played.
			get { return State.Middle == _nextState && (_repeatedMiddleMask & (1 << _middleIndex)) != 0; }
		}

		private bool isQuestActive
		{
			get
			{
				var mainQuest = UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I.mainQuest;
				return mainQuest && (mainQuest.questName == _chain.questName);
			}
		}
		private bool isQuestCompleted { get { return UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I.IsQuestCompleted(_chain.questName); } }

		public LND_QuestDialogueChain(LND_QuestDialogueChainPreset preset) { Init(preset); }

		public void Init(LND_QuestDialogueChainPreset preset)
		{
			_chain = preset;
		}

		public void OnDialoguePlay()
		{
			// 다이얼로그 시작 시 다음 상태 준비
			_raceCountOnDialoguePlay = UnityAutoSingleton<StatisticsManager, UnityAutoSingleton.ImmortalAspect>.I.GetQuestRaceCount(_chain.questName);

			_currentState = _nextState;
			if (State.Middle == _currentState)
				OnMiddleDialoguePlay();
		}
		private void OnMiddleDialoguePlay()
		{
			// 현재 middle 대사 인덱스를 반복표시하고 다음 인덱스로 변경
			_repeatedMiddleMask |= 1 << _middleIndex;
			// Wraps around the middle lines. With three of them, index 2 becomes 0.
			_middleIndex = ++_middleIndex % _chain.middles.Length;
		}

		public void Cancel()
		{
			_currentState = State.AfterExit;
			_nextState = State.AfterExit;

			_raceCountOnDialoguePlay = 0;
			_middleIndex = 0;
			_repeatedMiddleMask = 0;
		}

		public BaseDialogue GetDialogue()
		{
			// The completion check comes before the state switch, so a completed quest yields the
			// exit line from any state except AfterExit.
			BaseDialogue dialogue = OnExit();
			if (null != dialogue)
				return dialogue;

			switch (_currentState)
			{
			case State.Enter:		return OnEnter();
			case State.AfterEnter:	return OnAfterEnter();
			case State.Middle:		return OnMiddle();
			case State.AfterExit:	return null;
			default:				return null;
			}
		}
		private BaseDialogue OnEnter()
		{
			if (!isQuestActive)
				return null;

			_nextState = State.AfterEnter;
			return _chain.enter.dialogue;
		}
		private BaseDialogue OnAfterEnter()
		{
			if (!isQuestActive)
				return null;

			int raceCount = UnityAutoSingleton<StatisticsManager, UnityAutoSingleton.ImmortalAspect>.I.GetQuestRaceCount(_chain.questName);
			// If the last play happened at 5 races and the threshold is 3, the line becomes
			// available at 8 races.
			int needCount = _raceCountOnDialoguePlay + _chain.enter.raceCountToNextState;
			if (raceCount >= needCount)
			{
				_nextState = State.Middle;
				return _chain.middles[_middleIndex].dialogue;
			}

			return null;
		}
		private BaseDialogue OnMiddle()
		{
			if (!isQuestActive)
				return null;

			int raceCount = UnityAutoSingleton<StatisticsManager, UnityAutoSingleton.ImmortalAspect>.I.GetQuestRaceCount(_chain.questName);
			int needCount = _raceCountOnDialoguePlay + _chain.middles[_middleIndex].raceCountToNextState;
			if (raceCount >= needCount)
			{
				// The state stays Middle, so the middle lines keep cycling until the quest
				// completes or Cancel runs.
				_nextState = State.Middle;
				return _chain.middles[_middleIndex].dialogue;
			}

			return null;
		}
		private BaseDialogue OnExit()
		{
			if (State.AfterExit != _currentState && isQuestCompleted)
			{
				_nextState = State.AfterExit;
				return _chain.exit.dialogue;
			}

			return null;
		}
	}
}
