/*
 * Shows a quest's step progress as text such as "3 / 5" and fades it in and out. On Start it reads
 * the quest from the subclass and deactivates itself unless the quest exists and needs more than
 * one step. Otherwise it subscribes to QuestManager.onQuestProgressed until it is destroyed. Each
 * progress event for a quest with the same questName animates the count, fades the counter in, and
 * then fades it out after a delay.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests
{
    public abstract class BaseQuestCounter : BaseAnimCounter
    {
        private const string kUITextFormat = "{0} / {1}";

        [SerializeField]
        private bool _isFadable = true;

        [SerializeField]
        private CanvasGroup _canvasGroup;

        private Tween _fadeTween;
        private string _uiTextFormat;
        private ConfigProfile _configProfile;

        protected abstract Quest quest { get; }

        private void Start()
        {
            Init();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        protected override string ConvertValue(int value)
        {
            return string.Format(_uiTextFormat, value);
        }

        private void Init()
        {
            _configProfile = ConfigManager.I.profile;

            bool isValid = false;
            Quest quest = this.quest;
            if (quest)
            {
                int stepCount = quest.requiredStepCount;
                if (stepCount > 1)
                {
                    // The step total is baked into the format while {0} stays a placeholder. With
                    // 5 steps the format becomes "{0} / 5", and ConvertValue(3) then yields "3 /
                    // 5".
                    _uiTextFormat = string.Format(kUITextFormat, "{0}", stepCount);
                    UpdateCounter(quest.doneStepCount);
                    // On first show, startShowDuration serves as the delay before the counter
                    // fades back out.
                    FadeIn(_configProfile.gameplay.race.questCounter.startShowDuration);
                    Subscribe();
                    isValid = true;
                }
            }
            gameObject.SetActive(isValid);
        }

        private void Subscribe()
        {
            QuestManager.onQuestProgressed += OnQuestProgressed;
        }

        private void Unsubscribe()
        {
            QuestManager.onQuestProgressed -= OnQuestProgressed;
        }

        private void OnQuestProgressed(Quest quest)
        {
            Quest questCounter = this.quest;
            if (!questCounter || questCounter.questName != quest.questName)
            {
                return;
            }
            SetCount(quest.doneStepCount);
            FadeIn(_configProfile.gameplay.race.questCounter.fadeOutDelay);
        }

        private void FadeIn(float fadeOutDelay)
        {
            if (!_isFadable)
            {
                return;
            }

            // The running tween is killed first, so a new progress event restarts the fade from
            // the current alpha instead of competing with a pending fade-out.
            _fadeTween.KillSafe(false);
            _fadeTween = _canvasGroup.DOFade(1f, _configProfile.gameplay.race.questCounter.fadeInDuration).OnComplete(() =>
            {
                FadeOut(fadeOutDelay);
            });
        }

        private void FadeOut(float delay = 0f)
        {
            if (!_isFadable)
            {
                return;
            }

            _fadeTween.KillSafe(false);
            _fadeTween = _canvasGroup.DOFade(0f, _configProfile.gameplay.race.questCounter.fadeOutDuration).SetDelay(delay);
        }
    }
}
