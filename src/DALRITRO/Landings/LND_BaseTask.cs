/*
 * Drives one quest entry on the callboard. Init binds the entry to a quest, its localized text,
 * optional statistics and the manager's select and deselect callbacks, then subscribes to
 * localization and backlight events. SetState maps each QuestState to the visibility and alpha of
 * the star, task text, statistics and strikethrough. Showing the backlight brightens Unlocked and
 * Active entries and spins the star; hiding it restores them by re-running SetState with the
 * stored state. Init must run before SetState, which depends on _ignoreStatistics and the
 * strikethrough's crossing pool that Init sets up.
 */
using UnityEngine;
using UnityEngine.UI;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public abstract class LND_BaseTask : MonoBehaviour
    {
        // Constants -------------------------------------------------------------

        private const int kEstimateMaxTaskTextLines = 3;

        // Delegates -------------------------------------------------------------

        public delegate void OnSelect(LND_BaseTask task);
        public delegate void OnDeselect(LND_BaseTask task);

        // Serialized fields -----------------------------------------------------

        [SerializeField]
        protected CrispText _taskText = null;
        [SerializeField]
        protected Text _statisticsText = null;
        [SerializeField]
        protected Image _starImage = null;
        [SerializeField]
        protected LND_CallboardStarSpinner _starSpinner = null;
        [SerializeField]
        protected LND_TaskStrikethroughText _strikethrough = null;
        [SerializeField]
        protected LND_UIBacklightTaskButton _backlight = null;
        [SerializeField]
        private Localization.Localizable _localizable = null;
        /// <summary>
        /// Alpha for fully visible parts; used for Active and Completed entries and for any
        /// selectable entry while its backlight is shown.
        /// </summary>
        [SerializeField]
        protected float _normalAlpha = 1;
        /// <summary>
        /// Dimmed alpha for Unlocked entries while they are not backlit.
        /// </summary>
        [SerializeField]
        protected float _mutedAlpha = 0.6f;

        // Fields ----------------------------------------------------------------

        protected bool _ignoreStatistics;
        /// <summary>
        /// Last state passed to SetState. The backlight and button handlers read it to decide
        /// whether to react.
        /// </summary>
        protected QuestState _state;
        protected OnSelect _onSelect;
        protected OnDeselect _onDeselect;
        private QuestName _questName;

        // Properties ------------------------------------------------------------

        public QuestName questName { get { return _questName; } }
        public QuestState state { get { return _state; } }
        public LND_UIBacklightTaskButton backlight { get { return _backlight; } }
        public Text taskText { get { return _taskText; } }

        // Public methods --------------------------------------------------------

        public void Init(QuestName questName, string messageKey, string statistics, OnSelect onSelect, OnDeselect onDeselect)
        {
            _questName = questName;
            _onSelect = onSelect;
            _onDeselect = onDeselect;
            _localizable.Refresh(messageKey);
            // Pre-creates crossings for up to kEstimateMaxTaskTextLines lines; Apply adds more if
            // the text wraps onto extra lines.
            _strikethrough.Init(_taskText, kEstimateMaxTaskTextLines);
            InitStatistics(statistics);
            Subscribe();
        }

        private void InitStatistics(string statistics)
        {
            _statisticsText.text = statistics;
            // A null or empty string marks the entry as having no statistics. Every later show or
            // hide of the statistics text is then skipped, so it stays inactive.
            _ignoreStatistics = string.IsNullOrEmpty(statistics);

            if (_ignoreStatistics)
            {
                _statisticsText.gameObject.SetActive(false);
            }
        }

        private void Subscribe()
        {
            // Localized text can change its wrapping and glyph positions, so a strikethrough is
            // rebuilt whenever the text refreshes.
            _localizable.refreshed += OnTaskTextChange;
            _backlight.onShow += OnBacklightShown;
            _backlight.onHide += OnBacklightHidden;
            // Routes the backlight button's press to OnButtonPress.
            _backlight.button.SetExclusiveListener(OnButtonPress);
        }

        private void OnTaskTextChange()
        {
            // Only completed entries carry a strikethrough, so text changes in other states need
            // no re-layout.
            if (_state == QuestState.Completed)
            {
                _strikethrough.Apply();
            }
        }

        public virtual void SetState(QuestState state)
        {
            _state = state;

            switch (state)
            {
                // Active: star, text and statistics are shown at full alpha, with no
                // strikethrough.
                case QuestState.Active:

                    Show(_starImage, _normalAlpha);
                    Show(_taskText, _normalAlpha);
                    _strikethrough.Clear();

                    if (!_ignoreStatistics)
                    {
                        Show(_statisticsText, _normalAlpha);
                    }

                    break;

                case QuestState.Completed:

                    // Completed keeps the text visible but struck through. The star and statistics
                    // are hidden, and the backlight is locked.
                    _backlight.Lock();
                    Hide(_starImage);
                    Show(_taskText, _normalAlpha);
                    _strikethrough.Apply();

                    if (!_ignoreStatistics)
                    {
                        Hide(_statisticsText);
                    }

                    break;

                case QuestState.Locked:

                    // Locked hides every visible part and clears any strikethrough, in addition to
                    // locking the backlight.
                    _backlight.Lock();
                    Hide(_starImage);
                    Hide(_taskText);
                    _strikethrough.Clear();

                    if (!_ignoreStatistics)
                    {
                        Hide(_statisticsText);
                    }
                    
                    break;

                case QuestState.Unlocked:

                    // Unlocked first finishes any running star spin, so the star rests at its
                    // final rotation before it is dimmed to _mutedAlpha.
                    _starSpinner.Complete();
                    Show(_starImage, _mutedAlpha);
                    Show(_taskText, _mutedAlpha);
                    _strikethrough.Clear();

                    if (!_ignoreStatistics)
                    {
                        Show(_statisticsText, _mutedAlpha);
                    }

                    break;
            }
        }

        private void OnBacklightShown()
        {
            // Only selectable entries react. They are raised to full alpha while highlighted, and
            // the star spins once per show.
            if (QuestState.Unlocked == _state || QuestState.Active == _state) {
                _starSpinner.Spin();
                Show(_taskText, _normalAlpha);
                Show(_starImage, _normalAlpha);
                if (!_ignoreStatistics)
                {
                    Show(_statisticsText, _normalAlpha);
                }
            }
        }

        private void OnBacklightHidden()
        {
            if (QuestState.Unlocked == _state || QuestState.Active == _state) {
                // Re-running SetState undoes the highlight: an Unlocked entry returns to muted
                // alpha and its spin is completed. Because SetState is virtual, subclass visuals
                // are reapplied as well.
                SetState(_state);
            }
        }

        private void OnButtonPress()
        {
            // Pressing an Unlocked entry selects it and pressing the Active one deselects it;
            // Completed and Locked presses do nothing.
            switch (_state)
            {
                case QuestState.Unlocked:
                    _onSelect(this);
                    break;
                case QuestState.Active:
                    _onDeselect(this);
                    break;
            }
        }

        protected static void Show(Graphic target, float alpha)
        {
            // Alpha is set before activation, so the object never shows with a stale alpha.
            target.SetAlpha(alpha);
            target.gameObject.SetActive(true);
        }

        protected static void Hide(Graphic target)
        {
            // Only deactivates the object and leaves alpha unchanged; the next Show sets alpha
            // again.
            target.gameObject.SetActive(false);
        }
    }
}
