/*
 * Schedules one opening line at a random delay after Init, unless the active save slot is flagged
 * as a new biome, which NewBiomeReactionAspect handles instead. The line is chosen at schedule
 * time. One candidate is drawn from each of three optional sources: a regular container, lines for
 * the current main or side quest, and lines for the race's first weather. One of the candidates
 * found is then picked, and sources that are unassigned or yield nothing drop out.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions 
{
    public class StartReactionAspect : BaseReactionAspect
    {
        private CooldownTimer _timer = new CooldownTimer();

        [SerializeField]
        private FloatRange _delay;

        [SerializeField, Optional]
        private DialogueContainer _regularDialogues;
        [SerializeField, Optional]
        private QuestRandomDialogueContainer _questDialogues;
        [SerializeField, Optional]
        private WeatherDialogueContainer _weatherDialogues;

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);

            SchedulePlay();
        }

        public override void Clear()
        {
            base.Clear();

            _timer.Dispose();
        }

        private void SchedulePlay()
        {
            if (!isActive)
            {
                return;
            }

            if (!SaveManager.I.activeSlot.isNewBiome)
            {
                BaseDialogue dialogue = GetRandomDialogue();

                if (dialogue)
                {
                    float delay = _delay.Random();
                    // The lambda captures the dialogue already chosen, so quest or weather changes
                    // before the timer fires do not alter it.
                    System.Action tick = () => Play(dialogue);

                    _timer.Run(delay, tick);
                }
            }
        }

        private BaseDialogue GetRandomDialogue()
        {
            // Capacity 5 is only an initial size; at most three candidates are added.
            List<BaseDialogue> array = new List<BaseDialogue>(5);
                
            AddToListIfNotNull(array, GetRandomRegularDialogue());
            AddToListIfNotNull(array, GetRandomQuestDialogue());
            AddToListIfNotNull(array, GetRandomWeatherDialogue());

            BaseDialogue result = null;
            // If all three sources come back empty there is no candidate, the result is null, and
            // no play is scheduled.
            if (array.Count > 0)
            {
                result = array.Random();
            }

            return result;

            void AddToListIfNotNull<T>(List<T> list, T obj)
            {
                if (obj != null)
                {
                    list.Add(obj);
                }
            }
        }

        private BaseDialogue GetRandomRegularDialogue()
        {
            BaseDialogue result = null;
            if (_regularDialogues)
            {
                BaseDialogue[] dialogues = _regularDialogues.array;
                if (dialogues.Length > 0)
                {
                    result = dialogues.Random();
                }
            }

            return result;
        }

        private BaseDialogue GetRandomQuestDialogue()
        {
            BaseDialogue result = null;

            Quest availableQuest = null;

            Quest mainQuest = QuestManager.I.mainQuest;
            Quest sideQuest = QuestManager.I.sideQuest;

            // With both quests present one is chosen by a coin flip, and with one present it is
            // used. With neither, availableQuest stays null and no quest line is drawn.
            if (mainQuest && sideQuest)
            {
                availableQuest = RandomUtility.trueOrFalse ? mainQuest : sideQuest;
            }
            else
            {
                availableQuest = mainQuest ?? sideQuest;
            }

        
            if (availableQuest && null != _questDialogues)
            {
                BaseDialogue[] dialogues = null;

                if (_questDialogues && _questDialogues.TryGet(availableQuest.questName, out dialogues) && dialogues.Length > 0)
                {
                    result = dialogues.Random();
                }
            }

            return result;
        }

        private BaseDialogue GetRandomWeatherDialogue()
        {
            BaseDialogue result = null;

            // Only the race's first weather is consulted, and a missing weather skips this source.
            Weather.BaseWeather weather = BaseRaceManager.I.weatherController.firstWeather;

            if (weather)
            {
                BaseDialogue[] dialogues = null;
                if (_weatherDialogues && _weatherDialogues.TryGet(weather.type, out dialogues) && dialogues.Length > 0)
                {
                    result = dialogues.Random();
                }
            }

            return result;
        }
    } 
}
