/*
 * Classifies scenes by their SceneName value. The active Unity scene's name is parsed straight
 * into the enum, so scene names have to match enum members. GetLanding maps a boss or race scene
 * to its area's landing scene. GetSceneType sorts scenes into landing, shop, race, event or other.
 * The race checks split race scenes into usual and boss sets. Values that are not listed fall to
 * NFL in GetLanding and to Other in GetSceneType.
 */
using DALRITRO.Utilities;
using UnityEngine.SceneManagement;

public static class SceneHelper
{
	public static SceneName GetUnitySceneName()
	{
		var scene = SceneManager.GetActiveScene();
		return GetUnitySceneName(scene);
	}

	public static SceneName GetUnitySceneName(Scene scene)
	{
		return EnumUtility.Parse<SceneName>(scene.name);
	}

	/// <summary>
	/// Each boss and race pair shares one landing. For example, KCB or KCR gives KCL.
	/// </summary>
	public static SceneName GetLanding(SceneName raceSceneName)
	{
		switch (raceSceneName)
		{
			case SceneName.NFB:
			case SceneName.NFR:
			{
				return SceneName.NFL;
			}

			case SceneName.WFB:
			case SceneName.WFR:
			{
				return SceneName.WFL;
			}

			case SceneName.GFB:
			case SceneName.GFR:
			{
				return SceneName.GFL;
			}

			case SceneName.STB:
			case SceneName.STR:
			{
				return SceneName.STL;
			}

			case SceneName.RMB:
			case SceneName.RMR:
			{
				return SceneName.RML;
			}

			case SceneName.KCB:
			case SceneName.KCR:
			{
				return SceneName.KCL;
			}

			case SceneName.DDB:
			case SceneName.DDR:
			{
				return SceneName.DDL;
			}

			// MIVOTRA pairs with SWR and lands in SWL.
			case SceneName.MIVOTRA:
			case SceneName.SWR:
			{
				return SceneName.SWL;
			}

			// ALDAREX has no separate boss and race pair, so it maps on its own to FBL.
			case SceneName.ALDAREX:
			{
				return SceneName.FBL;
			}

			// Any other value, DebugRace and the landings included, returns NFL.
			default:
			{
				return SceneName.NFL;
			}
		}
	}

	public static SceneType GetSceneType(SceneName sceneName)
	{
		switch (sceneName)
		{
			case SceneName.NFL:
			case SceneName.WFL:
			case SceneName.GFL:
			case SceneName.STL:
			case SceneName.RML:
			case SceneName.KCL:
			case SceneName.DDL:
			case SceneName.SWL:
			case SceneName.FBL:
			{
				return SceneType.Landing;
			}

			case SceneName.NFS:
			case SceneName.WFS:
			case SceneName.GFS:
			case SceneName.STS:
			case SceneName.RMS:
			case SceneName.KCS:
			case SceneName.DDS:
			case SceneName.SWS:
			case SceneName.FBS:
			{
				return SceneType.Shop;
			}

			case SceneName.NFB:
			case SceneName.NFR:
			case SceneName.WFB:
			case SceneName.WFR:
			case SceneName.GFB:
			case SceneName.GFR:
			case SceneName.STB:
			case SceneName.STR:
			case SceneName.RMB:
			case SceneName.RMR:
			case SceneName.KCB:
			case SceneName.KCR:
			case SceneName.DDB:
			case SceneName.DDR:
			case SceneName.MIVOTRA:
			case SceneName.SWR:
			// ALDAREX counts as a race here and as a boss race in IsBossRaceScene.
			case SceneName.ALDAREX:
			case SceneName.DebugRace:
			{
				return SceneType.Race;
			}

			case SceneName.WFE:
			case SceneName.GFE:
			case SceneName.STE:
			case SceneName.RME:
			case SceneName.KCE:
			case SceneName.DDE:
			case SceneName.SWE:
			{
				return SceneType.Event;
			}

			// Listed explicitly, but these give the same result as the default.
			case SceneName.Master:
			case SceneName.Intro:
			case SceneName.Tutorial:
			case SceneName.RMF:
			case SceneName.Outro:
			case SceneName.DemoVideo:
			{
				return SceneType.Other;
			}

			// Any value not listed above counts as Other.
			default:
			{
				return SceneType.Other;
			}
		}
	}

	public static bool IsRaceScene(SceneName sceneName)
	{
		// The usual and boss sets together cover exactly the 18 values that GetSceneType calls
		// Race. For example, DebugRace matches through the usual set, and MIVOTRA and ALDAREX
		// through the boss set.
		return IsUsualRaceScene(sceneName) || IsBossRaceScene(sceneName);
	}

	public static bool IsUsualRaceScene(SceneName sceneName)
	{
		switch (sceneName)
		{
			case SceneName.NFR:
			case SceneName.WFR:
			case SceneName.GFR:
			case SceneName.STR:
			case SceneName.RMR:
			case SceneName.KCR:
			case SceneName.DDR:
			case SceneName.SWR:
			case SceneName.DebugRace:
			{
				return true;
			}

			default:
			{
				return false;
			}
		}
	}

	public static bool IsBossRaceScene(SceneName sceneName)
	{
		switch (sceneName)
		{
			case SceneName.NFB:
			case SceneName.WFB:
			case SceneName.GFB:
			case SceneName.STB:
			case SceneName.RMB:
			case SceneName.KCB:
			case SceneName.DDB:
			case SceneName.MIVOTRA:
			case SceneName.ALDAREX:
			{
				return true;
			}

			default:
			{
				return false;
			}
		}
	}

	public static bool IsSceneAvailableInDemo(SceneName sceneName)
	{
		// Relies on the enum's declared order: every member up to SceneName.Last passes, plus WFR
		// and DemoVideo. Reordering members around Last changes which scenes count as available.
		if (sceneName <= SceneName.Last || sceneName == SceneName.WFR || sceneName == SceneName.DemoVideo) return true;

		return false;
	}
}
