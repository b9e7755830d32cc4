/*
 * Runs a scripted tutorial race as one coroutine chain. Init caches the race manager, scene
 * switcher, inventory, lives, slot controller and the vehicle's modificator controller, so it must
 * run before Run starts Scenario. Scenario feeds obstacles one at a time through the obstacle
 * generator and awaits wait objects, calling sections strictly in sequence. Paused sections stop
 * time through Pause, hand out a modificator and wait for it to be used before Resume. Loop
 * sections repeat one obstacle until the pass wait reports success. Slot blinking is a single
 * delayed coroutine in _blinkCoroutine, and FinishTutorial marks the save slot Complete and
 * reloads the current scene.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

using WaitObstaclePassAnyway = Tutorial.WaitObstaclePassAnyway;
using WaitModificatorTrigger = Tutorial.WaitModificatorTrigger;
using WaitPauseTrigger = Tutorial.WaitPauseTrigger;

public class EasyTutorialScenarioController : BaseTutorialScenarioController
{
    /// <summary>
    /// Delay handed to CoroutineUtility.Invoke before the slots start blinking once a modificator
    /// has been fed with blinkSlot set.
    /// </summary>
    const float kSlotBlinkingDelay = 2.5f;

    [SerializeField] TutorialObstacleGenerator _obstacleGenerator;
    [SerializeField] TutorialModificatorGenerator _modificatorGenerator;
    [SerializeField] Reactions.TutorialDamageReactionAspect _damageReactionAspect;
    [SerializeField] Tutorial.TutorialWolfController _wolfController;

    [Header("Dialogues")]
    [SerializeField] RaceDialoguePlayer _dialoguePlayer;
    [SerializeField] Dialogue _wolfPresentationDialogue;
    [SerializeField] Dialogue _wolfCruelLifeDialogue;

    BaseRaceManager _manager;
    RaceInventory _inventory;
    InventoryLives _inventoryLives;
    BaseVehicleController _vehicle;
    ModificatorController _modificatorController;
    InventoryModificatorSlotsController _slotsController;
    RaceSceneSwitcher _switcher;
    /// <summary>
    /// Handle of the pending delayed blink call; there is at most one, because ScheduleSlotBlinking
    /// stops any earlier handle before it stores a new one.
    /// </summary>
    Coroutine _blinkCoroutine;

    public override void Init(BaseVehicleController vehicle)
    {
        _manager = UnitySemiSingleton<BaseRaceManager>.I;

        _vehicle = vehicle;
        _switcher = _manager.switcher;
        _modificatorController = _vehicle.modificatorController;

        _inventory = UnitySemiSingleton<RaceInventory>.I;
        _inventoryLives = _inventory.lives;
        _slotsController = _inventory.slotsController;

        // FinishTutorial overwrites this Race state with Complete at the end of the scenario.
        SaveManager.I.activeSlot.tutorialState = TutorialState.Race;
    }

    public override void Run()
    {
        StartCoroutine(Scenario());
    }

    IEnumerator Scenario() 
    {
        // Manual mode holds until PausedAllModificatorsSection switches the generator to Auto, and
        // it is never set back.
        _modificatorGenerator.mode = TutorialModificatorGenerator.Mode.Manual;
        _inventory.Lock();
        // The inventory stays locked until the first Resume unlocks it.
        _inventoryLives.isActive = false;

        // FirstHit covers only the opening snowdrift; every later section runs with Auto.
        _damageReactionAspect.mode = Reactions.TutorialDamageReactionAspect.Mode.FirstHit;
        _obstacleGenerator.Feed(UsualObstacleType.Snowdrift);
        using (var wait = new WaitObstaclePassAnyway())
        {
            yield return wait;
        }
        _damageReactionAspect.mode = Reactions.TutorialDamageReactionAspect.Mode.Auto;

        // The Bumper section runs WolfBagPresentation in its paused gap, and that coroutine shows
        // the bag itself, so the section skips its own ShowBag call.
        yield return StartCoroutine(PausedOneModificatorSection(UsualObstacleType.Snowdrift, 
                                                               ModificatorName.Bumper,
                                                               WolfBagPresentation()));
        yield return StartCoroutine(LoopSection(true, UsualObstacleType.Snowdrift, ModificatorName.Bumper));

        yield return StartCoroutine(PausedOneModificatorSection(UsualObstacleType.IcePit, ModificatorName.Jumper));
        yield return StartCoroutine(LoopSection(true, UsualObstacleType.IcePit, ModificatorName.Jumper));

        yield return StartCoroutine(PausedOneModificatorSection(UsualObstacleType.Hill, ModificatorName.Booster));
        // The Hill and Booster paused section runs twice in a row, with no loop section in
        // between.
        yield return StartCoroutine(PausedOneModificatorSection(UsualObstacleType.Hill, ModificatorName.Booster));

        yield return StartCoroutine(PausedAllModificatorsSection(UsualObstacleType.Snowdrift, WolfAllModificatorsPresentation()));

        // These loops pass no modificator, so each one only re-feeds its obstacle until a pass
        // reports success.
        yield return StartCoroutine(LoopSection(false, UsualObstacleType.Snowdrift));
        yield return StartCoroutine(LoopSection(false, UsualObstacleType.IcePit));
        yield return StartCoroutine(LoopSection(false, UsualObstacleType.IcePit));

        // PassSection ignores isSuccess, so these last two obstacles are never repeated.
        yield return StartCoroutine(PassSection(UsualObstacleType.Hill));
        yield return StartCoroutine(PassSection(UsualObstacleType.Totem));

        yield return StartCoroutine(FinishTutorial());
    }

    // Wolf appears and shows the gift bag
    IEnumerator WolfBagPresentation()
    {
        // Every wait here uses WaitForSecondsRealtime, which ignores Time.timeScale, because the
        // coroutine runs between Pause and Resume.
        _wolfController.Appear();
        yield return new WaitForSecondsRealtime(0.5f);

        _dialoguePlayer.Play(_wolfPresentationDialogue);
        yield return _dialoguePlayer.wait;
        _wolfController.Disappear();
        yield return new WaitForSecondsRealtime(3f);

        _inventory.ShowBag(false);
        yield return new WaitForSecondsRealtime(0.5f);
    }

    IEnumerator WolfAllModificatorsPresentation()
    {
        // The bag is hidden before the wolf dialogue and shown again after it.
        _inventory.HideBag(false);
        yield return new WaitForSecondsRealtime(0.5f);

        _wolfController.Appear();
        yield return new WaitForSecondsRealtime(0.5f);

        _dialoguePlayer.Play(_wolfCruelLifeDialogue);
        yield return _dialoguePlayer.wait;
        _wolfController.Disappear();
        yield return new WaitForSecondsRealtime(0.5f);

        _inventory.ShowBag(false);
        yield return new WaitForSecondsRealtime(0.5f);
    }

    // Waits for hitting the obstacle, then tests using of the modificator
    IEnumerator LoopSection(bool blinkSlot,
                            UsualObstacleType obstacleType, 
                            ModificatorName modificatorName = ModificatorName.None)
    {
        // Each attempt feeds the obstacle, waits for the modificator trigger, offers the
        // modificator, then waits for the pass. A failed pass starts the loop again with the same
        // obstacle. FeedModificator can still skip the offer, for example while a slot is
        // occupied.
        var isSuccess = false;
        while (!isSuccess)
        {
            _obstacleGenerator.Feed(obstacleType);
            using (var wait = new WaitModificatorTrigger())
            {
                yield return wait;
            }

            if (modificatorName != ModificatorName.None)
            {
                FeedModificator(blinkSlot, modificatorName);
            }

            using (var wait = new WaitObstaclePassAnyway()) 
            {
                yield return wait;
                // isSuccess is read inside the using block, before the wait object is disposed.
                isSuccess = wait.isSuccess;
            }
        }
    }

    // Generates the obastacle 
    IEnumerator PassSection(UsualObstacleType obstacleType)
    {
        _obstacleGenerator.Feed(obstacleType);
        using (var wait = new WaitObstaclePassAnyway()) 
        {
            yield return wait;
        }
    }

    /// <summary>
    /// The steps are: feed the obstacle, wait for the pause trigger, Pause, show the bag or run
    /// inBetweenCoroutine, feed the modificator with blinking, wait for any modificator use, then
    /// cancel blinking and Resume. Every Pause here is matched by the Resume at the end.
    /// </summary>
    IEnumerator PausedOneModificatorSection(UsualObstacleType obstacleType, 
                                            ModificatorName modificatorName,
                                            IEnumerator inBetweenCoroutine = null) 
    {
        _obstacleGenerator.Feed(obstacleType);
        using (var wait = new WaitPauseTrigger())
        {
            yield return wait;
        }
        Pause();

        if (inBetweenCoroutine == null)
        {
            _inventory.ShowBag(false);
        }

        if (inBetweenCoroutine != null)
        {
            yield return StartCoroutine(inBetweenCoroutine);
        }

        FeedModificator(true, modificatorName);

        using (var wait = new Race.WaitAnyModificatorUse()) 
        {
            yield return wait;
        }
        // This is a realtime wait, so the short gap still elapses while time is paused.
        yield return new WaitForSecondsRealtime(0.1f);

        UnscheduleSlotBlinking();
        Resume();
    }

    /// <summary>
    /// The three modificators are fed with ignoreUsedSlots set, so each one lands even though the
    /// earlier ones already fill slots. Modificators stay locked while they are fed 0.25 s apart.
    /// </summary>
    IEnumerator PausedAllModificatorsSection(UsualObstacleType obstacleType, IEnumerator inBetweenCoroutine = null) 
    {
        _obstacleGenerator.Feed(obstacleType);
        using (var wait = new WaitPauseTrigger())
        {
            yield return wait;
        }
        Pause();

        if (inBetweenCoroutine != null)
        {
            yield return StartCoroutine(inBetweenCoroutine);
        }

        _inventory.LockModificators();
        FeedModificator(false, ModificatorName.Bumper, true);
        yield return new WaitForSecondsRealtime(0.25f);
        FeedModificator(false, ModificatorName.Booster, true);
        yield return new WaitForSecondsRealtime(0.25f);
        FeedModificator(false, ModificatorName.Jumper, true);
        _inventory.UnlockModificators();

        _modificatorGenerator.mode = TutorialModificatorGenerator.Mode.Auto;

        using (var wait = new Race.WaitAnyModificatorUse()) 
        {
            yield return wait;
        }

        UnscheduleSlotBlinking();
        Resume();
    }

    /// <summary>
    /// Returns early if any slot is in use (unless ignoreUsedSlots) or if the modificator is
    /// already marked used (unless ignoreUsedModificator). For example, with countUsedSlots at 1 in
    /// a loop section, nothing is fed and no blinking is scheduled.
    /// </summary>
    void FeedModificator(bool blinkSlot, ModificatorName modificatorName, bool ignoreUsedSlots = false, 
                         bool ignoreUsedModificator = false)
    {
        if (!ignoreUsedSlots && (_slotsController.countUsedSlots > 0))
        {
            return;
        }

        if (!ignoreUsedModificator && _modificatorController.GetModificator(modificatorName).isUsed)
        {
            return;
        }

        // The generator's modificator is assigned before RunModificators is called on the slots.
        _modificatorGenerator.modificator = modificatorName;
        _slotsController.RunModificators();

        if (blinkSlot)
        {
            ScheduleSlotBlinking();
        }
    }

    IEnumerator FinishTutorial()
    {
        // Complete is saved before any delay, so it is already stored when the scene switch
        // happens.
        SaveManager.I.activeSlot.tutorialState = TutorialState.Complete;
        yield return new WaitForSecondsRealtime(1.5f);

        MasterMenu.I.Lock();
        _manager.uiController.HideUI(false);

        yield return new WaitForSecondsRealtime(1f);
        // Destination.Current reloads the same race scene; Resume is not called, so the master
        // menu stays locked.
        _switcher.Switch(RaceSceneSwitcher.Destination.Current, true);
    }

    void ScheduleSlotBlinking()
    {
        // Stops any earlier pending blink first, so repeated feeds restart the 2.5 s delay instead
        // of stacking calls.
        CoroutineUtility.StopCoroutineSafe(this, ref _blinkCoroutine);
        _blinkCoroutine = CoroutineUtility.Invoke(this, () => _slotsController.StartBlinking(true), kSlotBlinkingDelay);
    }

    void UnscheduleSlotBlinking()
    {
        // Cancels a blink that has not started yet and stops one that is already running.
        CoroutineUtility.StopCoroutineSafe(this, ref _blinkCoroutine);
        _slotsController.StopBlinking();
    }

    /// <summary>
    /// Closes and locks the inventory, sets TimeManager to 0 and locks the master menu. The slots
    /// switch to unscaled time for the pause, and Resume switches them back to Scaled.
    /// </summary>
    void Pause()
    {
        _inventory.Close(false);
        _inventory.Lock();
        TimeManager.I.Set(0f);

        MasterMenu.I.Lock();
        _slotsController.timeMode = InventoryModificatorSlotsController.TimeMode.Unscaled;
    }

    void Resume()
    {
        TimeManager.I.Restore();

        MasterMenu.I.Unlock();
        _slotsController.timeMode = InventoryModificatorSlotsController.TimeMode.Scaled;

        // The inventory is unlocked last, after time and the menu are restored.
        _inventory.Unlock();
    }
}
