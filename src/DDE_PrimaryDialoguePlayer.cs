/*
 * Selects which scripted dialogue the main dialogue player runs, based on scene events, popup
 * answers, eclipse fades, mummy clicks and dialogue events. Init must be called by its owner,
 * because it initializes the player and does all the subscribing. Dialogues chain through finish
 * events: find-rocket leads to outro, and outro leads to leave-rocket unless the challenge was
 * left. Every playback goes through PlayDialogue, and most handlers stop the current dialogue
 * first.
 */
using DALRITRO.Utilities;
using Events = UnityEngine.Events;
using UnityEngine;

public class DDE_PrimaryDialoguePlayer : MonoBehaviour
{
    [SerializeField] private BaseDialoguePlayer _player;
    [SerializeField] private DDE_DialogueEventContainer _eventContainer;
    [SerializeField] private BaseDialogue _intro;
    [SerializeField] private BaseDialogue _stuck;
    [SerializeField] private BaseDialogue _outro;
    [SerializeField] private BaseDialogue _findRocket;
    [SerializeField] private BaseDialogue _playGame;
    [SerializeField] private BaseDialogue _leaveRocket;
    [SerializeField] private BaseDialogue _afterWatchTvDialogue;
    [SerializeField] private BaseDialogue _afterPlayGameDialogue;

    /// <summary>
    /// Chosen when the popup is answered and played after a long-duration fade-out. It is null
    /// until AcceptTv, AcceptGame or AcceptGameCut is answered.
    /// </summary>
    private BaseDialogue _afterChoicePopupActivityDialogue;

    public void Init() 
    {
        _player.Init();
        Subscribe();
        BindConversationEvents();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        DDE_Manager.I.sceneEventRaised += OnSceneEventRaised;
        DDE_Manager.I.onChallengeLeft += OnChallengeLeft;
        DDE_ChoicePopup.choisePopupAnswered += OnChoisePopupAnswered;
        DDE_ScreenEclipse.eclipseFaded += OnEclipseFaded;
        DDE_Mummy.mummyInvolved += OnMummyInvolved;
    }

    private void Unsubscribe()
    {
        DDE_ScreenEclipse.eclipseFaded -= OnEclipseFaded;
        DDE_Mummy.mummyInvolved -= OnMummyInvolved;
        DDE_ChoicePopup.choisePopupAnswered -= OnChoisePopupAnswered;
        if (!DDE_Manager.isDestroyed)
        {
            DDE_Manager.I.onChallengeLeft -= OnChallengeLeft;
            DDE_Manager.I.sceneEventRaised -= OnSceneEventRaised;
        }
    }

    private void BindConversationEvents()
    {
        BindEvent(DDE_DialogueEventName.FindRocketDialogueFinished, OnFindRocketDialogueFinished);
        BindEvent(DDE_DialogueEventName.OutroDialogueFinished, OnOutroDialogueFinished);
        BindEvent(DDE_DialogueEventName.IgnoreUnlockSkip, _player.IgnoreUnlockSkip);
        // This event is bound on the secondary channel through the manager, so a phrase from the
        // secondary player starts the find-rocket dialogue here.
        DDE_Manager.I.BindDialogueEventOnSecondary(DDE_DialogueEventName.SkipChuHurrayPhrase, OnSearchDialoguesFinished);
    }

    /// <summary>
    /// If no event container is assigned, binding is silently skipped.
    /// </summary>
    public void BindEvent(DDE_DialogueEventName eventName, Events.UnityAction action)
    {
        if (null != _eventContainer)
        {
            _eventContainer.Bind(_player, eventName, action);
        }
    }

    /// <summary>
    /// Leaving the challenge stops the current dialogue and plays the outro. When the outro
    /// finishes, isChallengeLeft decides whether leave-rocket follows.
    /// </summary>
    private void OnChallengeLeft()
    {
        _player.Stop();
        PlayDialogue(_outro);
    }

    private void OnSearchDialoguesFinished()
    {
        PlayDialogue(_findRocket);
    }

    private void OnFindRocketDialogueFinished()
    {
        PlayDialogue(_outro);
    }

    private void OnOutroDialogueFinished()
    {
        if (DDE_Manager.I.isChallengeLeft == false)
        {
            PlayDialogue(_leaveRocket);
        }
    }

    private void OnEclipseFaded(DDE_ScreenEclipse.Mode eclipseMode, DDE_TV.Duration tvMode)
    {
        // Only a long-duration fade-out plays the follow-up; a short one is handled by DDE_Mummy,
        // which resumes watching TV alone.
        if (eclipseMode == DDE_ScreenEclipse.Mode.Out && tvMode == DDE_TV.Duration.Long)
        {
            PlayDialogue(_afterChoicePopupActivityDialogue);
        }
    }

    private void OnMummyInvolved()
    {
        PlayMummyPlayGamePhrase();
    }

    private void OnSceneEventRaised(DDE_SceneEvent sceneEvent)
    {
        // The intro follows Chu getting up from its fall: nothing raises ChallengeIntroShown.
        if (sceneEvent == DDE_SceneEvent.ChuAppeared)
        {
            PlayDialogue(_intro);
        }
    }

    private void OnChoisePopupAnswered(DDE_ChoiseAnswer answer)
    {
        // Every answer stops the current dialogue. Accept answers start nothing now; they only
        // pick the dialogue that follows the fade.
        _player.Stop();

        switch (answer)
        {
            case DDE_ChoiseAnswer.DeclineGame:
            case DDE_ChoiseAnswer.DeclineTv:
            {
                PlayDialogue(_stuck);
                break;
            }
            case DDE_ChoiseAnswer.AcceptTv:
            {
                _afterChoicePopupActivityDialogue = _afterWatchTvDialogue;
                break;
            }
            case DDE_ChoiseAnswer.AcceptGame:
            case DDE_ChoiseAnswer.AcceptGameCut:
            {
                _afterChoicePopupActivityDialogue = _afterPlayGameDialogue;
                break;
            }
        }
    }

    private void PlayDialogue(BaseDialogue dialogue)
    {
        // Playback is scheduled through InvokeFrameEnd rather than started directly, so it runs
        // after any Stop made earlier in the same handler.
        this.InvokeFrameEnd(() => _player.Play(dialogue));
    }

    private void PlayMummyPlayGamePhrase()
    {
        _player.Stop();
        PlayDialogue(_playGame);
    }
}
