/*
 * Runs the scene. Awake binds dialogue cues to handlers, gives the song its bell callback and
 * checks the save for letters from the mummy. Start locks zones, sets up artefacts and inventory,
 * and begins the character's entrance, which leads into the arrival dialogue. Cues then drive the
 * sequence: spoloh appears and transforms, the character walks to the music scene, both sit, the
 * show dialogue plays, and the end of the wolf's speech prepares the song. Song events unlock
 * zones, close the inventory, zoom out and fade at the end, and an inventory slot opens only for
 * the musician whose holder was pressed.
 */
using System;
using System.Collections.Generic;
using DALRITRO.Landings;
using TravelBook;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using DALRITRO.Utilities;

public class SWE_Manager : REV_Manager<SWE_Manager>
{
    /// <summary>
    /// Both lists are indexed by the musician's enum integer value, so their order must match
    /// SWE_Musician.
    /// </summary>
    [SerializeField]
    private List<BaseDialogue> _confirmDialogues = new List<BaseDialogue>();
    [SerializeField]
    private List<BaseDialogue> _requestDialogues = new List<BaseDialogue>();
    
    [Header("Dialogues")]
    [SerializeField]
    private BaseDialogue _arrivalDialogue;
    
    [SerializeField]
    private BaseDialogue _musicShowIntroDialogue;
        
    [SerializeField]
    private BaseDialogue _musicShowIntroDialogueNoMummy;

    [SerializeField]
    private BaseDialoguePlayer _dialoguePlayer;

    [SerializeField]
    private SWE_Chu _chuManager;
    [SerializeField]
    private SWE_Mummy _mummy;
    [SerializeField]
    private SWE_Wolf _wolf;
    [SerializeField]
    private SWE_Spoloh _spolohManager;
    [SerializeField]
    private SWE_CameraController _cameraContoller;
    [SerializeField]
    private SWE_Bossanova _bossanovaSong;
    [SerializeField]
    private SWE_ArtefactManager _artefactManager;
    [SerializeField]
    private SWE_FireFlyManager _fireFliesManager;
    
    [SerializeField]
    private UIEclipse _screenEclipse;
    
    [SerializeField]
    private SWE_DialogueEventContainer _eventConrainer;

    [SerializeField]
    private REV_ZoomModifier _zoomModifier;

    [SerializeField]
    private SWE_Bell _bell;
    
    [SerializeField]
    private SimpleAchievement _perfectShowAch;

    /// <summary>
    /// Musician of the last pressed artefact holder; OnInventorySlotPress checks slots against it.
    /// </summary>
    private SWE_Musician _currentMusicianSlot;

    /// <summary>
    /// Chooses the show dialogue and the travel book photo subject.
    /// </summary>
    public bool isMummyPresent { get; private set; }

    /// <summary>
    /// Maps each music artefact to its musician, built with seven slots of capacity and the ArtName
    /// comparer.
    /// </summary>
    public readonly Dictionary<ArtName, SWE_Musician> musicianArtefacts =
        new Dictionary<ArtName, SWE_Musician>(7, Comparers.ArtNameComparer)
        {
            { ArtName.Bell, SWE_Musician.Wolf },
            { ArtName.Jar, SWE_Musician.Deerman },
            { ArtName.Meteorite, SWE_Musician.WitchDoctor },
            { ArtName.Firework, SWE_Musician.Raimond },
            { ArtName.Skull, SWE_Musician.Polar }
        };

    public WunderCamera wunderCamera => _wunderCamera;
    public SWE_ArtefactManager artefacts => _artefactManager;
    public SWE_FireFlyManager fireFlies => _fireFliesManager;
    
    protected override SceneName nextScene => SceneName.ALDAREX;
    protected override bool isLeaveChallengePossible => false;
    protected override ContentName travelBookContentName => ContentName.SW_Photo_Event;

    protected override ArtName receivedArt => ArtName.NONE;

    /// <summary>
    /// The song is initialised here, well before PrepareBossanova runs from the wolf's speech cue.
    /// </summary>
    protected override void AwakeInternal()
    {
        base.AwakeInternal();
        
        Subscribe();
        
        _dialoguePlayer.Init();
        BindConversationEvents();
        
        _bossanovaSong.Init(OnBellRing);

        _zoomModifier.Init(_chuManager.chuTransform);

        DetermineMummyPresence();
    }

    /// <summary>
    /// Zones stay locked until OnBossanovaStart unlocks them when the song's intro event fires.
    /// </summary>
    protected override void StartInternal()
    {
        base.StartInternal();

        _zoneManager.Init();
        _zoneManager.LockZones();
        
        _artefactManager.Init();
        
        SWE_Inventory.I.Init(_zoneManager);

        _chuManager.Appear(PlayArrivalDialogue);
    }

    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();

        Unsubscribe();
    }

    private void Subscribe()
    {
        SWE_ArtefactManager.artefactConfirmed += OnArtifactConfirmed;

        SWE_Bossanova.onBossanovaOutroFinished += OnBossanovaOutroFinished;
        SWE_Bossanova.onBossanovaOutroStarted += OnBossanovaOutroStarted;
        SWE_Bossanova.onBossanovaIntroStarted += OnBossanovaStart;
    }

    private void Unsubscribe()
    {
        SWE_ArtefactManager.artefactConfirmed -= OnArtifactConfirmed;

        SWE_Bossanova.onBossanovaOutroFinished -= OnBossanovaOutroFinished;
        SWE_Bossanova.onBossanovaOutroStarted -= OnBossanovaOutroStarted;
        SWE_Bossanova.onBossanovaIntroStarted -= OnBossanovaStart;
    }

    /// <summary>
    /// Besides the phrase, PlayConfirmMusicianPhrase removes the musician from future song
    /// requests.
    /// </summary>
    private void OnArtifactConfirmed(ArtName artName)
    {
        SWE_Artefact artifact = _artefactManager.GetArtefact(artName);
        PlayConfirmMusicianPhrase(artifact.musician);
    }

    /// <summary>
    /// isPerfectShow is the song's win flag; the achievement fires only when it is true.
    /// </summary>
    private void OnBossanovaOutroFinished(bool isPerfectShow)
    {
        FadeEndEclipse();

        if (isPerfectShow)
        {
            _perfectShowAch.Trigger();
        }
    }
    
    /// <summary>
    /// Marks the challenge complete before the base class loads the next scene.
    /// </summary>
    public override void LoadNextScene()
    {
        SetChallengeCompletion();

        base.LoadNextScene();
    }

    private void OnBossanovaOutroStarted(bool isPerfectShow)
    {
        SWE_Inventory.I.Close();
        
        CameraFinalZoomOut();
    }

    private void CameraFinalZoomOut()
    {
        _cameraContoller.FinalZoomOut(_bossanovaSong.outroLenght);
    }

    /// <summary>
    /// Dropped if any dialogue is playing, so random requests never cut into other speech.
    /// </summary>
    public void PlayRequestMusicianPhrase(int musicianId)
    {
        if (_dialoguePlayer.isPlaying)
        {
            return;
        }
        
        _dialoguePlayer.Play(_requestDialogues[musicianId]);
    }

    /// <summary>
    /// Plays even over current dialogue, then tells the song the musician is satisfied.
    /// </summary>
    public void PlayConfirmMusicianPhrase(SWE_Musician musician)
    {
        _dialoguePlayer.Play(_confirmDialogues[(int) musician]);

        _bossanovaSong.MusicianSatisfy(musician);
    }

    /// <summary>
    /// Nothing is bound when no container is assigned, and the dialogue cues then trigger no scene
    /// steps.
    /// </summary>
    protected void BindConversationEvents()
    {
        if (null == _eventConrainer)
        {
            return;
        }

        _eventConrainer.Bind(_dialoguePlayer, SWE_DialogueEventName.ChuArrived, OnChuArrive);
        _eventConrainer.Bind(_dialoguePlayer, SWE_DialogueEventName.SpolohArrived, OnSpolohArrive);
        _eventConrainer.Bind(_dialoguePlayer, SWE_DialogueEventName.SpolohTransformed, OnSpolohTransform);
        _eventConrainer.Bind(_dialoguePlayer, SWE_DialogueEventName.ChuNoticedMummy, OnChuNoticeMummy);
        _eventConrainer.Bind(_dialoguePlayer, SWE_DialogueEventName.ChuTalkedToMummy, OnChuTalkedToMummy);
        _eventConrainer.Bind(_dialoguePlayer, SWE_DialogueEventName.SpolohHush, OnSpolohTush);
        _eventConrainer.Bind(_dialoguePlayer, SWE_DialogueEventName.MusicShowStarted, OnMusicShowStart);
        _eventConrainer.Bind(_dialoguePlayer, SWE_DialogueEventName.WolfWelcomeSpeechFinished, OnWolfWelcomeSpeechFinish);
    }

    private void DetermineMummyPresence()
    {
        LND_LetterFriendStorage friendStorage = SaveManager.I.activeSlot.letterFriendStorage;
        isMummyPresent = HasLetterConversationWithMummy(friendStorage);
    }
    
    /// <summary>
    /// True only when a mummy entry exists with at least one unlocked letter; a missing entry or a
    /// count of zero means absent.
    /// </summary>
    private bool HasLetterConversationWithMummy(LND_LetterFriendStorage friendStorage)
    {
        if (!friendStorage.friends.TryGetValue(LetterFriendName.Mummy, out LND_LetterFriend mummyStorage))
        {
            return false;
        }

        return mummyStorage.unlockedLetterCount > 0;
    }

    private void PlayMusicShowDialogue()
    {
        BaseDialogue showDialogue = isMummyPresent ? _musicShowIntroDialogue : _musicShowIntroDialogueNoMummy;
        _dialoguePlayer.Play(showDialogue);
    }
    
    private void PlayArrivalDialogue()
    {
        _dialoguePlayer.Play(_arrivalDialogue);
    }

    private void OnChuArrive()
    {
        _spolohManager.Appear();
    }
    
    private void OnSpolohArrive()
    {
        _spolohManager.PrepareTransformation();
    }

    private void OnSpolohTransform()
    {
        // Waits 1.5 s after the transformation before handing walking to the player.
        CoroutineUtility.Invoke(this, MoveToMusicScene, 1.5f, false);
    }

    private void OnChuNoticeMummy()
    {
        _chuManager.TurnToMummy();
    }

    private void OnChuTalkedToMummy()
    {
        _mummy.LookAtChu();
    }

    private void OnSpolohTush()
    {
        _wolf.TuningTurn();
    }

    private void OnMusicShowStart()
    {
        _chuManager.LookAtMusicScene();
        _mummy.LookAtMusicScene();
    }

    /// <summary>
    /// When the player lacks music artefacts, the song plays its outro right after the first loop.
    /// </summary>
    private void OnWolfWelcomeSpeechFinish()
    {
        _bossanovaSong.PrepareBossanova(_artefactManager.playerHasMusicArts);
        _wolf.MickTurn();
    }

    /// <summary>
    /// Arrival at the checkpoint triggers OnMovedToMusicScene, which updates the camera and then
    /// seats both characters.
    /// </summary>
    private void MoveToMusicScene()
    {
        _chuManager.SetControllableByPlayer(OnMovedToMusicScene);
        _spolohManager.MoveToChair();
    }

    private void OnMovedToMusicScene()
    {
        _cameraContoller.UpdateToMusicShowView(SitSpolohAndChuOnChairs);
    }

    private void SitSpolohAndChuOnChairs()
    {
        _spolohManager.SitOnChair();
        _chuManager.MoveToChair(PlayMusicShowDialogue);
    }

    private void OnBossanovaStart()
    {
        _zoneManager.UnlockZones();
    }
    
    private void OnBellRing()
    {
        _bell.Ring();
    }

    /// <summary>
    /// Remembers which musician's holder was pressed and opens the inventory to pick an artefact
    /// for it.
    /// </summary>
    public void OnArtefactHolderPress(SWE_Musician musician)
    {
        _currentMusicianSlot = musician;
        SWE_Inventory.I.Open();
    }

    /// <summary>
    /// Example: after pressing the Wolf holder, a slot whose artefact's musician is Deerman shakes
    /// and stays closed. A slot whose artefact cannot be found also shakes.
    /// </summary>
    public void OnInventorySlotPress(SWE_InventoryArtSlot slot)
    {
        var artefact = _artefactManager.GetArtefact(slot.artName);
        
        if (artefact == null || artefact.musician != _currentMusicianSlot)
        {
            slot.Shake();
            return;
        }

        slot.OpenArt();
    }

    /// <summary>
    /// The photo subject depends on mummy presence.
    /// </summary>
    protected override void UnlockTravelBookPhoto()
    {
        var npc = isMummyPresent ? NPCName.EventSpoloch1 : NPCName.EventSpoloch0;
        
        TravelBookInternal.TravelBookPhotoData photoData = TravelBookHelper.CapturePhoto(travelBookContentName, npc);
        TravelBookManager.I.UnlockPhoto(photoData, false);
    }

    /// <summary>
    /// Also locks the transformed art items in the inventory once the challenge counts as complete.
    /// </summary>
    private void SetChallengeCompletion()
    {
        SaveManager.I.activeSlot.persistentBiomeData.sw.challenge.isComplete = true;
        SWE_Inventory.I.LockAllTransformedArtItems();
    }
}
