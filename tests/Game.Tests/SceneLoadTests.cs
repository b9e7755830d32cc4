using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;
	using UnityEngine.SceneManagement;

	[Collection("Engine")]
	public class SceneLoadTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// The game's own scene switch, from the booted Master scene, ends in the start's scene hook building the
		// scene's manager in the new active scene: a landing (NFL -> NFL_Manager) and a race (KCR -> KCR_Manager).
		// Only the manager's presence is asserted: its unset fields may log exceptions once it runs.
		[Fact]
		public void LoadingALandingOrARaceSceneBuildsItsManagerInTheNewActiveScene()
		{
			TextReader stdin = Console.In;
			Console.SetIn(TextReader.Null);
			try
			{
				Assert.Equal(0, Start.Program.Main(new string[] { "--frames", "0" }));
				Assert.True(EngineLoop.RunUntil(() => MasterManager.I != null, kDeltaTime, 10));
				Assert.Equal(SceneName.Master, SceneLoadManager.I.currentSceneName);

				AssertLoadBuildsManager(SceneName.NFL, typeof(DALRITRO.Landings.NFL_Manager));
				AssertLoadBuildsManager(SceneName.KCR, typeof(KCR_Manager));
			}
			finally
			{
				Console.SetIn(stdin);
			}
		}

		private static void AssertLoadBuildsManager(SceneName sceneName, Type managerType)
		{
			SceneLoadManager.I.LoadScene(sceneName);
			Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == sceneName.ToString(), kDeltaTime, 10));
			Assert.Equal(sceneName, SceneLoadManager.I.currentSceneName);

			GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
			Assert.Contains(roots, root => root.GetComponent(managerType) != null);
			// The switch replaced the Master scene: its manager is not among the new scene's objects.
			Assert.DoesNotContain(roots, root => root.GetComponent<MasterManager>() != null);
		}
	}
}
