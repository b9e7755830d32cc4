/*
 * Builds nested path prefixes as compile-time string constants, each formed by joining a parent
 * constant with a segment that ends in a slash. Everything starts from ScriptableObjects, and
 * deeper paths chain off intermediate ones; for example Race feeds RaceEnvironment, which feeds
 * four more. Because the fields are const, each concatenation is folded at compile time, so any of
 * them can be used where a constant is required, such as an attribute argument. Renaming a parent
 * constant's text changes every path chained from it.
 */
using UnityEngine;

namespace Consts
{
    public static class AssetMenuPath
    {
        public const string ScriptableObjects = "ScriptableObjects/";

        /// <summary>
        /// Resolves to "ScriptableObjects/Build/".
        /// </summary>
        public const string Build = ScriptableObjects + "Build/";
        // Runtime Sets.
        public const string Managers = ScriptableObjects + "Managers/";
        public const string Variables = ScriptableObjects + "Variables/";
        // Gameplay Sets.
        public const string Achievements = ScriptableObjects + "Achievements/";
        /// <summary>
        /// Chains off Achievements, giving "ScriptableObjects/Achievements/Advanced/".
        /// </summary>
        public const string AchievementsAdvanced = Achievements + "Advanced/";
        public const string Quests = ScriptableObjects + "Quests/";
        public const string Pets = ScriptableObjects + "Pets/";
        public const string Dialogues = ScriptableObjects + "Dialogues/";
        /// <summary>
        /// Dialogue paths nest one level under Dialogues, e.g.
        /// "ScriptableObjects/Dialogues/Events/".
        /// </summary>
        public const string DialogueEvents = Dialogues + "Events/";
        public const string DialogueEventContainers = Dialogues + "EventContainers/";
        public const string Landings = ScriptableObjects + "Landings/";
        public const string LandingsCommon = Landings + "Common/";
        /// <summary>
        /// Mailbox and Callboard sit under Landings, so Mailbox is
        /// "ScriptableObjects/Landings/Mailbox/", despite names that do not mention landings.
        /// </summary>
        public const string Mailbox = Landings + "Mailbox/";
        public const string Callboard = Landings + "Callboard/";
        public const string Shops = ScriptableObjects + "Shops/";
        public const string Challenges = ScriptableObjects + "Challenges/";
        /// <summary>
        /// Unlike the folder paths, this one and Eclipse have no trailing slash, so appending text
        /// to them would not insert a separator.
        /// </summary>
        public const string LensFlaresPresetPath = ScriptableObjects + "LensFlaresPreset";
        public const string Eclipse = ScriptableObjects + "EclipsePreset";
        /// <summary>
        /// The Items/ level is written into each of the five item paths rather than chained from a
        /// constant, so renaming it means editing all five.
        /// </summary>
        public const string ToolItems = ScriptableObjects + "Items/Tool/";
        public const string LookItems = ScriptableObjects + "Items/Look/";
        public const string GearItems = ScriptableObjects + "Items/Gear/";
        public const string CustomItems = ScriptableObjects + "Items/Custom/";
        public const string Arts = ScriptableObjects + "Items/Art/";
        public const string Audio = ScriptableObjects + "Audio/";
        public const string Effects = ScriptableObjects + "Effects/";
        public const string Reskin = ScriptableObjects + "Reskin/";
        public const string WFC = ScriptableObjects + "WFC/";
        public const string Weather = ScriptableObjects + "Weather/";
        /// <summary>
        /// Chains off Weather, giving "ScriptableObjects/Weather/DayPart/".
        /// </summary>
        public const string DayPart = Weather + "DayPart/";
        public const string Localization = ScriptableObjects + "Localization/";
        public const string WunderCamera = ScriptableObjects + "WunderCamera/";
        public const string SegmentGenerators = ScriptableObjects + "SegmentGenerators/";
        public const string Race = ScriptableObjects + "Race/";
        public const string RaceSceneSwitcher = Race + "SceneSwitcher/";
        public const string RaceEnvironment = Race + "Environment/";
        /// <summary>
        /// Three levels deep: "ScriptableObjects/Race/Environment/Data/".
        /// </summary>
        public const string RaceEnvironmentData = RaceEnvironment + "Data/";
        public const string RaceEnvironmentGround = RaceEnvironment + "Ground/";
        public const string RaceEnvironmentPresets = RaceEnvironment + "Presets/";
        public const string RaceEnvironmentContainers = RaceEnvironment + "Containers/";
        public const string RaceIdentity = Race + "Identity/";
        public const string RaceBoss = Race + "Boss/";
        public const string RaceQuest = Race + "Quest/";
        /// <summary>
        /// Resolves to "ScriptableObjects/Race/Quest/Container/".
        /// </summary>
        public const string RaceQuestContainer = RaceQuest + "Container/";
        public const string RaceQuestPreset = RaceQuest + "Preset/";
        public const string RaceMirages = Race + "Mirages/";
        public const string RaceSpecials = Race + "Special/";
        public const string RaceObstacles = Race + "Obstacles/";
        public const string RaceDecorations = Race + "Decorations/";
        public const string RaceDecorationData = RaceDecorations + "Data/";
        public const string RaceDecorationPresets = RaceDecorations + "Presets/";
        public const string RaceVehicles = Race + "Vehicles/";
        public const string RacePowerup = Race + "Powerups/";
        /// <summary>
        /// Distinct from Pets above: this gives "ScriptableObjects/Race/Pets/", while Pets gives
        /// "ScriptableObjects/Pets/".
        /// </summary>
        public const string RacePets = Race + "Pets/";
        public const string RacePetsData = RacePets + "Data/";
        public const string RacePetsPresets = RacePets + "Presets/";
        public const string RacePetsEffectGroups = RacePets + "EffectGroups/";
        public const string RacePetsEffectContainers = RacePets + "EffectContainers/";
    }
}
