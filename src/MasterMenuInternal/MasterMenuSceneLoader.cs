namespace MasterMenuInternal
{
	/// <summary>
	/// Remembers which scene the selected journey continues in and loads it through the scene
	/// load manager. A slot still in the intro goes to the intro, a slot in the tutorial race to
	/// the tutorial, and a finished tutorial to the landing of the slot's biome.
	/// </summary>
	public class MasterMenuSceneLoader
	{
		SceneName _sceneToLoad = SceneName.Intro;

		public SceneName sceneToLoad { get { return _sceneToLoad; } }

		public void ScheduleScene(SaveSlot slot)
		{
			_sceneToLoad = GetScene(slot);
		}

		/// <summary>
		/// Activates the scheduled scene; a preload of that scene is used when one is pending.
		/// </summary>
		public void StartScene()
		{
			SceneLoadManager.I.LoadScene(_sceneToLoad);
		}

		static SceneName GetScene(SaveSlot slot)
		{
			switch (slot.tutorialState)
			{
				case TutorialState.Race:
					return SceneName.Tutorial;
				case TutorialState.Complete:
					return GetLanding(slot.biomeName.value);
				default:
					return SceneName.Intro;
			}
		}

		static SceneName GetLanding(BiomeName biome)
		{
			switch (biome)
			{
				case BiomeName.WinterForest:
					return SceneName.WFL;
				case BiomeName.GreenForest:
					return SceneName.GFL;
				case BiomeName.Steppe:
					return SceneName.STL;
				case BiomeName.RockyMountains:
					return SceneName.RML;
				case BiomeName.KeleCity:
					return SceneName.KCL;
				case BiomeName.DustyDesert:
					return SceneName.DDL;
				case BiomeName.Swamp:
					return SceneName.SWL;
				case BiomeName.Final:
					return SceneName.FBL;
				default:
					return SceneName.NFL;
			}
		}
	}
}
