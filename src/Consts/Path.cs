/*
 * Builds the resource paths for preset and reskin containers by prefixing the ScriptableObjects
 * folder at compile time; for example, QuestPresetContainerPath becomes
 * "ScriptableObjects/QuestPresetContainer".
 */
namespace Consts {
	public static class Path {
		/// <summary>
		/// Keep the trailing slash, because every path joins onto this one by plain concatenation
		/// with no separator added.
		/// </summary>
		public const string ScriptableObjects                     = "ScriptableObjects/";

		public const string QuestPresetContainerPath              = ScriptableObjects + "QuestPresetContainer";
		public const string QuestDialogueChainPresetContainerPath = ScriptableObjects + "QuestDialogueChainPresetContainer";

		public const string PetPresetContainerPath                = ScriptableObjects + "PetPresetContainer";

		public const string ToolItemPresetContainerPath           = ScriptableObjects + "ToolItemPresetContainer";
		public const string LookItemPresetContainerPath           = ScriptableObjects + "LookItemPresetContainer";
		public const string GearItemPresetContainerPath           = ScriptableObjects + "GearItemPresetContainer";
		public const string CustomItemPresetContainerPath         = ScriptableObjects + "CustomItemPresetContainer";
		public const string ArtItemPresetContainerPath            = ScriptableObjects + "ArtItemPresetContainer";
		public const string ReskinContainerPath                   = ScriptableObjects + "ReskinContainer";
	}
}
