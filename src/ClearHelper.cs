/*
 * Puts save slots into fixed story states, with one group of presets per biome, so play can start
 * at a chosen point of the story. A full preset first selects and then wipes the slot, each step
 * optional. It then reapplies the common keys, sets the slot's biome and its mirage flags, and
 * writes the biome's landing scene state. After that it fills in shop items, travel book content,
 * quests, pets or the car as that state needs, and ends with Save. The quest complete and select
 * helpers apply their biome's Usual preset only when the slot is in a different biome, so repeated
 * calls within one biome build on earlier ones. All data is read and written through
 * SaveManager.I.GetSlot, and Save persists it only while Application.isPlaying is false.
 */
using DALRITRO.Landings;
using UnityEngine;
using DALRITRO.Utilities;
using TravelBookInternal;

/// <summary>
/// Holds no fields. Every method looks the slot up again through SaveManager.I, so nothing is
/// cached between calls and each call sees edits made by the one before it.
/// </summary>
public static class ClearHelper
{
    /// <summary>
    /// Wipes every slot through SaveManager and then persists the result. Persisting happens only
    /// outside play mode, because Save skips it while the application is playing.
    /// </summary>
    public static void ClearAll()
    {
        // Delegates the whole reset to SaveManager. Nothing in this class is reapplied afterwards,
        // so slots are left exactly as SaveManager's clear leaves them.
        SaveManager.I.ClearAll();
        Save();
    }

    /// <summary>
    /// Resets only the achievement data kept in SaveManager.I.achievements. Slot data is not
    /// touched.
    /// </summary>
    public static void ClearLocalAchievements()
    {
        AchievementStorage s = SaveManager.I.achievements;
        // The containers are replaced with new instances, not emptied in place. Any code that
        // still holds a reference to an old instance keeps seeing the old data.
        s.simpleAchievements = new AchievementStorage.SimpleAchievements();
        s.progressAchievements = new AchievementStorage.ProgressAchievements();
        Save();
    }

    /// <summary>
    /// Public entry point that wipes one slot and then saves. The bool overload below and the
    /// presets route their clearing through this method, so each of them triggers a Save of its
    /// own.
    /// </summary>
    public static void ClearSlot(int slotID)
    {
        SaveManager.I.ClearSlot(slotID);
        Save();
    }

    /// <summary>
    /// Makes the slot the active one in SaveManager and then saves. The private bool overload calls
    /// this method, which is why a preset with selectSlot true also saves at this early point.
    /// </summary>
    public static void SelectSlot(int slotID)
    {
        SaveManager.I.SelectSlot(slotID);
        Save();
    }

    /// <summary>
    /// The only persistence point in this class. While the game is playing it does nothing, so
    /// presets applied at runtime stay in memory until something else saves them.
    /// </summary>
    private static void Save()
    {
        // The guard is on play mode, not editor mode. A build that is running is always playing,
        // so no call made from the build persists here.
        if (!Application.isPlaying)
        {
            // The false argument is passed through unchanged to SaveManager.Save.
            SaveManager.I.Save(false);
        }
    }

////////////////////////////////////////////////////////
// Common
////////////////////////////////////////////////////////
    public static void ClearSlot(int slotID, bool clearSlot)
    {
        // Lets a preset make clearing optional while keeping its fixed step order. When the flag
        // is false, neither the wipe nor its Save happens.
        if (clearSlot)
            ClearSlot(slotID);
    }

    /// <summary>
    /// Private counterpart to the public SelectSlot(int). Overload resolution picks this one only
    /// when the bool argument is given.
    /// </summary>
    private static void SelectSlot(int slotID, bool selectSlot)
    {
        // When selectSlot is false, the active slot is left as it is, and the preset still writes
        // into slotID through GetSlot.
        if (selectSlot)
            SelectSlot(slotID);
    }

////////////////////////////////////////////////////////
// Final Basin
////////////////////////////////////////////////////////
    public static void FB_Usual(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Runs after selection, so with both flags true the slot is already active when it is
        // wiped. Every key set below starts from SaveManager's cleared values.
        ClearSlot(slotID, clearSlot);
        // Must come after the wipe. Run before it, the tutorial, reminder and co-op values would
        // be erased again by ClearSlot.
        ClearSharedKeys(slotID);

        // Local State
        FB_ClearSharedKeys(slotID);
        // Writes the Final Basin landing state into the slot's persistent biome data. The
        // biome-specific shared-key call above already set biomeName to Final, which the complete
        // and select helpers compare against.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.fb.landing.sceneState = FBL_SceneState.Usual;

        // Additional States
        SelectMainQuest(slotID, QuestName.FB_Crow, BiomeName.Final);
        // Shop stock is filled through the Swamp entry here, not through Final. UpdateShopItems
        // opens items for every biome from index 0 up to and including the biome it is given.
        UpdateShopItems(slotID, BiomeName.Swamp);
        // Unlocks the travel book content of every biome up to and including the one
        // GetPreviousBiomeName returns for Final.
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.Final));

        // Save
        Save();
    }

    /// <summary>
    /// Same steps as FB_Usual but with the Arrival scene state. It sets no main quest and unlocks
    /// no travel book content; only the shop items are filled, again through the Swamp entry.
    /// </summary>
    public static void FB_Arrival(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // A false clearSlot keeps the slot's existing progress. The steps after this one then
        // overwrite only the keys they name.
        ClearSlot(slotID, clearSlot);
        // ClearSharedKeys also marks the tutorial complete, so an Arrival preset never leaves the
        // slot inside the tutorial.
        ClearSharedKeys(slotID);

        // Local State
        FB_ClearSharedKeys(slotID);
        // Unlike FB_Usual, this preset selects no quest, so the quest storage keeps whatever the
        // clear or earlier play left in it.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.fb.landing.sceneState = FBL_SceneState.Arrival;

        // Additional States
        UpdateShopItems(slotID, BiomeName.Swamp);

        // Save
        Save();
    }

    /// <summary>
    /// Changes only the scene state. The biome name, mirage flags, co-op access and shop items are
    /// left as they are, so the slot must already be set up for Final Basin for the state to be
    /// consistent.
    /// </summary>
    public static void FB_Arrival_No_Clear(int slotID, bool selectSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);

        // Local State
        SaveManager.I.GetSlot(slotID).persistentBiomeData.fb.landing.sceneState = FBL_SceneState.Arrival;

        // Save
        Save();
    }

    /// <summary>
    /// Guard used before Final Basin edits. If the slot is in any other biome, it is wiped and
    /// rebuilt as FB_Usual; if it is already in Final, it is left untouched.
    /// </summary>
    public static void FB_UsualIfOtherBiome(int slotID)
    {
        // Reads the stored biomeName, which the biome-specific shared-key helpers and
        // SetCurrentBiomeName write.
        BiomeName currentBiomeName = GetCurrentBiomeName(slotID);
        if (currentBiomeName != BiomeName.Final)
        {
            // Uses the default arguments, so the slot is both selected and cleared, and any
            // progress from the other biome is lost.
            FB_Usual(slotID);
        }
    }

    /// <summary>
    /// Moves the slot into Final and sets eight mirage flags. Each later biome's helper sets fewer
    /// flags, down to none for Night Forest, so the set of raised flags reflects how far the slot
    /// is into the story.
    /// </summary>
    private static void FB_ClearSharedKeys(int slotID)
    {
        // The biome is set before the flags. Either order gives the same slot data, because the
        // two writes do not touch the same field.
        SetCurrentBiomeName(slotID, BiomeName.Final);
        var slot = SaveManager.I.GetSlot(slotID);
        // The flags are only raised here, never lowered. On a slot that was not cleared, any other
        // mirage flag that is already true stays true.
        slot.mirageStorage.giant = true;
        slot.mirageStorage.mountain = true;
        slot.mirageStorage.deer = true;
        slot.mirageStorage.whale = true;
        slot.mirageStorage.giantEyes = true;
        slot.mirageStorage.heart = true;
        slot.mirageStorage.puya = true;
        slot.mirageStorage.crow = true;
    }

////////////////////////////////////////////////////////
// Swamp
////////////////////////////////////////////////////////
    public static void SW_Complete_Gifts(int slotID)
    {
        // Completes one Swamp quest. If the slot is in another biome, it is first rebuilt as
        // SW_Usual.
        SW_UsualIfOtherBiome(slotID);
        // A new QuestServer is built over the slot's quest storage for the Swamp biome. The
        // completion is written into that storage, not into any server-held copy.
        CompleteQuest(slotID, QuestName.SW_Gifts, BiomeName.Swamp);
        // When SW_Usual ran in the guard, Save is called twice in a row. Both calls do nothing
        // while playing.
        Save();
    }

    public static void SW_Complete_Flowers(int slotID)
    {
        SW_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.SW_Flowers, BiomeName.Swamp);
        Save();
    }

    public static void SW_Complete_Mint(int slotID)
    {
        SW_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.SW_Mint, BiomeName.Swamp);
        Save();
    }

    public static void SW_Complete_Girlfriend(int slotID)
    {
        SW_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.SW_Girlfriend, BiomeName.Swamp);
        Save();
    }

    /// <summary>
    /// Completes all four Swamp quests in a fixed order on a single QuestServer per call. Each
    /// CompleteQuest call builds its own server over the same storage.
    /// </summary>
    public static void SW_Complete_All(int slotID)
    {
        SW_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.SW_Gifts, BiomeName.Swamp);
        CompleteQuest(slotID, QuestName.SW_Flowers, BiomeName.Swamp);
        CompleteQuest(slotID, QuestName.SW_Mint, BiomeName.Swamp);
        CompleteQuest(slotID, QuestName.SW_Girlfriend, BiomeName.Swamp);
        Save();
    }

    /// <summary>
    /// Makes a Swamp quest the main quest. The guard runs first so the selection is made on a slot
    /// that is already in Swamp.
    /// </summary>
    public static void SW_Select_Gifts(int slotID)
    {
        SW_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.SW_Gifts, BiomeName.Swamp);
        Save();
    }
    public static void SW_Select_Flowers(int slotID)
    {
        SW_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.SW_Flowers, BiomeName.Swamp);
        Save();
    }

    public static void SW_Select_Mint(int slotID)
    {
        SW_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.SW_Mint, BiomeName.Swamp);
        Save();
    }

    public static void SW_Select_Girlfriend(int slotID)
    {
        SW_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.SW_Girlfriend, BiomeName.Swamp);
        Save();
    }

    /// <summary>
    /// Swamp Usual preset. The shop is filled through Swamp, and the travel book is filled through
    /// the biome before Swamp.
    /// </summary>
    public static void SW_Usual(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // This wipe resets quest, pet and item state along with the rest before the Swamp keys are
        // written again.
        ClearSlot(slotID, clearSlot);
        // These common keys are reapplied after the wipe in every full preset, so the slot always
        // leaves the tutorial finished and co-op unlocked.
        ClearSharedKeys(slotID);

        // Local State
        SW_ClearSharedKeys(slotID);
        // The scene state lives under persistentBiomeData.sw.landing. Each biome has its own
        // short-named branch, so writing here does not disturb other biomes' landing states.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.sw.landing.sceneState = SWL_SceneState.Usual;

        // Additional States
        UpdateShopItems(slotID, BiomeName.Swamp);
        // GetPreviousBiomeName picks the last biome whose travel book content counts as already
        // reached. UnlockTravelBookContent then unlocks every biome from index 0 up to it.
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.Swamp));

        // Save
        Save();
    }

    /// <summary>
    /// Arrival differs from Usual in using the previous biome for shop items and in unlocking no
    /// travel book content.
    /// </summary>
    public static void SW_Arrival(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Clearing is optional. With clearSlot false, items opened earlier stay open, and
        // UpdateShopItems only adds to them.
        ClearSlot(slotID, clearSlot);
        // Also pushes co-op access to CoopManager while playing, so the running session follows
        // the slot.
        ClearSharedKeys(slotID);

        // Local State
        SW_ClearSharedKeys(slotID);
        // Only the Swamp landing state changes here. Quests are left at whatever the clear
        // produced.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.sw.landing.sceneState = SWL_SceneState.Arrival;

        // Additional States
        UpdateShopItems(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.Swamp));

        // Save
        Save();
    }

    /// <summary>
    /// Writes only the Swamp landing scene state. It assumes the slot is already a Swamp slot,
    /// since the biome name and mirage flags are not set.
    /// </summary>
    public static void SW_Arrival_No_Clear(int slotID, bool selectSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);

        // Local State
        SaveManager.I.GetSlot(slotID).persistentBiomeData.sw.landing.sceneState = SWL_SceneState.Arrival;

        // Save
        Save();
    }

    /// <summary>
    /// Rebuilds the slot as SW_Usual only when its stored biome is not Swamp. Calling a Swamp
    /// helper twice therefore keeps the first call's result.
    /// </summary>
    public static void SW_UsualIfOtherBiome(int slotID)
    {
        // A slot freshly cleared by SaveManager holds whatever default biomeName it gives, and
        // that default decides whether this guard fires.
        BiomeName currentBiomeName = GetCurrentBiomeName(slotID);
        if (currentBiomeName != BiomeName.Swamp)
        {
            SW_Usual(slotID);
        }
    }

    /// <summary>
    /// Sets the biome to Swamp and raises seven mirage flags: the Final Basin set without crow.
    /// </summary>
    private static void SW_ClearSharedKeys(int slotID)
    {
        // The Swamp guard reads this value, so a Swamp preset makes later Swamp helper calls skip
        // the rebuild.
        SetCurrentBiomeName(slotID, BiomeName.Swamp);
        var slot = SaveManager.I.GetSlot(slotID);
        slot.mirageStorage.giant = true;
        slot.mirageStorage.mountain = true;
        slot.mirageStorage.deer = true;
        slot.mirageStorage.whale = true;
        slot.mirageStorage.giantEyes = true;
        slot.mirageStorage.heart = true;
        slot.mirageStorage.puya = true;
    }

////////////////////////////////////////////////////////
// Dusty Desert
////////////////////////////////////////////////////////
    public static void DD_Complete_CactusJuice(int slotID)
    {
        // Guard for Dusty Desert. It rebuilds the slot through DD_Usual unless the slot is already
        // in that biome.
        DD_UsualIfOtherBiome(slotID);
        // Completion is recorded in the slot's quest storage, with the quest looked up in the
        // Dusty Desert context.
        CompleteQuest(slotID, QuestName.DD_CactusJuice, BiomeName.DustyDesert);
        Save();
    }

    public static void DD_Complete_Rain(int slotID)
    {
        DD_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.DD_Rain, BiomeName.DustyDesert);
        Save();
    }

    public static void DD_Complete_Battery(int slotID)
    {
        DD_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.DD_Battery, BiomeName.DustyDesert);
        Save();
    }

    public static void DD_Complete_Promise(int slotID)
    {
        DD_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.DD_Promise, BiomeName.DustyDesert);
        Save();
    }

    /// <summary>
    /// Completes the four Dusty Desert quests in sequence. Each call uses a fresh QuestServer over
    /// the same storage, so each sees the completions made before it.
    /// </summary>
    public static void DD_Complete_All(int slotID)
    {
        DD_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.DD_CactusJuice, BiomeName.DustyDesert);
        CompleteQuest(slotID, QuestName.DD_Rain, BiomeName.DustyDesert);
        CompleteQuest(slotID, QuestName.DD_Battery, BiomeName.DustyDesert);
        CompleteQuest(slotID, QuestName.DD_Promise, BiomeName.DustyDesert);
        Save();
    }

    /// <summary>
    /// Sets the main quest for Dusty Desert. The guard ensures the slot's biome and landing keys
    /// exist before the quest is selected.
    /// </summary>
    public static void DD_Select_CactusJuice(int slotID)
    {
        DD_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.DD_CactusJuice, BiomeName.DustyDesert);
        Save();
    }

    public static void DD_Select_Rain(int slotID)
    {
        DD_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.DD_Rain, BiomeName.DustyDesert);
        Save();
    }

    public static void DD_Select_Battery(int slotID)
    {
        DD_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.DD_Battery, BiomeName.DustyDesert);
        Save();
    }

    public static void DD_Select_Promise(int slotID)
    {
        DD_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.DD_Promise, BiomeName.DustyDesert);
        Save();
    }

    /// <summary>
    /// Dusty Desert Usual preset. It also marks the car as restored and its dialogue as complete,
    /// the finished state of the car sequence.
    /// </summary>
    public static void DD_Usual(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Wipes before the desert keys are written, so a restored car from an earlier run does not
        // survive unless this preset sets it again.
        ClearSlot(slotID, clearSlot);
        // After this call the tutorial state is Complete, the reminder skip count is -1 and co-op
        // is Unlocked.
        ClearSharedKeys(slotID);

        // Local State
        DD_ClearSharedKeys(slotID);
        // Slot fetched once and reused for the three landing fields below.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.dd.landing.sceneState = DDL_SceneState.Usual;
        // Restored car and Complete dialogue are set together here and in DD_MeetChameleon.
        // DD_Arrival sets the opposite pair.
        slot.persistentBiomeData.dd.landing.carRestored = true;
        slot.persistentBiomeData.dd.landing.carDialogueState = DDL_CarDialogueState.Complete;

        // Additional States
        UpdateShopItems(slotID, BiomeName.DustyDesert);
        // Unlocks travel book content up to the biome before Dusty Desert, matching the other
        // Usual presets.
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.DustyDesert));

        // Save
        Save();
    }

    /// <summary>
    /// Sets the desert challenge state instead of a landing state, and fills no shop items and no
    /// travel book content.
    /// </summary>
    public static void DD_Search(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Runs before DD_ClearSharedKeys, which also resets challenge.isComplete to false, so
        // Search always starts from an unfinished challenge.
        ClearSlot(slotID, clearSlot);
        // Co-op access and tutorial keys are set the same way as in the other presets, even though
        // the target state is a challenge scene.
        ClearSharedKeys(slotID);

        // Local State
        DD_ClearSharedKeys(slotID);
        // Only the challenge state is written; the landing scene state keeps whatever value the
        // wipe or earlier play left there.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.dd.challenge.state = DDE_SceneState.Search;

        // Save
        Save();
    }

    /// <summary>
    /// Desert arrival: the car is not restored, its dialogue is reset to Init, and the Ghost car is
    /// unlocked and equipped.
    /// </summary>
    public static void DD_Arrival(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Clearing is optional, but the car fields below are written either way, so they are
        // always reset.
        ClearSlot(slotID, clearSlot);
        // Shared reset, identical to the other presets, before the biome-specific keys.
        ClearSharedKeys(slotID);

        // Local State
        DD_ClearSharedKeys(slotID);
        // The three landing fields describe the point before the car sequence starts.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.dd.landing.sceneState = DDL_SceneState.Arrival;
        slot.persistentBiomeData.dd.landing.carRestored = false;
        slot.persistentBiomeData.dd.landing.carDialogueState = DDL_CarDialogueState.Init;

        // Additional States
        UpdateShopItems(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.DustyDesert));
        // SelectCar temporarily switches the active slot, loads the Dusty Desert items, unlocks
        // Ghost and equips it, then switches back to the slot that was active before.
        SelectCar(slotID, CarName.Ghost, BiomeName.DustyDesert);

        // Save
        Save();
    }

    /// <summary>
    /// Writes only the landing scene state. The car fields, biome and flags stay as they were, so
    /// this suits a slot that is already in the desert.
    /// </summary>
    public static void DD_Arrival_No_Clear(int slotID, bool selectSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);

        // Local State
        SaveManager.I.GetSlot(slotID).persistentBiomeData.dd.landing.sceneState = DDL_SceneState.Arrival;

        // Save
        Save();
    }

    /// <summary>
    /// Same data as DD_Usual except the scene state ChameleonMeet. The car is restored and its
    /// dialogue complete.
    /// </summary>
    public static void DD_MeetChameleon(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Wipe first, so the Chameleon meeting is reached from a clean slot unless clearSlot is
        // false.
        ClearSlot(slotID, clearSlot);
        // Shared common keys, reapplied after the wipe.
        ClearSharedKeys(slotID);

        // Local State
        DD_ClearSharedKeys(slotID);
        // Reused slot reference for the three landing writes.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.dd.landing.sceneState = DDL_SceneState.ChameleonMeet;
        slot.persistentBiomeData.dd.landing.carRestored = true;
        // The car sequence is marked as finished, as in DD_Usual.
        slot.persistentBiomeData.dd.landing.carDialogueState = DDL_CarDialogueState.Complete;

        // Additional States
        UpdateShopItems(slotID, BiomeName.DustyDesert);
        // Travel book content up to the previous biome, matching DD_Usual.
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.DustyDesert));

        // Save
        Save();
    }

    /// <summary>
    /// Desert guard used by the complete and select helpers.
    /// </summary>
    public static void DD_UsualIfOtherBiome(int slotID)
    {
        // Biome read from the slot; it is compared only for equality with DustyDesert.
        BiomeName currentBiomeName = GetCurrentBiomeName(slotID);
        if (currentBiomeName != BiomeName.DustyDesert)
        {
            // Default arguments select and clear the slot, then save.
            DD_Usual(slotID);
        }
    }

    /// <summary>
    /// Sets the biome to Dusty Desert, marks the desert challenge as not complete, and raises six
    /// mirage flags: the Swamp set without puya.
    /// </summary>
    private static void DD_ClearSharedKeys(int slotID)
    {
        SetCurrentBiomeName(slotID, BiomeName.DustyDesert);
        var slot = SaveManager.I.GetSlot(slotID);
        // Every desert preset goes through here, so each one resets the challenge completion,
        // including presets that did not clear the slot.
        slot.persistentBiomeData.dd.challenge.isComplete = false;
        slot.mirageStorage.giant = true;
        slot.mirageStorage.mountain = true;
        slot.mirageStorage.deer = true;
        slot.mirageStorage.whale = true;
        slot.mirageStorage.giantEyes = true;
        slot.mirageStorage.heart = true;
    }

////////////////////////////////////////////////////////
// Kele City
////////////////////////////////////////////////////////
    public static void KC_Complete_MushroomJuice(int slotID)
    {
        // Kele City guard: the slot is rebuilt through KC_Usual when it is in another biome.
        KC_UsualIfOtherBiome(slotID);
        // Marks the quest complete in the Kele City quest context.
        CompleteQuest(slotID, QuestName.KC_MushroomJuice, BiomeName.KeleCity);
        Save();
    }

    public static void KC_Complete_Spices(int slotID)
    {
        KC_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.KC_Spices, BiomeName.KeleCity);
        Save();
    }

    public static void KC_Complete_BeetleSlime(int slotID)
    {
        KC_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.KC_BeetleSlime, BiomeName.KeleCity);
        Save();
    }

    public static void KC_Complete_Guano(int slotID)
    {
        KC_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.KC_Guano, BiomeName.KeleCity);
        Save();
    }

    /// <summary>
    /// Completes all four Kele City quests one after another on the same quest storage.
    /// </summary>
    public static void KC_Complete_All(int slotID)
    {
        KC_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.KC_MushroomJuice, BiomeName.KeleCity);
        CompleteQuest(slotID, QuestName.KC_Spices, BiomeName.KeleCity);
        CompleteQuest(slotID, QuestName.KC_BeetleSlime, BiomeName.KeleCity);
        CompleteQuest(slotID, QuestName.KC_Guano, BiomeName.KeleCity);
        Save();
    }

    /// <summary>
    /// Makes the quest the main quest after the guard has put the slot into Kele City.
    /// </summary>
    public static void KC_Select_MushroomJuice(int slotID)
    {
        KC_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.KC_MushroomJuice, BiomeName.KeleCity);
        Save();
    }

    public static void KC_Select_Spices(int slotID)
    {
        KC_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.KC_Spices, BiomeName.KeleCity);
        Save();
    }

    public static void KC_Select_BeetleSlime(int slotID)
    {
        KC_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.KC_BeetleSlime, BiomeName.KeleCity);
        Save();
    }

    public static void KC_Select_Guano(int slotID)
    {
        KC_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.KC_Guano, BiomeName.KeleCity);
        Save();
    }

    /// <summary>
    /// Kele City Usual preset. It also equips the Ghost car, loaded with Kele City items.
    /// </summary>
    public static void KC_Usual(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Clearing precedes the city keys, so nothing from another biome survives this preset when
        // clearSlot is true.
        ClearSlot(slotID, clearSlot);
        // Shared common keys, reapplied after the wipe.
        ClearSharedKeys(slotID);

        // Local State
        KC_ClearSharedKeys(slotID);
        // The landing scene state is set to Usual.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.kc.landing.sceneState = KCL_SceneState.Usual;

        // Additional States
        UpdateShopItems(slotID, BiomeName.KeleCity);
        // Travel book content up to the biome before Kele City.
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.KeleCity));
        // Done after UpdateShopItems, because both write the slot's item storage and the car must
        // be unlocked and equipped on top of the opened items.
        SelectCar(slotID, CarName.Ghost, BiomeName.KeleCity);

        // Save
        Save();
    }

    /// <summary>
    /// Arrival in Kele City: the shop is filled through the previous biome and no car is selected.
    /// </summary>
    public static void KC_Arrival(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe of the slot.
        ClearSlot(slotID, clearSlot);
        // Common keys, including co-op access mirrored to CoopManager while playing.
        ClearSharedKeys(slotID);

        // Local State
        KC_ClearSharedKeys(slotID);
        // Only the Kele City landing state is written.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.kc.landing.sceneState = KCL_SceneState.Arrival;

        // Additional States
        UpdateShopItems(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.KeleCity));

        // Save
        Save();
    }

    /// <summary>
    /// Scene-state-only variant for a slot that is already in Kele City.
    /// </summary>
    public static void KC_Arrival_No_Clear(int slotID, bool selectSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);

        // Local State
        SaveManager.I.GetSlot(slotID).persistentBiomeData.kc.landing.sceneState = KCL_SceneState.Arrival;

        // Save
        Save();
    }

    /// <summary>
    /// Usual Kele City state plus a tic-tac-toe board that is one move from a win for X.
    /// PetServer.Lock is called on Robot.
    /// </summary>
    public static void KC_UnlockRobot(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        KC_ClearSharedKeys(slotID);
        // Uses the Usual landing state; the Robot-specific data comes from the steps below.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.kc.landing.sceneState = KCL_SceneState.Usual;

        // Additional States
        LockPet(slotID, PetName.Robot);
        // Stores the unfinished board built by SetWinningTicTacToeBoard, in Easy mode.
        SetWinningTicTacToeBoard(slotID);
        UpdateShopItems(slotID, BiomeName.KeleCity);
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.KeleCity));
        // Ghost car equipped as in KC_Usual.
        SelectCar(slotID, CarName.Ghost, BiomeName.KeleCity);

        // Save
        Save();
    }

    /// <summary>
    /// Kele City guard for the helper methods.
    /// </summary>
    public static void KC_UsualIfOtherBiome(int slotID)
    {
        // Current biome of the slot.
        BiomeName currentBiomeName = GetCurrentBiomeName(slotID);
        if (currentBiomeName != BiomeName.KeleCity)
        {
            // Full default rebuild: select, clear, then save.
            KC_Usual(slotID);
        }
    }

    /// <summary>
    /// Sets the biome to Kele City and raises five mirage flags: the desert set without heart.
    /// </summary>
    private static void KC_ClearSharedKeys(int slotID)
    {
        // The biome must be written here because the city guard reads it.
        SetCurrentBiomeName(slotID, BiomeName.KeleCity);
        // Only flags are raised; other flags keep their current value.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.mirageStorage.giant = true;
        slot.mirageStorage.mountain = true;
        slot.mirageStorage.deer = true;
        slot.mirageStorage.whale = true;
        slot.mirageStorage.giantEyes = true;
    }

////////////////////////////////////////////////////////
// Rocky Mountains
////////////////////////////////////////////////////////
    public static void RM_Complete_Feathers(int slotID)
    {
        // Rocky Mountains guard, then the quest completion.
        RM_UsualIfOtherBiome(slotID);
        // Completion in the Rocky Mountains quest context.
        CompleteQuest(slotID, QuestName.RM_Feathers, BiomeName.RockyMountains);
        Save();
    }

    public static void RM_Complete_Sticks(int slotID)
    {
        RM_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.RM_Sticks, BiomeName.RockyMountains);
        Save();
    }

    public static void RM_Complete_BlackSlime(int slotID)
    {
        RM_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.RM_BlackSlime, BiomeName.RockyMountains);
        Save();
    }

    public static void RM_Complete_Salt(int slotID)
    {
        RM_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.RM_Salt, BiomeName.RockyMountains);
        Save();
    }

    /// <summary>
    /// Completes all four Rocky Mountains main quests. RM_Flowers is not among them; it is handled
    /// by the side-quest and goat presets.
    /// </summary>
    public static void RM_Complete_All(int slotID)
    {
        RM_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.RM_Feathers, BiomeName.RockyMountains);
        CompleteQuest(slotID, QuestName.RM_Sticks, BiomeName.RockyMountains);
        CompleteQuest(slotID, QuestName.RM_BlackSlime, BiomeName.RockyMountains);
        CompleteQuest(slotID, QuestName.RM_Salt, BiomeName.RockyMountains);
        Save();
    }

    /// <summary>
    /// Selects the main quest once the slot is in Rocky Mountains.
    /// </summary>
    public static void RM_Select_Feathers(int slotID)
    {
        RM_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.RM_Feathers, BiomeName.RockyMountains);
        Save();
    }

    public static void RM_Select_Sticks(int slotID)
    {
        RM_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.RM_Sticks, BiomeName.RockyMountains);
        Save();
    }

    public static void RM_Select_BlackSlime(int slotID)
    {
        RM_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.RM_BlackSlime, BiomeName.RockyMountains);
        Save();
    }

    public static void RM_Select_Salt(int slotID)
    {
        RM_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.RM_Salt, BiomeName.RockyMountains);
        Save();
    }

    /// <summary>
    /// Rocky Mountains Usual preset. It shows the flower counter, resets the flower race progress
    /// and selects the flowers side quest.
    /// </summary>
    public static void RM_Usual(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe before the mountain keys.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        RM_ClearSharedKeys(slotID);
        // One slot reference for the three writes below.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.rm.landing.sceneState = RML_SceneState.Usual;
        // The flower counter is enabled in this preset and in RM_UnlockGoat.
        slot.persistentBiomeData.rm.landing.hasFlowerCounter = true;
        // A mask of 0 means no flower has been recorded as done, whatever bit layout the race
        // uses.
        slot.persistentBiomeData.rm.race.flowersDoneMask = 0;

        // Additional States
        SelectSideQuest(slotID, QuestName.RM_Flowers, BiomeName.RockyMountains);
        // Shop items opened for every biome through Rocky Mountains.
        UpdateShopItems(slotID, BiomeName.RockyMountains);
        // Travel book content up to the biome before Rocky Mountains.
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.RockyMountains));

        // Save
        Save();
    }

    /// <summary>
    /// Arrival variant: no flower counter, no side quest, and shop items only through the previous
    /// biome.
    /// </summary>
    public static void RM_Arrival(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        RM_ClearSharedKeys(slotID);
        // Only the landing state is set.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.rm.landing.sceneState = RML_SceneState.Arrival;

        // Additional States
        UpdateShopItems(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.RockyMountains));

        // Save
        Save();
    }

    /// <summary>
    /// Scene-state-only variant for a slot already in Rocky Mountains.
    /// </summary>
    public static void RM_Arrival_No_Clear(int slotID, bool selectSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);

        // Local State
        SaveManager.I.GetSlot(slotID).persistentBiomeData.rm.landing.sceneState = RML_SceneState.Arrival;

        // Save
        Save();
    }

    /// <summary>
    /// Meeting the goat: the GoatMeet landing state with the Usual shop and travel book setup, but
    /// without the flower counter or side quest.
    /// </summary>
    public static void RM_MeetGoat(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        RM_ClearSharedKeys(slotID);
        // Only the landing state distinguishes this from a plain mountain slot.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.rm.landing.sceneState = RML_SceneState.GoatMeet;

        // Additional States
        UpdateShopItems(slotID, BiomeName.RockyMountains);
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.RockyMountains));

        // Save
        Save();
    }

    /// <summary>
    /// The GoatUnlock state. The flower counter is shown, RM_Flowers is completed and
    /// PetServer.Lock is called on Goat.
    /// </summary>
    public static void RM_UnlockGoat(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        RM_ClearSharedKeys(slotID);
        // Slot reference for the two landing writes.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.rm.landing.sceneState = RML_SceneState.GoatUnlock;
        // The flower race mask is not reset here, unlike in RM_Usual.
        slot.persistentBiomeData.rm.landing.hasFlowerCounter = true;

        // Additional States
        LockPet(slotID, PetName.Goat);
        // Completes the flowers side quest directly, without selecting it first.
        CompleteQuest(slotID, QuestName.RM_Flowers, BiomeName.RockyMountains);
        UpdateShopItems(slotID, BiomeName.RockyMountains);
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.RockyMountains));

        // Save
        Save();
    }

    /// <summary>
    /// Rocky Mountains guard.
    /// </summary>
    public static void RM_UsualIfOtherBiome(int slotID)
    {
        // Stored biome of the slot.
        BiomeName currentBiomeName = GetCurrentBiomeName(slotID);
        if (currentBiomeName != BiomeName.RockyMountains)
        {
            // Default rebuild with select and clear.
            RM_Usual(slotID);
        }
    }

    /// <summary>
    /// Sets the biome to Rocky Mountains and raises four mirage flags: giant, mountain, deer and
    /// whale.
    /// </summary>
    private static void RM_ClearSharedKeys(int slotID)
    {
        // Read by RM_UsualIfOtherBiome.
        SetCurrentBiomeName(slotID, BiomeName.RockyMountains);
        var slot = SaveManager.I.GetSlot(slotID);
        slot.mirageStorage.giant = true;
        slot.mirageStorage.mountain = true;
        slot.mirageStorage.deer = true;
        slot.mirageStorage.whale = true;
    }

////////////////////////////////////////////////////////
// Steppe
////////////////////////////////////////////////////////
    public static void ST_Complete_Billboards(int slotID)
    {
        // Steppe guard, then the completion.
        ST_UsualIfOtherBiome(slotID);
        // Completion in the Steppe quest context.
        CompleteQuest(slotID, QuestName.ST_Billboards, BiomeName.Steppe);
        Save();
    }

    public static void ST_Complete_Dew(int slotID)
    {
        ST_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.ST_Dew, BiomeName.Steppe);
        Save();
    }

    public static void ST_Complete_Hat(int slotID)
    {
        ST_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.ST_Hat, BiomeName.Steppe);
        Save();
    }

    public static void ST_Complete_Pants(int slotID)
    {
        ST_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.ST_Pants, BiomeName.Steppe);
        Save();
    }

    /// <summary>
    /// Completes the four Steppe quests in order.
    /// </summary>
    public static void ST_Complete_All(int slotID)
    {
        ST_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.ST_Billboards, BiomeName.Steppe);
        CompleteQuest(slotID, QuestName.ST_Dew, BiomeName.Steppe);
        CompleteQuest(slotID, QuestName.ST_Hat, BiomeName.Steppe);
        CompleteQuest(slotID, QuestName.ST_Pants, BiomeName.Steppe);
        Save();
    }

    /// <summary>
    /// Selects a Steppe main quest after the guard.
    /// </summary>
    public static void ST_Select_Billboards(int slotID)
    {
        ST_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.ST_Billboards, BiomeName.Steppe);
        Save();
    }

    public static void ST_Select_Dew(int slotID)
    {
        ST_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.ST_Dew, BiomeName.Steppe);
        Save();
    }

    public static void ST_Select_Hat(int slotID)
    {
        ST_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.ST_Hat, BiomeName.Steppe);
        Save();
    }

    public static void ST_Select_Pants(int slotID)
    {
        ST_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.ST_Pants, BiomeName.Steppe);
        Save();
    }

    /// <summary>
    /// Steppe Usual preset, with landing state, shop items and travel book content only.
    /// </summary>
    public static void ST_Usual(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        ST_ClearSharedKeys(slotID);
        // Steppe landing state Usual.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.st.landing.sceneState = STL_SceneState.Usual;

        // Additional States
        UpdateShopItems(slotID, BiomeName.Steppe);
        // Travel book content up to the biome before Steppe.
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.Steppe));

        // Save
        Save();
    }

    /// <summary>
    /// Steppe arrival: shop items only through the previous biome, and no travel book content.
    /// </summary>
    public static void ST_Arrival(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        ST_ClearSharedKeys(slotID);
        // Steppe landing state Arrival.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.st.landing.sceneState = STL_SceneState.Arrival;

        // Additional States
        UpdateShopItems(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.Steppe));

        // Save
        Save();
    }

    /// <summary>
    /// Scene-state-only variant for a slot already in the Steppe.
    /// </summary>
    public static void ST_Arrival_No_Clear(int slotID, bool selectSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);

        // Local State
        SaveManager.I.GetSlot(slotID).persistentBiomeData.st.landing.sceneState = STL_SceneState.Arrival;

        // Save
        Save();
    }

    /// <summary>
    /// The FoxUnlock state: the Walkman dialogue is marked not done, PetServer.Lock is called on
    /// Fox and the Walkman art is unlocked.
    /// </summary>
    public static void ST_UnlockFox(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        ST_ClearSharedKeys(slotID);
        // Slot reference for the two landing writes.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.st.landing.sceneState = STL_SceneState.FoxUnlock;
        // UnlockAndSelectPetInternal sets this flag to true for Fox, so this preset and that path
        // leave it with opposite values.
        slot.persistentBiomeData.st.landing.walkmanDialogueComplete = false;

        // Additional States
        LockPet(slotID, PetName.Fox);
        // UnlockArt also calls LockPet on Fox and then saves, so Save runs here before the end of
        // the preset, and again at the end.
        UnlockArt(slotID, ArtName.Walkman);
        UpdateShopItems(slotID, BiomeName.Steppe);
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.Steppe));

        // Save
        Save();
    }

    /// <summary>
    /// Steppe guard.
    /// </summary>
    public static void ST_UsualIfOtherBiome(int slotID)
    {
        // Stored biome of the slot.
        BiomeName currentBiomeName = GetCurrentBiomeName(slotID);
        if (currentBiomeName != BiomeName.Steppe)
        {
            // Default rebuild.
            ST_Usual(slotID);
        }
    }

    /// <summary>
    /// Sets the biome to Steppe and raises three mirage flags: giant, mountain and deer.
    /// </summary>
    private static void ST_ClearSharedKeys(int slotID)
    {
        // Read by ST_UsualIfOtherBiome.
        SetCurrentBiomeName(slotID, BiomeName.Steppe);
        var slot = SaveManager.I.GetSlot(slotID);
        slot.mirageStorage.giant = true;
        slot.mirageStorage.mountain = true;
        slot.mirageStorage.deer = true;
    }

////////////////////////////////////////////////////////
// Green Forest
////////////////////////////////////////////////////////
    public static void GF_Complete_Fawns(int slotID)
    {
        // Green Forest guard, then the completion.
        GF_UsualIfOtherBiome(slotID);
        // Completion in the Green Forest quest context.
        CompleteQuest(slotID, QuestName.GF_Fawns, BiomeName.GreenForest);
        Save();
    }

    public static void GF_Complete_Frogs(int slotID)
    {
        GF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.GF_Frogs, BiomeName.GreenForest);
        Save();
    }

    public static void GF_Complete_BearHouses(int slotID)
    {
        GF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.GF_BearHouses, BiomeName.GreenForest);
        Save();
    }

    public static void GF_Complete_Hares(int slotID)
    {
        GF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.GF_Hares, BiomeName.GreenForest);
        Save();
    }

    /// <summary>
    /// Completes the four Green Forest quests.
    /// </summary>
    public static void GF_Complete_All(int slotID)
    {
        GF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.GF_Fawns, BiomeName.GreenForest);
        CompleteQuest(slotID, QuestName.GF_Frogs, BiomeName.GreenForest);
        CompleteQuest(slotID, QuestName.GF_BearHouses, BiomeName.GreenForest);
        CompleteQuest(slotID, QuestName.GF_Hares, BiomeName.GreenForest);
        Save();
    }

    /// <summary>
    /// Selects a Green Forest main quest.
    /// </summary>
    public static void GF_Select_Fawns(int slotID)
    {
        GF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.GF_Fawns, BiomeName.GreenForest);
        Save();
    }

    public static void GF_Select_Frogs(int slotID)
    {
        GF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.GF_Frogs, BiomeName.GreenForest);
        Save();
    }

    public static void GF_Select_BearHouses(int slotID)
    {
        GF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.GF_BearHouses, BiomeName.GreenForest);
        Save();
    }

    public static void GF_Select_Hares(int slotID)
    {
        GF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.GF_Hares, BiomeName.GreenForest);
        Save();
    }

    /// <summary>
    /// Green Forest Usual preset. It leaves the deer mirage flag false.
    /// </summary>
    public static void GF_Usual(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        GF_ClearSharedKeys(slotID);
        // Slot reference for the landing and mirage writes below.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.gf.landing.sceneState = GFL_SceneState.Usual;
        slot.mirageStorage.giant = true;
        // Lowered after GF_ClearSharedKeys, which does not set deer. On an uncleared slot this
        // turns off a deer flag raised earlier. Only GF_UnlockFerret and unlocking the Ferret pet
        // raise it again in this class.
        slot.mirageStorage.deer = false;

        // Additional States
        UpdateShopItems(slotID, BiomeName.GreenForest);
        // Travel book content up to the biome before Green Forest.
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.GreenForest));

        // Save
        Save();
    }

    /// <summary>
    /// Green Forest arrival: deer lowered, and shop items only through the previous biome.
    /// </summary>
    public static void GF_Arrival(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        GF_ClearSharedKeys(slotID);
        // Slot reference for the landing state and mirage writes.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.gf.landing.sceneState = GFL_SceneState.Arrival;
        // Deer is kept false in every Green Forest preset except GF_UnlockFerret.
        slot.mirageStorage.deer = false;

        // Additional States
        UpdateShopItems(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.GreenForest));

        // Save
        Save();
    }

    /// <summary>
    /// Unlike the other No_Clear presets, this one also lowers the deer flag. It still leaves the
    /// biome name and the other flags as they are.
    /// </summary>
    public static void GF_Arrival_No_Clear(int slotID, bool selectSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);

        // Local State
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.gf.landing.sceneState = GFL_SceneState.Arrival;
        // Written on the uncleared slot, so a deer flag left from later biomes is turned off.
        slot.mirageStorage.deer = false;

        // Save
        Save();
    }

    /// <summary>
    /// The FerretMeet landing state with Usual shop items and travel book content, and deer kept
    /// false.
    /// </summary>
    public static void GF_MeetFerret(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        GF_ClearSharedKeys(slotID);
        // Slot reference.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.gf.landing.sceneState = GFL_SceneState.FerretMeet;
        // Deer stays false until the ferret unlock.
        slot.mirageStorage.deer = false;

        // Additional States
        UpdateShopItems(slotID, BiomeName.GreenForest);
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.GreenForest));

        // Save
        Save();
    }

    /// <summary>
    /// Uses the Usual landing state with the deer flag raised, and calls PetServer.Lock on Ferret.
    /// </summary>
    public static void GF_UnlockFerret(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        GF_ClearSharedKeys(slotID);
        // Slot reference.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.gf.landing.sceneState = GFL_SceneState.Usual;
        // The only Green Forest preset that raises deer, matching the Ferret case in
        // UnlockAndSelectPetInternal.
        slot.mirageStorage.deer = true;

        // Additional States
        LockPet(slotID, PetName.Ferret);
        UpdateShopItems(slotID, BiomeName.GreenForest);
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.GreenForest));

        // Save
        Save();
    }

    /// <summary>
    /// Green Forest guard.
    /// </summary>
    public static void GF_UsualIfOtherBiome(int slotID)
    {
        // Stored biome of the slot.
        BiomeName currentBiomeName = GetCurrentBiomeName(slotID);
        if (currentBiomeName != BiomeName.GreenForest)
        {
            // Default rebuild.
            GF_Usual(slotID);
        }
    }

    /// <summary>
    /// Sets the biome to Green Forest and raises two mirage flags, giant and mountain. Deer is
    /// handled by each Green Forest preset on its own.
    /// </summary>
    private static void GF_ClearSharedKeys(int slotID)
    {
        SetCurrentBiomeName(slotID, BiomeName.GreenForest);
        var slot = SaveManager.I.GetSlot(slotID);
        slot.mirageStorage.giant = true;
        slot.mirageStorage.mountain = true;
    }

////////////////////////////////////////////////////////
// Winter Forest
////////////////////////////////////////////////////////
    public static void WF_Complete_Ashberries(int slotID)
    {
        // Winter Forest guard, then the completion.
        WF_UsualIfOtherBiome(slotID);
        // Completion in the Winter Forest quest context.
        CompleteQuest(slotID, QuestName.WF_Ashberries, BiomeName.WinterForest);
        Save();
    }

    public static void WF_Complete_Sleepers(int slotID)
    {
        WF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.WF_Sleepers, BiomeName.WinterForest);
        Save();
    }

    public static void WF_Complete_Snowmen(int slotID)
    {
        WF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.WF_Snowmen, BiomeName.WinterForest);
        Save();
    }

    public static void WF_Complete_Hares(int slotID)
    {
        WF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.WF_Hares, BiomeName.WinterForest);
        Save();
    }

    /// <summary>
    /// Completes the four Winter Forest quests, in an order that differs from the individual
    /// methods. Each call only adds a completion, so the order makes no difference to the final
    /// set.
    /// </summary>
    public static void WF_Complete_All(int slotID)
    {
        WF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.WF_Snowmen, BiomeName.WinterForest);
        CompleteQuest(slotID, QuestName.WF_Sleepers, BiomeName.WinterForest);
        CompleteQuest(slotID, QuestName.WF_Ashberries, BiomeName.WinterForest);
        CompleteQuest(slotID, QuestName.WF_Hares, BiomeName.WinterForest);
        Save();
    }

    /// <summary>
    /// Selects a Winter Forest main quest.
    /// </summary>
    public static void WF_Select_Ashberries(int slotID)
    {
        WF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.WF_Ashberries, BiomeName.WinterForest);
        Save();
    }

    public static void WF_Select_Sleepers(int slotID)
    {
        WF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.WF_Sleepers, BiomeName.WinterForest);
        Save();
    }

    public static void WF_Select_Snowmen(int slotID)
    {
        WF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.WF_Snowmen, BiomeName.WinterForest);
        Save();
    }

    public static void WF_Select_Hares(int slotID)
    {
        WF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.WF_Hares, BiomeName.WinterForest);
        Save();
    }

    /// <summary>
    /// Winter Forest Usual preset. It shows the blueberry counter and selects the blueberries side
    /// quest.
    /// </summary>
    public static void WF_Usual(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        WF_ClearSharedKeys(slotID);
        // Slot reference.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.wf.landing.sceneState = WFL_SceneState.Usual;
        // The counter is also shown by WF_UnlockOwl, but not by the Arrival or MeetOwl presets.
        slot.persistentBiomeData.wf.landing.hasBlueberryCounter = true;

        // Additional States
        SelectSideQuest(slotID, QuestName.WF_Blueberries, BiomeName.WinterForest);
        // Shop items for all biomes through Winter Forest.
        UpdateShopItems(slotID, BiomeName.WinterForest);
        // Travel book content up to the biome before Winter Forest.
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.WinterForest));

        // Save
        Save();
    }

    /// <summary>
    /// Winter Forest arrival: no counter, no side quest, and shop items through the previous biome.
    /// </summary>
    public static void WF_Arrival(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        WF_ClearSharedKeys(slotID);
        // Landing state only.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.wf.landing.sceneState = WFL_SceneState.Arrival;

        // Additional States
        UpdateShopItems(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.WinterForest));

        // Save
        Save();
    }

    /// <summary>
    /// Unlike the other _No_Clear presets, this one takes clearSlot; by default the slot is kept,
    /// and ClearSharedKeys is skipped.
    /// </summary>
    public static void WF_Arrival_No_Clear(int slotID, bool selectSlot = true, bool clearSlot = false)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Default false, so the slot is kept. With clearSlot true, the slot is wiped and only the
        // landing state is written back, with no common keys or biome name.
        ClearSlot(slotID, clearSlot);

        // Local State
        SaveManager.I.GetSlot(slotID).persistentBiomeData.wf.landing.sceneState = WFL_SceneState.Arrival;

        // Save
        Save();
    }

    /// <summary>
    /// The OwlMeet landing state with the Usual shop items and travel book content.
    /// </summary>
    public static void WF_MeetOwl(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        WF_ClearSharedKeys(slotID);
        // Only the landing state differs from a plain Winter Forest slot, apart from the missing
        // counter and side quest.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.wf.landing.sceneState = WFL_SceneState.OwlMeet;

        // Additional States
        UpdateShopItems(slotID, BiomeName.WinterForest);
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.WinterForest));

        // Save
        Save();
    }

    /// <summary>
    /// The OwlUnlock state: the blueberry counter is shown, the blueberries quest is completed and
    /// PetServer.Lock is called on Owl.
    /// </summary>
    public static void WF_UnlockOwl(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        WF_ClearSharedKeys(slotID);
        // Slot reference.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.wf.landing.sceneState = WFL_SceneState.OwlUnlock;
        slot.persistentBiomeData.wf.landing.hasBlueberryCounter = true;

        // Additional States
        CompleteQuest(slotID, QuestName.WF_Blueberries, BiomeName.WinterForest);
        // Calls PetServer.Lock for Owl.
        LockPet(slotID, PetName.Owl);
        UpdateShopItems(slotID, BiomeName.WinterForest);
        UnlockTravelBookContent(slotID, BiomeHelper.GetPreviousBiomeName(BiomeName.WinterForest));

        // Save
        Save();
    }

    /// <summary>
    /// Winter Forest guard.
    /// </summary>
    public static void WF_UsualIfOtherBiome(int slotID)
    {
        // Stored biome of the slot.
        BiomeName currentBiomeName = GetCurrentBiomeName(slotID);
        if (currentBiomeName != BiomeName.WinterForest)
        {
            // Default rebuild.
            WF_Usual(slotID);
        }
    }

    /// <summary>
    /// Sets the biome to Winter Forest and raises only the giant mirage flag.
    /// </summary>
    private static void WF_ClearSharedKeys(int slotID)
    {
        SetCurrentBiomeName(slotID, BiomeName.WinterForest);
        SaveManager.I.GetSlot(slotID).mirageStorage.giant = true;
    }

////////////////////////////////////////////////////////
// Night Forest
////////////////////////////////////////////////////////
    public static void NF_Complete_Mushrooms(int slotID)
    {
        // Night Forest guard, then the completion. This guard also checks the tutorial state.
        NF_UsualIfOtherBiome(slotID);
        // Completion in the Night Forest quest context.
        CompleteQuest(slotID, QuestName.NF_Mushrooms, BiomeName.NightForest);
        Save();
    }

    public static void NF_Complete_RareTrees(int slotID)
    {
        NF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.NF_RareTrees, BiomeName.NightForest);
        Save();
    }

    public static void NF_Complete_DeadTrees(int slotID)
    {
        NF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.NF_DeadTrees, BiomeName.NightForest);
        Save();
    }

    public static void NF_Complete_Saplings(int slotID)
    {
        NF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.NF_Saplings, BiomeName.NightForest);
        Save();
    }

    /// <summary>
    /// Completes the four Night Forest quests.
    /// </summary>
    public static void NF_Complete_All(int slotID)
    {
        NF_UsualIfOtherBiome(slotID);
        CompleteQuest(slotID, QuestName.NF_Mushrooms, BiomeName.NightForest);
        CompleteQuest(slotID, QuestName.NF_RareTrees, BiomeName.NightForest);
        CompleteQuest(slotID, QuestName.NF_DeadTrees, BiomeName.NightForest);
        CompleteQuest(slotID, QuestName.NF_Saplings, BiomeName.NightForest);
        Save();
    }

    /// <summary>
    /// Selects a Night Forest main quest.
    /// </summary>
    public static void NF_Select_Mushrooms(int slotID)
    {
        NF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.NF_Mushrooms, BiomeName.NightForest);
        Save();
    }

    public static void NF_Select_RareTrees(int slotID)
    {
        NF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.NF_RareTrees, BiomeName.NightForest);
        Save();
    }

    public static void NF_Select_DeadTrees(int slotID)
    {
        NF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.NF_DeadTrees, BiomeName.NightForest);
        Save();
    }

    public static void NF_Select_Saplings(int slotID)
    {
        NF_UsualIfOtherBiome(slotID);
        SelectMainQuest(slotID, QuestName.NF_Saplings, BiomeName.NightForest);
        Save();
    }

    /// <summary>
    /// Night Forest Usual preset. It fills shop items but unlocks no travel book content and raises
    /// no mirage flags.
    /// </summary>
    public static void NF_Usual(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Sets the tutorial state to Complete, which NF_UsualIfOtherBiome relies on to stop
        // rebuilding the slot.
        ClearSharedKeys(slotID);

        // Local State
        NF_ClearSharedKeys(slotID);
        // Slot reference for the landing write.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.Usual;

        // Additional States
        UpdateShopItems(slotID, BiomeName.NightForest);

        // Save
        Save();
    }

    /// <summary>
    /// The ShopPresentation landing state with co-op locked. No shop items are opened.
    /// </summary>
    public static void NF_ShopPresentation(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Unlocks co-op and pushes that value to CoopManager while playing.
        ClearSharedKeys(slotID);

        // Local State
        NF_ClearSharedKeys(slotID);
        // Slot reference, reused for the co-op write below.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.ShopPresentation;

        // Additional States
        slot.coopAccess = CoopAccess.Locked;

        // Save
        Save();
    }

    /// <summary>
    /// The AfterShopPresentation state, still with co-op locked and no shop items.
    /// </summary>
    public static void NF_AfterShopPresentation(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys, unlocking co-op first.
        ClearSharedKeys(slotID);

        // Local State
        NF_ClearSharedKeys(slotID);
        // Slot reference.
        var slot = SaveManager.I.GetSlot(slotID);
        slot.persistentBiomeData.nf.landing.sceneState = NFL_SceneState.AfterShopPresentation;

        // Additional States
        slot.coopAccess = CoopAccess.Locked;

        // Save
        Save();
    }

    /// <summary>
    /// The CallboardPresentation state. Co-op stays unlocked, and no shop items are opened.
    /// </summary>
    public static void NF_CallboardPresentation(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        NF_ClearSharedKeys(slotID);
        // Landing state only.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.nf.landing.sceneState = NFL_SceneState.CallboardPresentation;

        // Save
        Save();
    }

    /// <summary>
    /// The AfterCallboardPresentation state with shop items filled through Night Forest.
    /// </summary>
    public static void NF_AfterCallboardPresentation(int slotID, bool selectSlot = true, bool clearSlot = true)
    {
        // Session State
        SelectSlot(slotID, selectSlot);
        // Optional wipe.
        ClearSlot(slotID, clearSlot);
        // Common keys.
        ClearSharedKeys(slotID);

        // Local State
        NF_ClearSharedKeys(slotID);
        // Landing state only.
        SaveManager.I.GetSlot(slotID).persistentBiomeData.nf.landing.sceneState = NFL_SceneState.AfterCallboardPresentation;

        // Additional States
        UpdateShopItems(slotID, BiomeName.NightForest);

        // Save
        Save();
    }

    /// <summary>
    /// Unlike the other guards, this one also rebuilds the slot when the tutorial is not finished,
    /// even if the slot is already in Night Forest.
    /// </summary>
    public static void NF_UsualIfOtherBiome(int slotID)
    {
        SaveSlot data = SaveManager.I.GetSlot(slotID);
        // For example, a Night Forest slot whose tutorialState is not Complete is still rebuilt.
        // After NF_Usual, both conditions hold, so later calls skip the rebuild.
        if (data.biomeName != BiomeName.NightForest || data.tutorialState != TutorialState.Complete)
        {
            // Default rebuild with select and clear.
            NF_Usual(slotID);
        }
    }

    /// <summary>
    /// Only sets the biome; no mirage flag is raised for Night Forest.
    /// </summary>
    private static void NF_ClearSharedKeys(int slotID)
    {
        SetCurrentBiomeName(slotID, BiomeName.NightForest);
    }

////////////////////////////////////////////////////////
// Common
////////////////////////////////////////////////////////
    private static BiomeName GetCurrentBiomeName(int slotID)
    {
        // The stored biome, as read by every guard except the Night Forest one, which reads the
        // slot directly.
        return SaveManager.I.GetSlot(slotID).biomeName;
    }

    private static void SetCurrentBiomeName(int slotID, BiomeName biomeName)
    {
        // Written by each biome's shared-key helper and by nothing else in this class.
        SaveManager.I.GetSlot(slotID).biomeName = biomeName;
    }

    /// <summary>
    /// Keys reapplied by every full preset after the optional wipe.
    /// </summary>
    private static void ClearSharedKeys(int slotID)
    {
        var slot = SaveManager.I.GetSlot(slotID);
        slot.tutorialState = TutorialState.Complete;
        // The reminder skip count is set to -1 after every full preset.
        slot.taskReminderSkipCount = -1;
        slot.coopAccess = CoopAccess.Unlocked;
        // CoopManager.I is accessed only during play; outside play mode only the slot value is
        // changed.
        if (Application.isPlaying)
        {
            // Copies the slot value just written, so the running session matches the slot at this
            // point.
            CoopManager.I.access = slot.coopAccess;
        }
    }

////////////////////////////////////////////////////////
// Quest
////////////////////////////////////////////////////////
    public static void CompleteQuest(int slotID, QuestName questName, BiomeName biomeName)
    {
        // Each quest helper builds a short-lived QuestServer over the slot's storage. The result
        // is whatever the server writes into that storage.
        QuestStorage storage = SaveManager.I.GetSlot(slotID).questStorage;
        QuestServer server = new QuestServer(biomeName, storage);
        server.CompleteQuest(questName);
    }

    /// <summary>
    /// Same pattern as CompleteQuest, selecting the main quest instead.
    /// </summary>
    public static void SelectMainQuest(int slotID, QuestName questName, BiomeName biomeName)
    {
        QuestStorage storage = SaveManager.I.GetSlot(slotID).questStorage;
        QuestServer server = new QuestServer(biomeName, storage);
        server.SelectMainQuest(questName);
    }

    /// <summary>
    /// Same pattern, selecting a side quest.
    /// </summary>
    public static void SelectSideQuest(int slotID, QuestName questName, BiomeName biomeName)
    {
        QuestStorage storage = SaveManager.I.GetSlot(slotID).questStorage;
        QuestServer server = new QuestServer(biomeName, storage);
        server.SelectSideQuest(questName);
    }

////////////////////////////////////////////////////////
// Pets
////////////////////////////////////////////////////////
    public static void UnlockAllPets(int slotID)
    {
        // Unlocks and selects each pet in turn, so the pet selected last, Random, is the one left
        // selected when selection keeps a single pet. The per-pet side effects in
        // UnlockAndSelectPetInternal run for each pet.
        UnlockAndSelectPetInternal(slotID, PetName.Owl);
        UnlockAndSelectPetInternal(slotID, PetName.Ferret);
        UnlockAndSelectPetInternal(slotID, PetName.Fox);
        UnlockAndSelectPetInternal(slotID, PetName.Goat);
        UnlockAndSelectPetInternal(slotID, PetName.Robot);
        UnlockAndSelectPetInternal(slotID, PetName.Сhameleon);
        UnlockAndSelectPetInternal(slotID, PetName.Random);
        // One Save after all seven pets instead of one per pet.
        Save();
    }

    /// <summary>
    /// Public single-pet entry point that adds a Save after the internal call.
    /// </summary>
    public static void UnlockAndSelectPet(int slotID, PetName petName)
    {
        UnlockAndSelectPetInternal(slotID, petName);
        Save();
    }

    /// <summary>
    /// Unlocks every pet whose unlockInBiome comes before the given biome in enum order. For
    /// example, a pet with unlockInBiome at index 2 is unlocked for a biome at index 3, but not for
    /// one at index 2.
    /// </summary>
    public static void UnlockAllPetsBeforeGivenBiome(int slotID, BiomeName biomeName)
    {
        // An invalid biome makes the method return with nothing changed; the check is expected to
        // log the problem.
        if (!BiomeHelper.IsValidBiomeNameWithLog(biomeName))
            return;

        foreach (var petData in SaveManager.I.GetSlot(slotID).petStorage.pets.Values)
        {
            // A strict greater-than, so pets that unlock in the given biome itself are left as
            // they are.
            if (biomeName > petData.unlockInBiome)
            {
                // Save is not called here, so outside play mode the caller has to persist the
                // change.
                UnlockAndSelectPetInternal(slotID, petData.petName);
            }
        }
    }

    /// <summary>
    /// Unlocks and selects a pet through PetServer, then sets the story keys that pet's own unlock
    /// preset would have reached.
    /// </summary>
    private static void UnlockAndSelectPetInternal(int slotID, PetName petName)
    {
        SaveSlot slot = SaveManager.I.GetSlot(slotID);
        PetServer petServer = new PetServer(slot.petStorage);
        petServer.Unlock(petName);
        // Selection follows unlocking; both act on the same slot pet storage.
        petServer.Select(petName);

        switch (petName)
        {
            case PetName.Owl:
                // Mirrors WF_UnlockOwl, which also completes the blueberries quest.
                CompleteQuest(slotID, QuestName.WF_Blueberries, BiomeName.WinterForest);
                break;

            case PetName.Ferret:
                // Mirrors GF_UnlockFerret, which raises deer.
                slot.mirageStorage.deer = true;
                break;

            case PetName.Fox:
                ItemServer itemServer = new ItemServer(slot.itemStorage);
                // Calls LockArt on the Walkman art and marks the Walkman dialogue as done. The Fox
                // case writes the opposite of ST_UnlockFox, which unlocks the art and clears the
                // flag.
                itemServer.LockArt(ArtName.Walkman);
                slot.persistentBiomeData.st.landing.walkmanDialogueComplete = true;
                break;

            case PetName.Goat:
                // Mirrors RM_UnlockGoat, which also completes the flowers quest.
                CompleteQuest(slotID, QuestName.RM_Flowers, BiomeName.RockyMountains);
                break;

            case PetName.Robot:
                // Stores the finished board from SetWonTicTacToeBoard, whereas KC_UnlockRobot
                // stores the board one move from the end.
                SetWonTicTacToeBoard(slotID);
                break;
        }
    }

    /// <summary>
    /// Calls PetServer.Lock on the slot's pet storage, with no Save.
    /// </summary>
    private static void LockPet(int slotID, PetName petName)
    {
        PetServer petServer = new PetServer(SaveManager.I.GetSlot(slotID).petStorage);
        petServer.Lock(petName);
    }

////////////////////////////////////////////////////////
// Cars
////////////////////////////////////////////////////////
    public static void SelectCar(CarName carName)
    {
        SaveManager saveManager = SaveManager.I;
        int slotID = saveManager.activeSlot.slotID;
        // The items are loaded for the slot's current biome, so the same car name can apply to a
        // different item set depending on where the slot is.
        BiomeName biomeName = saveManager.activeSlot.biomeName;
        SelectCar(slotID, carName, biomeName);
        Save();
    }

    /// <summary>
    /// Equips a car on any slot by temporarily making that slot active, then restoring the slot
    /// that was active before.
    /// </summary>
    private static void SelectCar(int slotID, CarName carName, BiomeName biomeName)
    {
        SaveManager saveManager = SaveManager.I;
        // Remembered before the switch, so the caller's active slot is unchanged when the method
        // returns.
        int activeSlotID = saveManager.activeSlot.slotID;

        // Calls SaveManager directly rather than the public SelectSlot here, so switching slots
        // triggers no Save.
        saveManager.SelectSlot(slotID);
        ItemServer itemServer = new ItemServer(saveManager.GetSlot(slotID).itemStorage);
        // Loads the item set of the given biome before changing access; the unlock and the equip
        // act on that loaded set.
        itemServer.LoadItems(biomeName);
        itemServer.SetGearItemAccess(carName, ItemAccess.Unlocked);
        itemServer.EquipGearItem(carName);

        // Switches back even when slotID was already active, which then selects the same slot
        // again.
        saveManager.SelectSlot(activeSlotID);
    }

////////////////////////////////////////////////////////
// Shop
////////////////////////////////////////////////////////
    private static void UpdateShopItems(int slotID, BiomeName biomeName)
    {
        // An invalid biome adds no shop items.
        if (!BiomeHelper.IsValidBiomeNameWithLog(biomeName))
            return;

        // For example, a biome whose enum value is 3 gives a count of 4, so biomes 0 to 3 each
        // open items.
        int biomeCount = (int)biomeName + 1;
        UpdateShopItems(slotID, biomeCount);
    }

    private static void UpdateShopItems(int slotID, int count)
    {
        // The upper bound on how many biomes are processed, taken here as the number of biomes the
        // loop casts to.
        const int maxCount = 9;
        // Counts outside 1 to 9 are pulled into range: 0 becomes 1, and 12 becomes 9.
        count = Mathf.Clamp(count, 1, maxCount);

        ItemStorage itemStorage = SaveManager.I.GetSlot(slotID).itemStorage;
        ItemServer itemServer = new ItemServer(itemStorage);

        // Each pass loads one biome's items and opens one random gear item and one random look
        // item. Running the preset again can open further items.
        for (int i = 0; i < count; i++)
        {
            // Relies on the biome enum being numbered from 0 in story order.
            BiomeName biomeName = (BiomeName)i;
            itemServer.LoadItems(biomeName);
            itemServer.OpenRandomGearItem();
            itemServer.OpenRandomLookItem();
        }
    }

////////////////////////////////////////////////////////
// Art
////////////////////////////////////////////////////////
    public static void UnlockAllArts(int slotID)
    {
        // Unlocks all seven arts in a fixed order. Unlocking Walkman also calls LockPet on Fox.
        UnlockArtInternal(slotID, ArtName.Bell);
        UnlockArtInternal(slotID, ArtName.Map);
        UnlockArtInternal(slotID, ArtName.Jar);
        UnlockArtInternal(slotID, ArtName.Walkman);
        UnlockArtInternal(slotID, ArtName.Meteorite);
        UnlockArtInternal(slotID, ArtName.Skull);
        UnlockArtInternal(slotID, ArtName.Firework);
        // One Save after all arts.
        Save();
    }

    /// <summary>
    /// Public single-art entry point with a Save.
    /// </summary>
    public static void UnlockArt(int slotID, ArtName artName)
    {
        UnlockArtInternal(slotID, artName);
        Save();
    }

    /// <summary>
    /// Cumulative unlock: each listed biome unlocks the arts of every earlier listed biome plus one
    /// more. Biomes not listed in the switch unlock nothing.
    /// </summary>
    public static void UnlockAllArtsBeforeGivenBiome(int slotID, BiomeName biomeName)
    {
        // Invalid biomes return with no change; valid but unlisted biomes fall through the switch
        // with no change. This method does not call Save.
        if (!BiomeHelper.IsValidBiomeNameWithLog(biomeName))
            return;

        switch (biomeName)
        {
            // Winter Forest gets only Bell.
            case BiomeName.WinterForest:
                UnlockArtInternal(slotID, ArtName.Bell);
                break;

            case BiomeName.GreenForest:
                UnlockArtInternal(slotID, ArtName.Bell);
                UnlockArtInternal(slotID, ArtName.Map);
                break;

            case BiomeName.Steppe:
                UnlockArtInternal(slotID, ArtName.Bell);
                UnlockArtInternal(slotID, ArtName.Map);
                UnlockArtInternal(slotID, ArtName.Jar);
                break;

            // From Rocky Mountains onward Walkman is included, so LockPet is also called on Fox
            // through UnlockArtInternal.
            case BiomeName.RockyMountains:
                UnlockArtInternal(slotID, ArtName.Bell);
                UnlockArtInternal(slotID, ArtName.Map);
                UnlockArtInternal(slotID, ArtName.Jar);
                UnlockArtInternal(slotID, ArtName.Walkman);
                break;

            case BiomeName.KeleCity:
                UnlockArtInternal(slotID, ArtName.Bell);
                UnlockArtInternal(slotID, ArtName.Map);
                UnlockArtInternal(slotID, ArtName.Jar);
                UnlockArtInternal(slotID, ArtName.Walkman);
                UnlockArtInternal(slotID, ArtName.Meteorite);
                break;

            case BiomeName.DustyDesert:
                UnlockArtInternal(slotID, ArtName.Bell);
                UnlockArtInternal(slotID, ArtName.Map);
                UnlockArtInternal(slotID, ArtName.Jar);
                UnlockArtInternal(slotID, ArtName.Walkman);
                UnlockArtInternal(slotID, ArtName.Meteorite);
                UnlockArtInternal(slotID, ArtName.Skull);
                break;

            case BiomeName.Swamp:
            // Final shares the Swamp list, the full set of seven arts.
            case BiomeName.Final:
                UnlockArtInternal(slotID, ArtName.Bell);
                UnlockArtInternal(slotID, ArtName.Map);
                UnlockArtInternal(slotID, ArtName.Jar);
                UnlockArtInternal(slotID, ArtName.Walkman);
                UnlockArtInternal(slotID, ArtName.Meteorite);
                UnlockArtInternal(slotID, ArtName.Skull);
                UnlockArtInternal(slotID, ArtName.Firework);
                break;
        }
    }

    /// <summary>
    /// Loads the art items into a fresh ItemServer before unlocking, so the unlock has the art data
    /// it works on.
    /// </summary>
    private static void UnlockArtInternal(int slotID, ArtName artName)
    {
        ItemStorage itemStorage = SaveManager.I.GetSlot(slotID).itemStorage;
        ItemServer itemServer = new ItemServer(itemStorage);
        itemServer.LoadArtItems();
        itemServer.UnlockArt(artName);

        // Walkman is tied to the Fox pet: every Walkman unlock through this method calls
        // PetServer.Lock for Fox.
        if (artName == ArtName.Walkman)
        {
            LockPet(slotID, PetName.Fox);
        }
    }

////////////////////////////////////////////////////////
// Travel Book
////////////////////////////////////////////////////////
    private static void UnlockTravelBookContent(int slotID, BiomeName biomeName)
    {
        // Unlocks the travel book content of every biome from index 0 up to and including
        // biomeName. An invalid biome unlocks nothing.
        if (!BiomeHelper.IsValidBiomeNameWithLog(biomeName))
            return;

        TravelBook.TravelBookServer server = new TravelBook.TravelBookServer(SaveManager.I.GetSlot(slotID).travelBookStorage);
        // The same count formula as UpdateShopItems but without clamping, since validity has
        // already been checked. For example, index 2 unlocks biomes 0, 1 and 2.
        int biomeCount = (int)biomeName + 1;

        for (int i = 0; i < biomeCount; i++)
        {
            BiomeName biomeToUnlock = (BiomeName)i;
            // One server is shared across the loop, so every biome's content is written into the
            // same travel book storage.
            UnlockTravelBookContent(biomeToUnlock, server);
        }
    }

    /// <summary>
    /// For one biome, sets each must-have content entry to Unlocked, giving photo entries default
    /// photo data first.
    /// </summary>
    private static void UnlockTravelBookContent(BiomeName biomeName, TravelBook.TravelBookServer server)
    {
        var contentNames = TravelBook.TravelBookHelper.GetMustHaveContentsNames(biomeName);
        foreach (TravelBook.ContentName contentName in contentNames)
        {
            TravelBook.ContentType contentType = TravelBook.TravelBookHelper.GetContentType(contentName);
            // Only photo content gets photo data; the other content types are just marked
            // unlocked.
            if (TravelBook.ContentType.Photo == contentType)
            {
                // The photo uses fixed values: Regular skin, Handicraft car, no pet and no NPC.
                // The last argument is passed as false.
                TravelBookPhotoData photoData = new TravelBookPhotoData(contentName, ChuSkinName.Regular, CarName.Handicraft, PetName.NONE, TravelBook.NPCName.NONE, false);
                server.SetPhoto(photoData);
            }
            // Set for every must-have entry, photo or not. A biome with no must-have entries
            // changes nothing.
            server.SetContentState(contentName, TravelBook.ContentState.Unlocked);
        }
    }

////////////////////////////////////////////////////////
// Tic Tac Toe
////////////////////////////////////////////////////////
    private static void SetWinningTicTacToeBoard(int slotID)
    {
        // Builds an unfinished board in which X holds cells (0,0) and (0,1) and O holds (2,0) and
        // (2,1). Either side completes its line with the cell at second index 2.
        TicTacToe.Game game = new TicTacToe.Game();
        var move0 = new TicTacToe.Move(0, 0, TicTacToe.Piece.X);
        var move1 = new TicTacToe.Move(0, 1, TicTacToe.Piece.X);
        var move2 = new TicTacToe.Move(2, 0, TicTacToe.Piece.O);
        var move3 = new TicTacToe.Move(2, 1, TicTacToe.Piece.O);
        // Moves are made in the order X, O, X, O, the alternating order the Game receives them in.
        game.MakeMove(move0);
        game.MakeMove(move2);
        game.MakeMove(move1);
        game.MakeMove(move3);
        KCL_XOStorage storage = SaveManager.I.GetSlot(slotID).xoStorage;
        // Replaces any game already stored for the slot; the mode is set to Easy together with the
        // board.
        storage.game = game;
        storage.mode = XOGameMode.Easy;
    }

    /// <summary>
    /// Builds a finished board: the same first four moves, then X at (0,2), giving X all three
    /// cells with first index 0.
    /// </summary>
    private static void SetWonTicTacToeBoard(int slotID)
    {
        TicTacToe.Game game = new TicTacToe.Game();
        var move0 = new TicTacToe.Move(0, 0, TicTacToe.Piece.X);
        var move1 = new TicTacToe.Move(0, 1, TicTacToe.Piece.X);
        var move2 = new TicTacToe.Move(0, 2, TicTacToe.Piece.X);
        var move3 = new TicTacToe.Move(2, 0, TicTacToe.Piece.O);
        var move4 = new TicTacToe.Move(2, 1, TicTacToe.Piece.O);
        game.MakeMove(move0);
        game.MakeMove(move3);
        game.MakeMove(move1);
        game.MakeMove(move4);
        // The winning X move is made fifth, after both O moves, which keeps the X and O moves
        // alternating.
        game.MakeMove(move2);
        KCL_XOStorage storage = SaveManager.I.GetSlot(slotID).xoStorage;
        // Replaces the stored game with the finished one, in Easy mode.
        storage.game = game;
        storage.mode = XOGameMode.Easy;
    }
}
