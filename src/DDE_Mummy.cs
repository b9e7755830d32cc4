/*
 * Drives the mummy's Animator in response to choice-popup answers, screen-eclipse fades, manager
 * scene events and dialogue events bound on the primary dialogue channel. A popup answer does not
 * animate anything; it only stores which TV action to run, and that action runs later when the
 * ChuRequestedTvInteraction scene event arrives, so the answer has to come first. Clicks on the
 * mummy count only while the most recent search-state or interactable-state notification was true.
 * A counted click turns searching off and raises mummyInvolved. The animation-event handler calls
 * back into OnTurnedToTalk.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class DDE_Mummy : DDE_ClickableObject
{
    [SerializeField] private Animator _animator;
    [SerializeField] private Transform _mummyTransform;
    [SerializeField] private DDE_TV _tv;
    [SerializeField] private Transform _outroDialoguePoint;

    [HeaderAttribute("DialogueAwaits")]
    [SerializeField] private PhraseAwaitTrigger _turnAwait;

    /// <summary>
    /// Set by OnChoisePopupAnswered and run on ChuRequestedTvInteraction; it stays null until an
    /// accept answer arrives, so that scene event needs a prior accept.
    /// </summary>
    private Action _currentTvInteraction;
    /// <summary>
    /// Two sources write this flag, the manager's searchStateChanged and the static
    /// interactableStateChanged, so whichever fired last decides whether clicks count.
    /// </summary>
    private bool _isInteractable;

    /// <summary>
    /// Hashes are computed once from parameter names, and they must match the trigger names in the
    /// mummy's Animator controller.
    /// </summary>
    private static readonly int kTurnToChuTriggerHash = Animator.StringToHash("IsTurningToChu");
    private static readonly int kTurnToTvHash = Animator.StringToHash("IsTurningToTv");
    private static readonly int kPlayGameTrigerHash = Animator.StringToHash("IsPlayingGame");
    private static readonly int kRemoteHash = Animator.StringToHash("IsRemotingTv");
    private static readonly int kWatchTvTriggerHash = Animator.StringToHash("IsWatchingTv");
    private static readonly int kTurnToTalkTriggerHash = Animator.StringToHash("IsTurningToTalk");
    private static readonly int kStandTriggerHash = Animator.StringToHash("IsStanding");

    /// <summary>
    /// Raised on an accepted click; DDE_PrimaryDialoguePlayer answers it by stopping its dialogue
    /// and playing the play-game dialogue.
    /// </summary>
    public static event Action mummyInvolved;

    private void Awake()
    {
        Subscribe();
        BindConversationEvents();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        DDE_ChoicePopup.choisePopupAnswered += OnChoisePopupAnswered;
        DDE_ScreenEclipse.eclipseFaded += OnEclipseFaded;
        DDE_Manager.I.sceneEventRaised += OnSceneEventRaised;
        DDE_Manager.I.onChallengeLeft += OnChallengeLeft;
        DDE_Manager.I.searchStateChanged += OnSearchStateChanged;
        DDE_ClickableObject.interactableStateChanged += OnSearchStateChanged;
    }

    private void Unsubscribe()
    {
        DDE_ChoicePopup.choisePopupAnswered -= OnChoisePopupAnswered;
        DDE_ScreenEclipse.eclipseFaded -= OnEclipseFaded;
        DDE_ClickableObject.interactableStateChanged -= OnSearchStateChanged;
        // The manager can be gone during scene teardown, so its events are only detached while
        // isDestroyed is false.
        if (!DDE_Manager.isDestroyed)
        {
            DDE_Manager.I.sceneEventRaised -= OnSceneEventRaised;
            DDE_Manager.I.onChallengeLeft -= OnChallengeLeft;
            DDE_Manager.I.searchStateChanged -= OnSearchStateChanged;
        }
    }

    /// <summary>
    /// The MummyTurnToChu dialogue event fires the turn-to-talk trigger, not the plain turn-to-Chu
    /// one, so OnTurnedToTalk can release the phrase await.
    /// </summary>
    private void BindConversationEvents()
    {
        DDE_Manager.I.BindDialogueEventOnPrimary(
            DDE_DialogueEventName.MummyTurnToChu, TurnMummyToChuForTalk);
        DDE_Manager.I.BindDialogueEventOnPrimary(
            DDE_DialogueEventName.MummyTurnToTv, TurnMummyToTV);
        DDE_Manager.I.BindDialogueEventOnPrimary(
            DDE_DialogueEventName.SwitchTvState, SwitchTvState);
        DDE_Manager.I.BindDialogueEventOnPrimary(
            DDE_DialogueEventName.SkipChuFindRocketPhrases, OnSkipChuFindRocketPhrases);
    }

    private void OnSearchStateChanged(bool isSearching)
    {
        _isInteractable = isSearching;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (_isInteractable == false)
        {
            return;
        }

        OnMummyPress();
    }

    private void OnSkipChuFindRocketPhrases()
    {
        TurnMummyToChu();
    }

    private void OnMummyPress()
    {
        // Searching is switched off before mummyInvolved is raised.
        DDE_Manager.I.RaiseSearchStateEvent(false);
        mummyInvolved.InvokeSafe();
    }

    private void OnSceneEventRaised(DDE_SceneEvent sceneEvent)
    {
        switch (sceneEvent)
        {
            case DDE_SceneEvent.ChuRequestedTvInteraction:
            {
                _currentTvInteraction.Invoke();
                break;
            }
            case DDE_SceneEvent.ChuReachedSearchPoint:
            {
                // On reaching the search point, the mummy goes back to watching TV alone.
                WatchTv(DDE_TV.WatchMode.Alone);
                break;
            }
            case DDE_SceneEvent.ChuReachedExitPoint:
            {
                OutroDialogue();
                break;
            }
        }
    }

    private void OnChallengeLeft()
    {
        TurnMummyToChu();
    }
    
    /// <summary>
    /// At fade-in, while the screen is dark, the mummy turns to Chu. At fade-out, only a short
    /// duration resumes solo watching; the long case is left to the primary dialogue player.
    /// </summary>
    private void OnEclipseFaded(DDE_ScreenEclipse.Mode eclipseMode, DDE_TV.Duration tvMode)
    {
        switch (eclipseMode)
        {
            case DDE_ScreenEclipse.Mode.In:
            {
                TurnMummyToChu();
                break;
            }
            case DDE_ScreenEclipse.Mode.Out:
            {
                OnEclipseFadedOut(tvMode);
                break;
            }
        }
    }

    private void OnEclipseFadedOut(DDE_TV.Duration tvMode)
    {
        if (tvMode == DDE_TV.Duration.Short)
        {
            WatchTv(DDE_TV.WatchMode.Alone);
        }
    }

    private void OnChoisePopupAnswered(DDE_ChoiseAnswer answer)
    {
        switch (answer)
        {
            // Decline answers match no case here, so the previously stored interaction is kept.
            case DDE_ChoiseAnswer.AcceptTv:
            {
                _currentTvInteraction = () => WatchTv(DDE_TV.WatchMode.Default);
                break;
            }
            case DDE_ChoiseAnswer.AcceptGame:
            case DDE_ChoiseAnswer.AcceptGameCut:
            {
                _currentTvInteraction = PlayGame;
                break;
            }
        }
    }

    /// <summary>
    /// DDE_MummyAnimEventHandler calls this when the turn-to-talk animation ends; it marks
    /// _turnAwait ready.
    /// </summary>
    public void OnTurnedToTalk()
    {
        _turnAwait.MarkAsReady();
    }

    private void TurnMummyToChuForTalk()
    {
        _animator.SetTrigger(kTurnToTalkTriggerHash);
    }
    
    private void TurnMummyToChu()
    {
        _animator.SetTrigger(kTurnToChuTriggerHash);
    }

    private void TurnMummyToTV()
    {
        _animator.SetTrigger(kTurnToTvHash);
    }
    
    private void SwitchTvState()
    {
        _animator.SetTrigger(kRemoteHash);
    }

    private void PlayGame()
    {
        // The turn-to-TV trigger is queued in the same call as the play trigger, and the
        // controller's transitions decide how the two triggers play out.
        TurnMummyToTV();
        _animator.SetTrigger(kPlayGameTrigerHash);
    }

    /// <summary>
    /// The TV's watch mode is set before the triggers fire, and _tv.isWorking is read after that.
    /// If the TV is not working, the remote trigger is queued as well.
    /// </summary>
    private void WatchTv(DDE_TV.WatchMode mode)
    {
        _tv.SetWatchMode(mode);
        TurnMummyToTV();
        _animator.SetTrigger(kWatchTvTriggerHash);
        if (_tv.isWorking == false)
        {
            _animator.SetTrigger(kRemoteHash);
        }
    }

    private void OutroDialogue()
    {
        // Only the X coordinate is aligned to the outro point before the stand trigger fires.
        _mummyTransform.ReplaceX(_outroDialoguePoint.position.x);
        _animator.SetTrigger(kStandTriggerHash);
    }
}
