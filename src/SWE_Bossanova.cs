/*
 * Plays the song on the audio DSP clock. The loop source starts at the intro's end time. Bell
 * sources play at fixed offsets into each loop pass and are re-armed about a second before each
 * pass ends. An outro clip, picked by the win flag, starts at a loop boundary: right after the
 * first pass when there are no music artefacts, otherwise at the next boundary once all artefacts
 * are confirmed. Time spent with the master menu open during the loop is added up so the boundary
 * maths stays aligned, and a repeating coroutine sometimes asks SWE_Manager to play a request
 * phrase from a musician not yet satisfied.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using DALRITRO.Landings;
using DALRITRO.Utilities;
using TravelBook;
using UnityEngine;

public partial class SWE_Bossanova : MonoBehaviour
{
    /// <summary>
    /// Seconds after the outro starts at which onBossanovaOutroFinished is raised.
    /// </summary>
    private const float kLastMusicBeatTime = 28f;
    
    public static event Action<bool> onBossanovaOutroStarted;
    public static event Action<bool> onBossanovaOutroFinished;
    public static event Action onBossanovaIntroStarted;
    
    [SerializeField]
    private float _requestProbability = 0.3f;
    
    [SerializeField]
    [Tooltip("5 means one time in 5 seconds")]
    private float _requestInterval = 10f;

    /// <summary>
    /// Musicians not yet picked in the current request round; refilled from _musiciansValues when
    /// empty, so each remaining musician is picked once per round.
    /// </summary>
    private HashSet<SWE_Musician> _musicians = new HashSet<SWE_Musician>();
    /// <summary>
    /// Musicians still unsatisfied; MusicianSatisfy removes from both collections, so a satisfied
    /// musician is never requested again.
    /// </summary>
    private readonly List<SWE_Musician> _musiciansValues = new List<SWE_Musician>
    {
        SWE_Musician.Wolf, 
        SWE_Musician.Deerman, 
        SWE_Musician.Polar, 
        SWE_Musician.WitchDoctor, 
        SWE_Musician.Raimond
    };
    
    private Coroutine _requestCoroutine;

    /// <summary>
    /// Offsets in seconds from a loop pass start; entry i pairs with _bellsSourceWrappers[i], so
    /// there must be no more wrappers than offsets.
    /// </summary>
    private float[] _bellSoundsTimes = new[]
        { 0f, 6.857f, 10.330f, 20.900f, 28.070f, 38.658f };

    private float _outroLenght;
    
    /// <summary>
    /// Cleared once an outro is scheduled, which ends the re-arm chain in ScheduleBellsSounds.
    /// </summary>
    private bool _scheduleBells = true;
    private bool _artefactInteraction;
    private bool _inventoryOpened;
    /// <summary>
    /// Set when the Bell artefact appears and cleared at outro start; while false, each ring keeps
    /// the bell sources muted and skips the callback.
    /// </summary>
    private bool _playBellSounds;
    /// <summary>
    /// Makes the bell artefact confirmation happen only on the first audible ring.
    /// </summary>
    private bool _wolfConfirmed;
    
    [SerializeField]
    private SWE_RescheduableAudioSourceWrapper _introSourceWrapper;
    [SerializeField]
    private SWE_RescheduableAudioSourceWrapper _loopSourceWrapper;
    [SerializeField]
    private SWE_RescheduableAudioSourceWrapper _outroSourceWrapper;
    [SerializeField]
    private SWE_RescheduableAudioSourceWrapper[] _bellsSourceWrappers;

    [SerializeField]
    private AudioClip[] _outroClips;

    private Action _onBellRing;

    /// <summary>
    /// DSP times of the bells for the pass being scheduled.
    /// </summary>
    private double[] _loopBellTimes;
    private double[] _bellsSceduledTimes;
    
    private double _introLenght;
    private double _loopLenght;

    private double _introStartTime;
    private double _loopStartTime;
    private double _outroStartTime;

    private double _introEndTime;
    private double _loopEndTime;

    /// <summary>
    /// Pause bookkeeping for the loop; _loopPausesLenght is the running total that GetLoopEndTime
    /// subtracts from elapsed time.
    /// </summary>
    private double _loopPauseTime;
    private double _loopUnPauseTime;
    private double _loopPausesLenght;

    private bool _introScheduling;
    private bool _loopPaused;

    public float outroLenght => _outroLenght;

    /// <summary>
    /// Must run before PrepareBossanova: it reads the clip lengths and sizes the bell arrays to the
    /// offset count. Bells start muted so nothing is heard before a ring finds _playBellSounds
    /// true.
    /// </summary>
    public void Init(Action onBellRing)
    {
        Subscribe();
        
        _introLenght = _introSourceWrapper.source.clip.length;
        _loopLenght = _loopSourceWrapper.source.clip.length;
        _outroLenght = _outroSourceWrapper.source.clip.length;
        
        MuteBellsSounds(true);

        _loopBellTimes = new double[_bellSoundsTimes.Length];
        _bellsSceduledTimes = new double[_bellSoundsTimes.Length];
        
        _onBellRing = onBellRing;
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        Art.onOpen += OnArtOpen;
        
        SWE_ArtefactManager.artefactConfirmed += OnArtefactConfirmed;
        SWE_ArtefactManager.allArtefactsConfirmed += OnAllArtefactsConfirmed;
        SWE_ArtefactManager.artefactAppeared += OnArtefactAppeared;

        SWE_Inventory.onStateChanged += OnInventoryOpened;

        MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
    }

    private void Unsubscribe()
    {
        Art.onOpen -= OnArtOpen;
        
        SWE_ArtefactManager.artefactConfirmed -= OnArtefactConfirmed;
        SWE_ArtefactManager.allArtefactsConfirmed -= OnAllArtefactsConfirmed;
        SWE_ArtefactManager.artefactAppeared -= OnArtefactAppeared;

        SWE_Inventory.onStateChanged -= OnInventoryOpened;

        if (!MasterMenu.isDestroyed)
        {
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
        }
    }

    /// <summary>
    /// The intro must be scheduled before the loop, since the loop takes its start from
    /// _introEndTime. The outro follows the first pass only when the player has no music artefacts.
    /// </summary>
    public void PrepareBossanova(bool hasMusicArts)
    {
        InitSongRequests();

        ScheduleIntro();
        SheduleLoopPlay(!hasMusicArts);
    }

    private void OnMasterMenuStateChanged(MasterMenuState state)
    {
        switch (state)
        {
            case MasterMenuState.Open: 
                OnLoopPause();
                break;
            
            case MasterMenuState.Closed:
                OnLoopUnpause();
                break;
        }
    }

    /// <summary>
    /// Only a menu opened while the loop plays or is paused counts; opening it during the intro
    /// records nothing.
    /// </summary>
    private void OnLoopPause()
    {
        if (!IsPausedOnLoop())
        {
            return;
        }
        
        SetLoopPauseTime();
        
        _loopPaused = true;
    }

    /// <summary>
    /// Does nothing unless a pause was recorded, so a Closed state without a counted Open adds no
    /// time.
    /// </summary>
    private void OnLoopUnpause()
    {
        if (!_loopPaused)
        {
            return;
        }
        
        SetLoopUnPauseTime();
        SetTotalLoopPauseLenght();

        _loopPaused = false;
    }

    private void SetLoopPauseTime()
    {
        _loopPauseTime = AudioSettings.dspTime;
    }

    private void SetLoopUnPauseTime()
    {
        _loopUnPauseTime = AudioSettings.dspTime;
    }

    /// <summary>
    /// Example: paused at 100.0 and unpaused at 104.5 adds 4.5 s to the total.
    /// </summary>
    private void SetTotalLoopPauseLenght()
    {
        var currentPauseLenght = _loopUnPauseTime - _loopPauseTime;
        _loopPausesLenght += currentPauseLenght;
    }

    /// <summary>
    /// An intro that is playing or paused takes precedence, so this returns false then even if the
    /// loop source reports playing.
    /// </summary>
    private bool IsPausedOnLoop()
    {
        if (_introSourceWrapper.source.isPlaying || _introSourceWrapper.isPaused)
        {
            return false;
        }

        if (_loopSourceWrapper.source.isPlaying || _loopSourceWrapper.isPaused)
        {
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// The loop starts exactly at the intro's end. When the outro follows the first pass, looping
    /// is turned off and bells stop re-arming. The first pass's bells are still scheduled, because
    /// ScheduleBellsSounds runs before _scheduleBells is cleared.
    /// </summary>
    private void SheduleLoopPlay(bool outroAfterFirstLoop)
    {
        _loopStartTime = _introEndTime;
        _loopEndTime = _loopStartTime + _loopLenght;
        
        _loopSourceWrapper.PlayScheduled(_loopStartTime);
        
        ScheduleBellsSounds(_loopStartTime);

        if (outroAfterFirstLoop)
        {
            ScheduleOutroPlay(_loopEndTime, false);
            _scheduleBells = false;
            _loopSourceWrapper.source.loop = false;
        }
    }

    /// <summary>
    /// The clip is set before PlayScheduled. fireEventCorrection is the delay from now until the
    /// outro starts, so the start event fires when the outro becomes audible.
    /// </summary>
    private void ScheduleOutroPlay(double outroStartTime, bool isWin)
    {
        _outroStartTime = outroStartTime;

        AddOutroAudioClip(isWin);
        _outroSourceWrapper.PlayScheduled(_outroStartTime);

        float fireEventCorrection = (float) (_outroStartTime - AudioSettings.dspTime);
        
        _outroSourceWrapper.InvokeRealTimeEvent(() =>
        {
            OnBossanovaOutroStart(isWin);

        }, fireEventCorrection);
    }

    /// <summary>
    /// Raises the start event, then arms the finished event kLastMusicBeatTime (28 s) later.
    /// </summary>
    private void OnBossanovaOutroStart(bool isWin)
    {
        RaiseBossanovaOutroStartEvent(isWin);
        
        _outroSourceWrapper.InvokeRealTimeEvent(() =>
        {
            onBossanovaOutroFinished.InvokeSafe(isWin);

        }, kLastMusicBeatTime);
    }

    /// <summary>
    /// Returns the DSP time of the next loop boundary after removing menu pauses. Example: loop
    /// start 50, pauses 4, length 20, now 100 gives elapsed 46, floor(46/20)+1 = 3, so 50+4+60 =
    /// 114. Max clamps times before the loop start to the first boundary.
    /// </summary>
    private double GetLoopEndTime()
    {
        double timeSinceStart = AudioSettings.dspTime - _loopStartTime - _loopPausesLenght;
        double nextLoopTime = (Mathf.FloorToInt((float) (Math.Max(0d, timeSinceStart) / _loopLenght)) + 1) * _loopLenght;
        
        return _loopStartTime + _loopPausesLenght + nextLoopTime;
    }

    /// <summary>
    /// Each bell time is the pass start plus its offset. Every source is scheduled and gets a ring
    /// callback delayed until that moment, and then the next pass is armed.
    /// </summary>
    private void ScheduleBellsSounds(double loopStartTime)
    {
        if (!_scheduleBells)
        {
            return;
        }
        
        for (int i = 0; i < _loopBellTimes.Length; i++)
        {
            _loopBellTimes[i] = loopStartTime + _bellSoundsTimes[i];
        }

        for (int i = 0; i < _bellsSourceWrappers.Length; i++)
        {
            double sourceBellTime = _loopBellTimes[i];
            
            _bellsSourceWrappers[i].PlayScheduled(sourceBellTime);
            _bellsSceduledTimes[i] = sourceBellTime;
            
            _bellsSourceWrappers[i].InvokeRealTimeEvent(RaiseBellRingEvent, (float) (sourceBellTime - AudioSettings.dspTime));
        }
        
        SheduleNextBellSounds(loopStartTime);
    }

    /// <summary>
    /// Fires one second before this pass's nominal end and schedules the next pass from
    /// GetLoopEndTime, which includes pauses. Example: pass start 50, length 20, now 50 means the
    /// callback runs in 19 s.
    /// </summary>
    private void SheduleNextBellSounds(double loopStartTime)
    {
        double nextScheduleCorrection = loopStartTime + _loopLenght - AudioSettings.dspTime;

        _loopSourceWrapper.InvokeRealTimeEvent(() =>
        {
            ScheduleBellsSounds(GetLoopEndTime());
        }, (float) (nextScheduleCorrection - 1.0));
    }
    
    private void MuteBellsSounds(bool mute)
    {
        for (int i = 0; i < _bellsSourceWrappers.Length; i++)
        {
            _bellsSourceWrappers[i].source.mute = mute;
        }
    }

    /// <summary>
    /// Mute state is re-evaluated on every ring, so bells go silent or audible from the current
    /// ring onward as _playBellSounds changes.
    /// </summary>
    private void RaiseBellRingEvent()
    {
        MuteBellsSounds(!_playBellSounds);

        if (!_playBellSounds)
        {
            return;
        }

        if (!_wolfConfirmed)
        {
            ConfirmedBellArtefact();
        }
        
        _onBellRing.InvokeSafe();
    }

    /// <summary>
    /// Removing from both collections drops the musician from the current round and from every
    /// later refill.
    /// </summary>
    public void MusicianSatisfy(SWE_Musician musician)
    {
        _musiciansValues.Remove(musician);
        _musicians.Remove(musician);
    }

    /// <summary>
    /// Repeats every _requestInterval seconds, with the first call after one interval.
    /// </summary>
    private void InitSongRequests()
    {
        _requestCoroutine = CoroutineUtility.InvokeRepeating(this, PlayMusiciansRequest,
            _requestInterval, _requestInterval);
    }

    /// <summary>
    /// The chance roll happens first. Requests are skipped while an artefact is open or the
    /// inventory is shown, and stop once every musician is satisfied.
    /// </summary>
    private void PlayMusiciansRequest()
    {
        if (!RandomUtility.GetLucky(_requestProbability) || _artefactInteraction || _inventoryOpened)
        {
            return;
        }

        if (_musiciansValues.Count == 0)
        {
            return;
        }

        var unrequestedMusician = GetUnrequestedMusician();
        var musicianId = (int) unrequestedMusician;
        
        SWE_Manager.I.PlayRequestMusicianPhrase(musicianId);
    }

    /// <summary>
    /// Example: with the pool empty and {Wolf, Polar} remaining, the pool is refilled with both,
    /// one is picked at random and removed, and the other is left for the next call.
    /// </summary>
    private SWE_Musician GetUnrequestedMusician()
    {
        if (_musicians.Count == 0)
        {
            _musicians.UnionWith(_musiciansValues);
        }

        var unrequestedMusician = _musicians.Random();

        _musicians.Remove(unrequestedMusician);

        return unrequestedMusician;
    }
    
    /// <summary>
    /// Cleared only by an artefact confirmation, so requests stay suppressed from opening an
    /// artefact until one is confirmed.
    /// </summary>
    private void OnArtOpen(Art art)
    {
        _artefactInteraction = true;
    }

    private void OnInventoryOpened(bool isOpened)
    {
        _inventoryOpened = isOpened;
    }

    private void OnArtefactConfirmed(ArtName type)
    {
        _artefactInteraction = false;
    }

    /// <summary>
    /// Only the Bell artefact enables bell sounds.
    /// </summary>
    private void OnArtefactAppeared(ArtName type)
    {
        switch (type)
        {
            case ArtName.Bell:
                _playBellSounds = true;
                break;
        }
    }

    /// <summary>
    /// Stops requests and schedules the outro at the next loop boundary. Looping is turned off so
    /// the loop ends there, and bell re-arming stops.
    /// </summary>
    private void OnAllArtefactsConfirmed(bool isWin)
    {
        StopRequestCoroutine();

        _loopEndTime = GetLoopEndTime();

        ScheduleOutroPlay(_loopEndTime, isWin);
        
        _loopSourceWrapper.source.loop = false;
        _scheduleBells = false;
    }

    private void ConfirmedBellArtefact()
    {
        _wolfConfirmed = true;
        
        SWE_Manager.I.artefacts.OnArtefactInstallConfirm(ArtName.Bell);
    }

    private void StopRequestCoroutine()
    {
        CoroutineUtility.StopCoroutineSafe(this, ref _requestCoroutine);
    }
    
    /// <summary>
    /// false maps to index 0 and true to index 1, so _outroClips needs at least two entries.
    /// </summary>
    private void AddOutroAudioClip(bool isWin)
    {
        int clipIndex = Convert.ToInt32(isWin);
        
        _outroSourceWrapper.source.clip = _outroClips[clipIndex];
    }

    /// <summary>
    /// Silences further bell rings and stops song requests before the show ends.
    /// </summary>
    private void RaiseBossanovaOutroStartEvent(bool isWin)
    {
        _playBellSounds = false;
        
        onBossanovaOutroStarted.InvokeSafe(isWin);
        
        StopRequestCoroutine();
    }
}
