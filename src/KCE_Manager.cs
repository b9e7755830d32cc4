/*
 * Scene controller for the challenge, a singleton derived from REV_Manager. During AwakeInternal
 * it initializes the dialogue player and zone manager, subscribes, starts the rain and music, sets
 * the challenge to Play and initializes the chu, which subscribes back to it. RaiseSceneLineEvent
 * notifies external listeners first, then reacts itself by playing the intro dialogue on
 * ChuArrived. A completed pattern plays the success dialogue indexed by its constellation, and for
 * the Crow also starts the art presentation after a delay. A wire cut plays the fail dialogue
 * indexed by wire number. Leaving the challenge marks it complete in the save slot before the next
 * scene loads.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;
using UnityEngine.Events;

public class KCE_Manager : REV_Manager<KCE_Manager>
{
    // - FIELDS - - - - - - - - - - - - - -

    // Const

    private const float kArtPresentationDelay = 4.895f;


    // Serialized

    [SerializeField] private KCE_Pattern _pattern = null;
    [SerializeField] private KCE_Chu _chu = null;

    [SerializeField] private BaseDialoguePlayer _dialoguePlayer = null;
    [SerializeField] private KCE_DialogueEventContainer _dialogueEventContainer = null;
    [SerializeField] private BaseDialogue _introDialogue = null;
    /// <summary>
    /// Indexed by (int)Constellation, so this array needs entries for Snake 0, Whale 1 and Crow 2.
    /// </summary>
    [SerializeField] private BaseDialogue[] _successDialogues = null;
    /// <summary>
    /// Indexed directly by the wire number that KCE_WireCut reports.
    /// </summary>
    [SerializeField] private BaseDialogue[] _failDialogues = null;

    [SerializeField] private AudioSource _envRainSource = null;
    [SerializeField] private AudioSource _ostSource = null;

    // Events
    public event Action<KCE_SceneLineEvent> sceneLineEvent = null;

    // - PROPERTIES - - - - - - - - - - - -

    // Public

    public KCE_Pattern pattern => _pattern;
    public KCE_Chu chu => _chu;

    protected override SceneName nextScene => SceneName.KCL;
    protected override TravelBook.ContentName travelBookContentName => TravelBook.ContentName.KC_Photo_Event;
    protected override ArtName receivedArt => ArtName.Skull;


    // - UNITY METHODS - - - - - - - - - - - - -

    protected override void AwakeInternal()
    {
        base.AwakeInternal();

        // The dialogue player is initialized before _chu.Init, which binds a dialogue event
        // through it.
        _dialoguePlayer.Init();
        _zoneManager.Init();

        Subscribe();
        PlayEnvSounds(); // It's better to call it before chu appearence

        UpdateChallengeState(REV_ChallengeState.Play);

        // The chu is initialized last, after subscriptions and state setup, and it subscribes to
        // sceneLineEvent in turn.
        _chu.Init(this);
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        BindDialogueEvent(KCE_DialogueEventName.SkipFailEventPhrase, FadeEndEclipse);
    }

    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();
        Unsubscribe();
    }


    // - METHODS - - - - - - - - - - - - - - - - -

    // Subscribe/Unsubscribe
    private void Subscribe()
    {
        KCE_Pattern.onComplete += OnPatternComplete;
        KCE_WireCut.onWireCut += OnWireCut;
    }

    private void Unsubscribe()
    {
        KCE_Pattern.onComplete -= OnPatternComplete;
        KCE_WireCut.onWireCut -= OnWireCut;
    }

    // Events
    // - Wires - -
    // Listeners
    private void OnWireCut(int wireNumber)
    {
        _dialoguePlayer.Play(_failDialogues[wireNumber]);
    }

    // - Pattern - -
    // Listeners
    private void OnPatternComplete(KCE_Constellations.Constellation constellation)
    {
        // Every pattern gets a success dialogue; only the Crow also triggers the art presentation.
        _dialoguePlayer.Play(_successDialogues[(int)constellation]);

        if (constellation == KCE_Constellations.Constellation.Crow)
        {
            RunArtPresentation(kArtPresentationDelay);
        }
    }

    // - Dialogues - - - - -

    // Dialogues
    public void BindDialogueEvent(KCE_DialogueEventName eventName, UnityAction action)
    {
        _dialogueEventContainer.Bind(_dialoguePlayer, eventName, action);
    }

    // - Scene Line - - - -

    // Raise By Challenge
    public void RaiseSceneLineEvent(KCE_SceneLineEvent sceneEvent)
    {
        // External listeners run before the manager's own reaction to the same event.
        sceneLineEvent.InvokeSafe(sceneEvent);
        OnSceneLineEvent(sceneEvent);
    }

    // - Listeners - -
    private void OnSceneLineEvent(KCE_SceneLineEvent sceneEvent)
    {
        if (sceneEvent == KCE_SceneLineEvent.ChuArrived)
        {
            PlayIntroDialogue();
        }
    }

    // - Sounds - - - - -

    // Intro
    private void PlayIntroDialogue()
    {
        _dialoguePlayer.Play(_introDialogue);
    }

    // Env
    private void PlayEnvSounds()
    {
        _envRainSource.Play();
        _ostSource.Play();
    }

    // ChallengeLeave
    protected override void OnChallengeLeave()
    {
        base.OnChallengeLeave();

        LoadNextScene();
    }

    // LoadNextScene
    public override void LoadNextScene()
    {
        // Completion is written to the save slot before the base class loads the next scene.
        SetChallengeCompletion();
        base.LoadNextScene();
    }

    private void SetChallengeCompletion()
    {
        SaveManager.I.activeSlot.persistentBiomeData.kc.challenge.isComplete = true;
    }
}
