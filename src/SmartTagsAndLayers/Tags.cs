/*
 * Gathers the project's tag names as compile-time string constants, so code compares against one
 * spelling instead of scattered literals, and keeps a List of every constant for membership
 * checks. Being const, each value is copied into the code that uses it when that code compiles.
 * Nothing checks the strings against the project's tag settings, so they must match exactly,
 * including case.
 */
using System.Collections.Generic;

namespace SmartTagsAndLayers
{
	/// uses static string constants instead of an enum so you don't get casting issues and can have string gaps (Builtin and Other)
	/// make sure to use Layers.Something.Name, as well as public static Layer Something = new Layer("Something");
	public static class Tags
	{
		/// <summary>
		/// The first seven values are Unity's built-in tags, which always exist; everything from
		/// BackWheel on is a project tag that has to be added in the tag settings.
		/// </summary>
		public const string Untagged  			= "Untagged";
		public const string Respawn  			= "Respawn";
		public const string Finish				= "Finish";
		/// <summary>
		/// Unity leaves objects carrying this tag out of player builds.
		/// </summary>
		public const string EditorOnly 			= "EditorOnly";
		/// <summary>
		/// Camera.main finds its camera by this tag, so the string must stay exactly as Unity
		/// spells it.
		/// </summary>
		public const string MainCamera 			= "MainCamera";
		public const string Player 				= "Player";
		public const string GameController 		= "GameController";
		/// <summary>
		/// Assigning or comparing against a tag the project does not define makes Unity report an
		/// error at runtime, not at compile time.
		/// </summary>
		public const string BackWheel           = "BackWheel";
		public const string Surface             = "Surface";
		public const string Damager             = "Damager";
		public const string Parallax            = "Parallax";
		public const string StepSource          = "StepSource";
		public const string Music               = "Music";
		/// <summary>
		/// Several names here, such as Collector, Boss, Hero and WunderCamera, also appear in
		/// Layers, but tags and layers are separate in Unity, and defining one does not define the
		/// other.
		/// </summary>
		public const string Collector           = "Collector";
		public const string Bumper              = "Bumper";
		public const string Boss                = "Boss";
		public const string Flame               = "Flame";
		public const string WunderCamera        = "WunderCamera";
		public const string ObstaclePassTrigger = "ObstaclePassTrigger";
		public const string VehiclePassTrigger  = "VehiclePassTrigger";
		public const string VehicleBody	        = "VehicleBody";
		public const string TotemPart	        = "TotemPart";
		public const string HillObstacle        = "HillObstacle";
		public const string Recycler            = "Recycler";
		public const string BumpObstacle        = "BumpObstacle";
		public const string Hero                = "Hero";
		public const string WunderCameraTrigger = "WunderCameraTrigger";
		public const string QuestObstacle       = "QuestObstacle";
        public const string Chuchunya_Hill      = "Chuchunya_Hill";    // special hill
        public const string Chuchunya_Jump      = "Chuchunya_Jump";    // special jump
        public const string VehicleSpecialTrigger = "VehicleSpecialTrigger";
		public const string DistanceMarker      = "DistanceMarker";
		public const string Flamethrower        = "Flamethrower";
		public const string CollectableTaker    = "CollectableTaker";
		public const string VehicleSurfaceReporter    = "VehicleSurfaceReporter";
		public const string BearBossHitTrigger 	= "BearBossHitTrigger";
		public const string BearBossDipper 		= "BearBossDipper";
        public const string IdentityTrigger		= "IdentityTrigger";
        public const string BillboardsWireConnector = "BillboardsWireConnector";
        public const string BillboardsWireSocket = "BillboardsWireSocket";
        public const string TornadoBossHitTrigger = "TornadoBossHitTrigger";
        public const string WaterfallTrigger = "WaterfallTrigger";
		public const string Mushroomer = "Mushroomer";
		public const string ChewingGum = "ChewingGum";
		public const string SustainedScissors = "SustainedScissors"; // Ножницы из экстренного фиксера
        public const string PropellerShield = "PropellerShield";
        /// <summary>
        /// A new constant must also be listed in List below or Contains checks will miss it; since
        /// the values are constants, List sees them wherever they sit in the class.
        /// </summary>
        public const string Goat = "Goat";
		
		// Maintain a list in order to perform operations like 'contains'
		// This won't work if somehow added to eg statically
		public static List<string> List = new List<string>() { 
			Untagged, Respawn, Finish, EditorOnly, MainCamera, Player, GameController, BackWheel, Surface, 
			Damager, Parallax, StepSource, Music, Collector, Bumper, Boss, Flame, WunderCamera, 
			ObstaclePassTrigger, VehiclePassTrigger, VehicleBody, TotemPart, HillObstacle, Recycler, 
			BumpObstacle, Hero, WunderCameraTrigger, QuestObstacle, Chuchunya_Hill, Chuchunya_Jump, 
			VehicleSpecialTrigger, DistanceMarker, Flamethrower, CollectableTaker, VehicleSurfaceReporter, 
			BearBossHitTrigger, BearBossDipper, IdentityTrigger, BillboardsWireConnector, BillboardsWireSocket, TornadoBossHitTrigger, WaterfallTrigger, Mushroomer, ChewingGum, SustainedScissors, PropellerShield, Goat
		};
	}
}
