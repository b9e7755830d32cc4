/*
 * Drives the music timeline on Unity's DSP clock and ties gameplay to it. Each scheduling step
 * reads the startTime and lenght that the previous step left on a source, so the calls form a
 * chain: intro, intro loop, then tutorial and game loops joined by split clips, then outro, the
 * outro-to-impro split and a final game loop. Each melody pass also schedules note hints and a
 * success or failure window. Dance or idle changes and jar cap closing are delayed so that they
 * land on the same DSP times.
 */
using DALRITRO;
using System.Collections.Generic;
using BitStrap;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class GFRE_AudioController : MonoBehaviour
{
    [Header("References")] [SerializeField]
    private GFRE_Xylo _xylo;

    [SerializeField] private GFRE_HintsManager _hintsManager;
    [SerializeField] private GFRE_FailController _failController;
    [SerializeField] private GFRE_FireFlyGenerator _fireflyGenerator;
    [SerializeField] private GFRE_ChuManager _chuManager;

    [Header("Music Sources")] [SerializeField]
    private GFRE_MusicSource _intro;

    [SerializeField] private GFRE_DoubleMusicSource _introLoop;
    [SerializeField] private GFRE_MusicSource _introTutorialSplit;
    [SerializeField] private GFRE_DoubleMusicSource _tutorialLoop;
    [SerializeField] private GFRE_MusicSource _tutorialGameSplit;
    [SerializeField] private GFRE_DoubleMusicSource _gameLoop;
    [SerializeField] private GFRE_MusicSource _gameSplit;
    [SerializeField] private GFRE_MusicSource _outro;
    [SerializeField] private GFRE_MusicSource _outroImproSplit;

    private const double kSkipTimeFactor = 0.5;
    private const double kBeatDuration = 0.25;

    /// <summary>
    /// One shuffled color order is passed to both the hints and the xylophone, so both map notes to
    /// the same keys.
    /// </summary>
    private void Awake()
    {
        List<GFRE.NoteColor> shuffled = GetShuffledNotes();

        _hintsManager.Init(shuffled);
        _xylo.Init(shuffled);
    }

    public void Init()
    {
        // The intro is scheduled first because ScheduleIntroLoop reads the intro's scheduled start
        // time and its clip length.
        ScheduleIntro();
        ScheduleIntroLoop();
    }

    public void FadeAudioSources()
    {
        // All three fade over 1.5 seconds. These are the sources that ScheduleOutroPart leaves
        // sounding.
        _outro.source.FadeOutAndPause(1.5f, 0f, false);
        _outroImproSplit.source.FadeOutAndPause(1.5f, 0f, false);
        _gameLoop.source.FadeOutAndPause(1.5f, 0f, false);
    }

    private void ScheduleIntro()
    {
        // The 0.1 second lead lets the clip start exactly at the scheduled DSP time instead of at
        // a time already past.
        double startTime = AudioSettings.dspTime + 0.1f;
        _intro.PlayScheduled(startTime);
    }

    private void ScheduleIntroLoop()
    {
        double startTime = _intro.startTime + _intro.lenght;
        _introLoop.PlayScheduled(startTime);
        UpdateFireFlyDanceState(startTime, true);
    }

    /// <summary>
    /// Index 0 starts the tutorial loop halfway through the intro-to-tutorial split. For example, a
    /// split of 8 seconds starting at 100 gives 104. Index 1 waits for the end of the current
    /// tutorial pass.
    /// </summary>
    public void ScheduleTutorialLoop(int loopIndex)
    {
        double melodyPlayTime = double.MinValue;

        switch (loopIndex)
        {
            case 0:
                float halfLoopDuration = _introTutorialSplit.lenght * (float) kSkipTimeFactor;
                melodyPlayTime = _introTutorialSplit.startTime + halfLoopDuration;
                _tutorialLoop.PlayScheduled(melodyPlayTime);
                break;
            case 1:
                // The loop is already playing, so only the melody waits for the pass to end.
                melodyPlayTime = _tutorialLoop.GetLoopEndTime();
                break;
        }

        ScheduleMelody(loopIndex, melodyPlayTime, GFRE.LoopMelody.Tutorial);
    }

    public void RepeatTutorialLoop(int index)
    {
        double melodyPlayTime = _tutorialLoop.GetLoopEndTime();
        ScheduleMelody(index, melodyPlayTime, GFRE.LoopMelody.Tutorial);
    }

    /// <summary>
    /// The first game loop starts halfway into the tutorial-to-game split. Later loops start when
    /// the game split clip ends, which needs ScheduleLoopSplit(Game) to have set _gameSplit's start
    /// time, and the jar cap closes as that split begins.
    /// </summary>
    public void ScheduleGameLoop(int gameLoopIndex)
    {
        double melodyPlayTime = double.MinValue;

        if (gameLoopIndex == 0)
        {
            float halfLoopDuration = _tutorialGameSplit.lenght * (float) kSkipTimeFactor;
            melodyPlayTime = _tutorialGameSplit.startTime + halfLoopDuration;
            _gameLoop.PlayScheduled(melodyPlayTime);
        }
        else
        {
            float loopDuration = _gameSplit.lenght;
            melodyPlayTime = _gameSplit.startTime + loopDuration;
            _gameLoop.PlayScheduled(melodyPlayTime);

            ScheduleJarCapClose(_gameSplit.startTime);
        }

        ScheduleMelody(gameLoopIndex, melodyPlayTime, GFRE.LoopMelody.Game);
    }

    public void RepeatGameLoop(int index)
    {
        // The split must be scheduled first. Its start time is read below as the end of the
        // current game loop pass, and with its length added, as the restart time.
        ScheduleLoopSplit(GFRE.LoopMelody.Game);

        float loopDuration = _gameSplit.lenght;
        double melodyPlayTime = _gameSplit.startTime + loopDuration;

        _gameLoop.SetScheduledEndTime(_gameSplit.startTime);
        _gameLoop.PlayScheduled(melodyPlayTime);

        ScheduleMelody(index, melodyPlayTime, GFRE.LoopMelody.Game);
    }

    public void ScheduleOutroPart(bool isWin)
    {
        // Order matters: the split sets _gameSplit.startTime for ScheduleOutro, which sets the
        // outro start for ScheduleOutroSplit, which sets the split start for ScheduleImpro. For
        // example, a game split at 200 lasting 4 seconds, an outro of 10 and a split of 2 give the
        // outro at 204, the split at 214 and the impro at 216.
        ScheduleLoopSplit(GFRE.LoopMelody.Game);

        ScheduleOutro(isWin);
        ScheduleOutroSplit();
        ScheduleImpro();
    }

    private void ScheduleOutro(bool isWin)
    {
        float loopDuration = _gameSplit.lenght;
        double endPlayTime = _gameSplit.startTime + loopDuration;

        _gameLoop.SetScheduledEndTime(_gameSplit.startTime);
        _outro.PlayScheduled(endPlayTime);

        // The cap closes only on a win, at the moment the game split starts.
        if (isWin)
        {
            ScheduleJarCapClose(_gameSplit.startTime);
        }
    }

    private void ScheduleOutroSplit()
    {
        double startTime = _outro.startTime + _outro.lenght;
        _outroImproSplit.PlayScheduled(startTime);
        // The outro is cut exactly where the split begins, so the two clips do not overlap.
        _outro.SetScheduledEndTime(startTime);

        UpdateDancersState(startTime, false);
    }

    private void ScheduleImpro()
    {
        double startTime = _outroImproSplit.startTime + _outroImproSplit.lenght;

        _outroImproSplit.SetScheduledEndTime(startTime);
        // The game loop's double source plays the impro part, and the dancers resume at its start.
        _gameLoop.PlayScheduled(startTime);

        UpdateDancersState(startTime, true);
    }

    /// <summary>
    /// Picks a loop and the split clip that follows it. The split starts at the loop's next switch
    /// point, the loop stops there, and the dancers go idle at that time.
    /// </summary>
    public void ScheduleLoopSplit(GFRE.LoopMelody splitLoop)
    {
        GFRE_DoubleMusicSource primarySplitter = null;
        GFRE_MusicSource secondarySplitter = null;

        switch (splitLoop)
        {
            case GFRE.LoopMelody.Intro:
                primarySplitter = _introLoop;
                secondarySplitter = _introTutorialSplit;
                break;

            case GFRE.LoopMelody.Tutorial:
                primarySplitter = _tutorialLoop;
                secondarySplitter = _tutorialGameSplit;
                break;

            case GFRE.LoopMelody.Game:
                primarySplitter = _gameLoop;
                secondarySplitter = _gameSplit;
                break;
        }

        // The switch time is the next half-loop or full-loop boundary of the playing pass.
        double startTime = primarySplitter.GetLoopSwitchTime();

        secondarySplitter.PlayScheduled(startTime);
        primarySplitter.SetScheduledEndTime(startTime);

        UpdateDancersState(startTime, false);
    }

    /// <summary>
    /// Picks the melody asset and the result callbacks for the loop type; only Tutorial and Game
    /// set them. The loop length passed on is the game loop's clip length for both types.
    /// </summary>
    private void ScheduleMelody(int melodyIndex, double playTime, GFRE.LoopMelody type)
    {
        GFRE_DoubleMusicSource melodiesAsset = null;
        System.Action onSuccess = null;
        System.Action<GFRE.NoteColor> onFail = null;

        switch (type)
        {
            case GFRE.LoopMelody.Tutorial:
                melodiesAsset = _tutorialLoop;
                onSuccess = GFRE_Manager.I.OnSuccessTutorialLoop;
                onFail = GFRE_Manager.I.OnFailureTutorialLoop;
                break;
            case GFRE.LoopMelody.Game:
                melodiesAsset = _gameLoop;
                onSuccess = GFRE_Manager.I.OnSuccessGameLoop;
                onFail = GFRE_Manager.I.OnFailureGameLoop;
                break;
        }

        int[] melody = melodiesAsset.GetMelody(melodyIndex);
        ScheduleMelody(melody, playTime, _gameLoop.lenght, onSuccess, onFail);
        UpdateDancersState(playTime, true);
    }

    public bool CheckNote(GFRE.NoteColor noteColor)
    {
        return _failController.CheckNote(noteColor);
    }

    public void StopHints()
    {
        _hintsManager.Stop();
    }

    private void ScheduleJarCapClose(double startTime)
    {
        // The DSP time becomes a delay in seconds, measured from the moment of this call, for a
        // timer on the frame clock.
        float delay = (float) (startTime - AudioSettings.dspTime);
        _fireflyGenerator.ShowNextCap(delay);
    }

    private void UpdateDancersState(double startTime, bool dance)
    {
        UpdateChuDance(startTime, dance);
        UpdateFireFlyDanceState(startTime, dance);
    }

    private void UpdateChuDance(double startTime, bool dance)
    {
        float delay = (float) (startTime - AudioSettings.dspTime);
        GFRE_ChuState state = dance ? GFRE_ChuState.Dance : GFRE_ChuState.Idle;

        // Each scheduled change keeps the state value captured when it was queued.
        CoroutineUtility.Invoke(this, () => { _chuManager.SetState(state); }, delay, false);
    }

    private void UpdateFireFlyDanceState(double startTime, bool dance)
    {
        float delay = (float) (startTime - AudioSettings.dspTime);

        CoroutineUtility.Invoke(this, () => { _fireflyGenerator.ToggleDance(dance); }, delay, false);
    }

    /// Schedule the melody with acceptance time.
    private void ScheduleMelody(int[] melody, double startTime, double loopDuration, System.Action onSuccess,
        System.Action<GFRE.NoteColor> onFail)
    {
        // This is the time the hints need on screen before a note is due. If less time than this
        // is left before startTime, the melody moves one loop later.
        double requiredTime = _hintsManager.GetRequiredTime();

        // Skip this loop if current time is lesser than required time.
        double effectiveStartTime = startTime - AudioSettings.dspTime < requiredTime
            ? startTime + loopDuration
            : startTime;

        // Move to the earliest point in time to start displaying notes.
        double melodyStartTime = effectiveStartTime - requiredTime;

        // Each note takes one 0.25 second beat, so 8 notes last 2 seconds.
        double melodyDuration = melody.Length * kBeatDuration;

        // Play the melody hints.
        _hintsManager.ScheduleMelody(melody, melodyStartTime, kBeatDuration, true);

        // Schedule the melody opportunity.
        double melodyCompleteTime = effectiveStartTime + melodyDuration + requiredTime * kSkipTimeFactor;
        // The answer window opens when the hints start and closes half the required time after the
        // last beat. With now at 50, start 51, required 2, loop 8 and 8 notes: the start is too
        // close, so the effective start is 59, the hints and the window open at 57, and the window
        // closes at 59 + 2 + 1 = 62.
        _failController.Schedule(melodyStartTime, melodyCompleteTime, onSuccess, onFail);
    }

    private List<GFRE.NoteColor> GetShuffledNotes()
    {
        // A new list is built on each call, and Shuffle reorders it in place.
        var shuffled = new List<GFRE.NoteColor>
        {
            GFRE.NoteColor.Red,
            GFRE.NoteColor.Yellow,
            GFRE.NoteColor.Blue,
            GFRE.NoteColor.Green
        };

        shuffled.Shuffle();

        return shuffled;
    }
}
