/*
 * Drives a scripted tutorial race as one coroutine. Init caches the vehicle, inventory, slot
 * controllers and the vehicle's booster, and marks the save slot as being in the race tutorial;
 * Run then starts Scenario, which chains the sections in a fixed order. Each section feeds an
 * obstacle, waits for a pause trigger, tweens the time manager's scale and the master volume down,
 * unlocks the modificator slots until the player uses one, then locks them again and tweens time
 * back up. Looped sections repeat until the pass wait reports success, and required sections
 * repeat until one named modificator is used. Wolf dialogues run inside these pauses, a freeride
 * of random obstacles follows, and the save slot is finally marked Complete.
 */
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using Race;
using Reactions;
using DALRITRO.Utilities;
using Tutorial;
using UnityEngine;
using UnityEngine.Audio;

public class AdvancedTutorialScenarioController : BaseTutorialScenarioController
{
    [Header("Dialogues")]
    [SerializeField] private RaceDialoguePlayer _dialoguePlayer;
    /// <summary>
    /// Played during the first Totem pause by IntroPresentation.
    /// </summary>
    [SerializeField] private Dialogue _wolfPresentationDialogue;
    /// <summary>
    /// Played during the Jumper section by WastingPresentation, before the Jumper is set on the
    /// generator.
    /// </summary>
    [SerializeField] private Dialogue _wolfCruelLifeDialogue;
    [SerializeField] private Dialogue _wolfFreerideDialogue;
    /// <summary>
    /// Counted with WaitForSeconds, so it follows scaled time, unlike the realtime waits used
    /// inside the paused presentations.
    /// </summary>
    [SerializeField] private float _freerideDialogueDelay = 5f;
    
    [Header("Slow time")]
    [SerializeField, Tooltip("Used when Wolf appears/disappears without any obstacles")] private TimeData _wolfTimeData = TimeData.Default;
    [SerializeField, Tooltip("Used on obstacles")] private TimeData _obstacleTimeData = TimeData.Default;
    /// <summary>
    /// PausedRequiredSection uses this for every retry after the first; a zero slowDownDuration, or
    /// zero speedUpDelay plus speedUpDuration, makes the section start the tween without waiting
    /// for it.
    /// </summary>
    [SerializeField, Tooltip("Used on obstacles when player uses wrong modificators")] private TimeData _repeatedTimeData = TimeData.Default;
    
    [Header("Other")]
    [SerializeField] private float _finalObstacleExtraDelay = 2.5f;
    /// <summary>
    /// Must expose the "MasterVolume" parameter, which Pause fades to 0 and Resume fades back to 1.
    /// </summary>
    [SerializeField] private AudioMixer _audioMixer;

    [SerializeField] private TutorialObstacleGenerator _obstacleGenerator;
    [SerializeField] private TutorialModificatorGenerator _modificatorGenerator;
    [SerializeField] private TutorialDamageReactionAspect _damageReactionAspect;
    [SerializeField] private TutorialWolfController _wolfController;
    [SerializeField] private TutorialPointerSharedData _pointerSharedData;
    [SerializeField] private TutorialModificatorSharedData _modificatorSharedData;

    private const string kMasterVolumeParam = "MasterVolume";
    private const float kMaxVolume = 1f;
    private const float kMinVolume = 0f;
    private const float kSlotBlinkingDelay = 2.5f;

    /// <summary>
    /// Freeride picks one of these at random for each obstacle.
    /// </summary>
    private static readonly UsualObstacleType[] kRandomFinalObstacles = new UsualObstacleType[]
    {
        UsualObstacleType.Totem,
        UsualObstacleType.Snowdrift,
        UsualObstacleType.IcePit
    };

    private TimeManager _timeManager;
    private RaceInventory _inventory;
    private InventoryLives _inventoryLives;
    private TutorialVehicleController _vehicle;
    private MasterModificatorSlotsController _masterSlotsController;
    private InventoryModificatorSlotsController _slotsController;
    /// <summary>
    /// Taken from the vehicle in Init; every section waits frame by frame while it reports isUsed
    /// before feeding its obstacle.
    /// </summary>
    private BoosterModificator _booster;

    /// <summary>
    /// Pause and Resume share these two fields and kill the previous tween before starting a new
    /// one. A Pause that starts during a Resume cuts it off, so that Resume's OnComplete never
    /// runs.
    /// </summary>
    private Tween _timeTween;
    private Tween _audioMixerTween;
    
    /// <summary>
    /// Init must run before Run, because Scenario uses every field cached here. It throws if the
    /// vehicle is not a TutorialVehicleController, or if the vehicle has no BoosterModificator.
    /// </summary>
    public override void Init(BaseVehicleController vehicle)
    {
        _vehicle = vehicle as TutorialVehicleController;
        ThrowIf.Object.IsNull(_vehicle, "Vehicle must be of type '{0}'", typeof(TutorialVehicleController));

        _timeManager = UnityAutoSingleton<TimeManager, UnityAutoSingleton.ImmortalAspect>.I;
        _inventory = UnitySemiSingleton<RaceInventory>.I;
        _inventoryLives = _inventory.lives;
        _masterSlotsController = UnitySemiSingleton<BaseRaceManager>.I.masterSlotsController;
        _slotsController = _inventory.slotsController;
        
        CaptureBooster();
        
        UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.tutorialState = TutorialState.Race;
    }

    public override void Run()
    {
        StartCoroutine(Scenario());
    }

    /// <summary>
    /// The steps rely on each other's lock state: StartTutorial ends with LockAndBlock, and every
    /// section unlocks only while paused and locks again before resuming.
    /// </summary>
    private IEnumerator Scenario()
    {
        #region Delay

        yield return StartTutorial();

        #endregion

        #region First obstacle (Totem)
        
        yield return PausedLoopedSection(UsualObstacleType.Totem, IntroPresentation());
        
        #endregion
        
        #region Second obstacle (Snowdrift)
        
        yield return PausedLoopedSection(UsualObstacleType.Snowdrift);
        
        #endregion
        
        #region Third obstacle (Ice pit)
        
        // On success the section gives back a Bumper. On failure the None falls back to the
        // modificator the player last used.
        yield return PausedLoopedSection(UsualObstacleType.IcePit, ModificatorName.Bumper, ModificatorName.None);
        
        #endregion
        
        #region Booster section

        yield return PausedRequiredSection(UsualObstacleType.Hill, ModificatorName.Booster);
        // Refills the slots right after the Hill, which can only be cleared with the Booster.
        yield return FeedWastableModificators();
        
        #endregion
        
        #region Jumper section (+ wasting presentation)
        
        yield return PausedRequiredSection(UsualObstacleType.IcePit, ModificatorName.Jumper, WastingPresentation());
        
        #endregion
        
        #region Freeride
        
        yield return FreeridePresentation();
        yield return Freeride();

        #endregion

        FinishTutorial();
    }

    private void FinishTutorial()
    {
        UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.tutorialState = TutorialState.Complete;
    }

    #region Section parts

    /// <summary>
    /// The first Totem runs with the inventory locked, lives off and FirstHit damage reactions. It
    /// is passed whatever the outcome, then the paused tutorial mode starts with pointers shown and
    /// slots blocked. The next section feeds the Totem again.
    /// </summary>
    private IEnumerator StartTutorial()
    {
        LockInventory();
        
        _modificatorGenerator.mode = TutorialModificatorGenerator.Mode.Manual;
        _pointerSharedData.isVisible = false;
        _inventoryLives.isActive = false;
        _vehicle.mode = TutorialVehicleController.Mode.Tutorial;
        _damageReactionAspect.mode = TutorialDamageReactionAspect.Mode.FirstHit;
        _obstacleGenerator.Feed(UsualObstacleType.Totem);
        
        // The using block disposes the wait once the pass ends.
        using (var wait = new WaitObstaclePassAnyway())
            yield return wait;
        
        _damageReactionAspect.mode = TutorialDamageReactionAspect.Mode.Paused;
        _modificatorGenerator.mode = TutorialModificatorGenerator.Mode.Manual;
        _pointerSharedData.isVisible = true;
        _modificatorSharedData.showExtraEffects = true;
        
        LockAndBlock();
    }

    /// <summary>
    /// Runs inside the first pause, after the slowdown has finished. Its WaitForSecondsRealtime
    /// waits count unscaled time.
    /// </summary>
    private IEnumerator IntroPresentation()
    {
        _wolfController.Appear();
        yield return new WaitForSecondsRealtime(0.5f);
        
        _dialoguePlayer.Stop();
        _dialoguePlayer.Play(_wolfPresentationDialogue);
        yield return _dialoguePlayer.wait;
        
        _wolfController.Disappear();
        yield return new WaitForSecondsRealtime(3f);
        
        _inventory.ShowBag(false);
        yield return new WaitForSecondsRealtime(0.5f);
        
        // Uses ignoreUsedSlots true, so each of the three modificators is fed even when slots
        // already hold some.
        FeedSingleModificator(ModificatorName.Bumper, true);
        yield return new WaitForSecondsRealtime(0.25f);
        FeedSingleModificator(ModificatorName.Jumper, true);
        yield return new WaitForSecondsRealtime(0.25f);
        FeedSingleModificator(ModificatorName.Booster, true);
    }

    [NotNull]
    private IEnumerator WastingPresentation()
    {
        // Hides the bag during the dialogue and shows it again afterwards. At the end it only sets
        // Jumper on the generator; RunModificators is not called here.
        _inventory.HideBag(false);
        yield return new WaitForSecondsRealtime(0.5f);
        
        _wolfController.Appear();
        yield return new WaitForSecondsRealtime(0.5f);
        
        _dialoguePlayer.Stop();
        _dialoguePlayer.Play(_wolfCruelLifeDialogue);
        yield return _dialoguePlayer.wait;
        
        _wolfController.Disappear();
        yield return new WaitForSecondsRealtime(0.5f);
        
        _inventory.ShowBag(false);
        yield return new WaitForSecondsRealtime(0.5f);
        
        _modificatorGenerator.modificator = ModificatorName.Jumper;
    }
    
    [NotNull]
    private IEnumerator FreeridePresentation()
    {
        // The first wait uses scaled time; the Pause after it is waited until the slowdown tween
        // completes.
        yield return new WaitForSeconds(_freerideDialogueDelay);
        yield return Pause(_wolfTimeData);
     
        _inventory.HideBag(false);
        yield return new WaitForSecondsRealtime(0.5f);
        
        _wolfController.Appear();
        yield return new WaitForSecondsRealtime(0.5f);
        
        _dialoguePlayer.Stop();
        _dialoguePlayer.Play(_wolfFreerideDialogue);
        yield return _dialoguePlayer.wait;
        
        _wolfController.Disappear();
        yield return new WaitForSecondsRealtime(0.5f);
        
        // Slots are unlocked here, before the two Jumpers are fed and before time resumes.
        UnlockAndUnblock();
        
        _inventory.ShowBag(false);
        yield return new WaitForSecondsRealtime(0.5f);
        
        FeedSingleModificator(ModificatorName.Jumper, true);
        yield return new WaitForSecondsRealtime(0.25f);
        FeedSingleModificator(ModificatorName.Jumper, true);
        
        // Switches to real play: lives count, the vehicle uses Real mode and damage reactions
        // become Auto.
        _inventoryLives.isActive = true;
        _modificatorSharedData.showExtraEffects = false;
        _vehicle.mode = TutorialVehicleController.Mode.Real;
        _damageReactionAspect.mode = TutorialDamageReactionAspect.Mode.Auto;
        
        // With waitForCompletion false Resume returns null, so this yield waits one frame. Time
        // keeps speeding up while the scaled 0.5 s wait runs, and the inventory unlocks after it.
        yield return Resume(_wolfTimeData, false);
        yield return new WaitForSeconds(0.5f);
        
        UnlockInventory();
    }
    
    [NotNull]
    private IEnumerator Freeride()
    {
        // Feeds random obstacles for as long as the vehicle drives normally. Scenario only reaches
        // FinishTutorial once the state changes.
        while (_vehicle.state == VehicleState.Normal)
            yield return PassRandomSection(_finalObstacleExtraDelay);
    }

    #endregion
    
    #region Sub-scenarios

    [NotNull]
    private IEnumerator FeedWastableModificators()
    {
        // The Booster is always fed. A Bumper follows 0.25 s later only if a free slot remains.
        FeedSingleModificator(ModificatorName.Booster, true);
        
        if (_slotsController.countFreeSlots > 0)
        {
            yield return new WaitForSecondsRealtime(0.25f);
            FeedSingleModificator(ModificatorName.Bumper, true);
        }
    }
    
    /// <summary>
    /// Has no success or failure modificator, so the section always gives back whatever the player
    /// last used.
    /// </summary>
    [NotNull]
    private IEnumerator PausedLoopedSection(UsualObstacleType obstacleType, [CanBeNull] IEnumerator inBetweenCoroutine = null)
    {
        return PausedLoopedSection(obstacleType, ModificatorName.None, ModificatorName.None, inBetweenCoroutine);
    }
    
    /// <summary>
    /// Each iteration feeds the obstacle, waits for the pause trigger and a full slowdown, lets the
    /// player use one modificator, then resumes time and waits for the pass. After that it feeds a
    /// modificator: successModificator on success or failureModificator on failure, with None
    /// meaning the one just used. Example: at the Ice pit, a failed pass with lastModificatorName
    /// Jumper feeds Jumper back; a successful pass feeds Bumper.
    /// </summary>
    [NotNull]
    private IEnumerator PausedLoopedSection(
        UsualObstacleType obstacleType,
        ModificatorName successModificator,
        ModificatorName failureModificator,
        [CanBeNull] IEnumerator inBetweenCoroutine = null)
    {
        // A null coroutine counts as already played. Otherwise it plays once, on the first pause,
        // before the slots unlock.
        bool isInBetweenCoroutinePlayed = inBetweenCoroutine == null;
        bool isSuccess = false;

        while (!isSuccess)
        {
            while (_booster.isUsed)
                yield return null;
            
            _obstacleGenerator.Feed(obstacleType);

            using (var wait = new WaitPauseTrigger())
                yield return wait;

            yield return Pause(_obstacleTimeData);

            if (!isInBetweenCoroutinePlayed)
            {
                isInBetweenCoroutinePlayed = true;
                yield return inBetweenCoroutine;
            }

            UnlockAndUnblock();

            ModificatorName lastModificatorName = ModificatorName.None;
            using (var wait = new WaitAnyModificatorUse())
            {
                yield return wait;
                lastModificatorName = wait.lastModificatorName;
            }

            LockAndBlock();
            
            // Resume is not awaited, so the pass wait below starts while time is still speeding
            // up.
            yield return Resume(_obstacleTimeData, false);

            using (var wait = new WaitObstaclePassAnyway())
            {
                yield return wait;
                isSuccess = wait.isSuccess;
            }

            ModificatorName modificatorNameToRun = ModificatorName.None;

            if (isSuccess)
                modificatorNameToRun = successModificator;
            else
                modificatorNameToRun = failureModificator;

            const int kNone = (int)ModificatorName.None;
            
            // Normal sections give back the last used modificator
            if (modificatorNameToRun == (ModificatorName)kNone)
                modificatorNameToRun = lastModificatorName;
            
            // ignoreUsedSlots is true, so this feeds even when slots are occupied; None feeds
            // nothing.
            FeedSingleModificator(modificatorNameToRun, true);
        }
    }
    
    /// <summary>
    /// The obstacle is fed only once. The loop then repeats pause, unlock, use and lock until the
    /// used modificator equals the required one. Example: a Bumper used at the Hill resumes with
    /// _repeatedTimeData and pauses again with it. The first pass uses _obstacleTimeData, and a
    /// correct use resumes with _obstacleTimeData.
    /// </summary>
    [NotNull]
    private IEnumerator PausedRequiredSection(
        UsualObstacleType obstacleType,
        ModificatorName requiredModificatorName,
        [CanBeNull] IEnumerator inBetweenCoroutine = null)
    {
        bool isInBetweenCoroutinePlayed = inBetweenCoroutine == null;

        while (_booster.isUsed)
            yield return null;
        
        _obstacleGenerator.Feed(obstacleType);

        using (var wait = new WaitPauseTrigger())
            yield return wait;

        bool isFirstTime = true;
        bool isRequiredModificatorUsed = false;

        while (!isRequiredModificatorUsed)
        {
            var timeData = isFirstTime ? _obstacleTimeData : _repeatedTimeData;
            
            // When the slowdown takes no time, the tween is only started and the loop does not
            // yield on it.
            if (timeData.slowDownDuration > 0)
                yield return Pause(timeData);
            else
                Pause(timeData);
            
            if (!isInBetweenCoroutinePlayed)
            {
                isInBetweenCoroutinePlayed = true;
                yield return inBetweenCoroutine;
            }

            UnlockAndUnblock();

            ModificatorName lastModificatorName = ModificatorName.None;
            using (var wait = new WaitAnyModificatorUse())
            {
                yield return wait;
                lastModificatorName = wait.lastModificatorName;
            }

            LockAndBlock();

            isRequiredModificatorUsed = lastModificatorName == requiredModificatorName;
            
            if (isRequiredModificatorUsed)
            {
                yield return Resume(_obstacleTimeData, false);
            } 
            else
            {
                // Yields on the resume only if it has a delay or a duration; otherwise it starts
                // the tween and carries on in the same frame.
                if (_repeatedTimeData.speedUpDelay + _repeatedTimeData.speedUpDuration > 0)
                    yield return Resume(_repeatedTimeData);
                else
                    Resume(_repeatedTimeData);
            }     

            isFirstTime = false;
        }
    }
    
    [NotNull]
    private IEnumerator PassRandomSection(float extraDelay = 0f)
    {
        // Picks one of Totem, Snowdrift or IcePit. Unlike the paused sections, the pass wait is
        // given the vehicle.
        var section = IListUtility.Random(kRandomFinalObstacles);
        _obstacleGenerator.Feed(section);
        
        bool isSuccess;
        using (var wait = new WaitObstaclePassAnyway(_vehicle))
        {
            yield return wait;
            isSuccess = wait.isSuccess;
        }
        
        if (isSuccess && extraDelay > 0)
            yield return new WaitForSeconds(extraDelay);
    }
    
    #endregion
    
    #region Utility

    /// <summary>
    /// None is ignored. Without ignoreUsedSlots, any used slot cancels the feed. Otherwise it sets
    /// the generator's modificator and runs the slots so the modificator is delivered.
    /// </summary>
    private void FeedSingleModificator(ModificatorName modificatorName, bool ignoreUsedSlots = false)
    {
        if (modificatorName == ModificatorName.None)
            return;
        
        if (!ignoreUsedSlots && _slotsController.countUsedSlots > 0)
            return;
        
        _modificatorGenerator.modificator = modificatorName;
        _slotsController.RunModificators();
    }
    
    /// <summary>
    /// Unlike FeedSingleModificator, it switches the generator to SemiAuto and never checks slot
    /// use.
    /// </summary>
    private void FeedRepeatedModificator(ModificatorName modificatorName)
    {
        if (modificatorName == ModificatorName.None)
            return;
        
        _modificatorGenerator.mode = TutorialModificatorGenerator.Mode.SemiAuto;
        _modificatorGenerator.modificator = modificatorName;
        _slotsController.RunModificators();
    }

    private void CaptureBooster()
    {
        var modificatorController = _vehicle.modificatorController;
        _booster = modificatorController.GetModificator(ModificatorName.Booster) as BoosterModificator;
        ThrowIf.Object.IsNull(_booster, "Can't find Booster in current vehicle!");
    }
    
    /// <summary>
    /// Sections call this after each modificator use, so only one use is possible per pause.
    /// </summary>
    private void LockAndBlock()
    {
        _slotsController.isLocked = true;
        _masterSlotsController.BlockAll();
    }

    private void UnlockAndUnblock()
    {
        _slotsController.isLocked = false;
        _masterSlotsController.UnblockAll();
    }
    
    /// <summary>
    /// Sets the flag and also calls Lock; UnlockInventory undoes both.
    /// </summary>
    private void LockInventory()
    {
        _inventory.isLocked = true;
        _inventory.Lock();
    }

    private void UnlockInventory()
    {
        _inventory.isLocked = false;
        _inventory.Unlock();
    }
    
    #endregion
    
    #region Slow time

    /// <summary>
    /// Closes the inventory, calls Lock on MasterMenu.I and moves the slots to unscaled time. It
    /// then tweens the time manager's scale to 0 and the master volume to 0, both with
    /// SetUpdate(true). It returns the time tween's completion instruction, or null when not
    /// waiting.
    /// </summary>
    private YieldInstruction Pause(TimeData data, bool waitForCompletion = true)
    {
        _inventory.Close(false);
        MasterMenu.I.Lock();
        _slotsController.timeMode = InventoryModificatorSlotsController.TimeMode.Unscaled;
        
        _timeTween.KillSafe();
        _timeTween = DOTween.To(
                () => _timeManager.timeScale,
                x => _timeManager.timeScale = x,
                0,
                data.slowDownDuration)
            .SetEase(data.slowDownEase)
            .SetUpdate(true);
        
        _audioMixerTween.KillSafe();
        _audioMixerTween = _audioMixer
            .FadeVolume(kMasterVolumeParam, kMinVolume, data.audioFadeOutDuration)
            .SetEase(data.audioFadeOutEase)
            .SetUpdate(true);

        if (waitForCompletion)
            return _timeTween.WaitForCompletion();
        else
            return null;
    }

    /// <summary>
    /// Tweens scale to 1 after speedUpDelay. MasterMenu.I.Unlock and scaled slot time happen only
    /// in OnComplete. With the defaults, scale reaches 1 about 1.1 s later (0.1 s delay plus 1 s),
    /// while the volume fades in over 1 s with no delay.
    /// </summary>
    private YieldInstruction Resume(TimeData data, bool waitForCompletion = true)
    {
        _timeTween.KillSafe();
        _timeTween = DOTween.To(
                () => _timeManager.timeScale,
                x => _timeManager.timeScale = x,
                1,
                data.speedUpDuration)
            .SetDelay(data.speedUpDelay)
            .SetEase(data.speedUpEase)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                MasterMenu.I.Unlock();
                _slotsController.timeMode = InventoryModificatorSlotsController.TimeMode.Scaled;
            });
        
        _audioMixerTween.KillSafe();
        _audioMixerTween = _audioMixer
            .FadeVolume(kMasterVolumeParam, kMaxVolume, data.audioFadeInDuration)
            .SetEase(data.audioFadeInEase)
            .SetUpdate(true);
        
        if (waitForCompletion)
            return _timeTween.WaitForCompletion();
        else
            return null;
    }

    #endregion

    /// <summary>
    /// Serializable so each of the three time settings can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    private struct TimeData
    {
        public float slowDownDuration;
        public EaseCurve slowDownEase;
        
        public float speedUpDelay;
        public float speedUpDuration;
        public EaseCurve speedUpEase;
        
        public float audioFadeOutDuration;
        public EaseCurve audioFadeOutEase;
        
        public float audioFadeInDuration;
        public EaseCurve audioFadeInEase;

        /// <summary>
        /// Builds a new value on each get. It pauses over 0.75 s and resumes after 0.1 s over 1 s,
        /// with InOutQuad easing throughout.
        /// </summary>
        public static TimeData Default
        {
            get
            {
                return new TimeData
                {
                    slowDownDuration = 0.75f, 
                    slowDownEase = new EaseCurve(EaseCurve.Ease.InOutQuad),
                    
                    speedUpDelay = 0.1f, 
                    speedUpDuration = 1f, 
                    speedUpEase = new EaseCurve(EaseCurve.Ease.InOutQuad),
                    
                    audioFadeOutDuration = 0.75f, 
                    audioFadeOutEase = new EaseCurve(EaseCurve.Ease.InOutQuad),
                    
                    audioFadeInDuration = 1f,
                    audioFadeInEase = new EaseCurve(EaseCurve.Ease.InOutQuad)
                };
            }
        }
    }
}
