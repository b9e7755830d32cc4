using System;
using System.IO;
using MasterMenuInternal;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class IntroTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		[Fact]
		public void ANewJourneyPlaysTheIntroAndGoesOnToTheTutorialRace()
		{
			TextReader stdin = Console.In;
			TypedLines typed = new TypedLines();
			Console.SetIn(typed);
			StreamWriter log = new StreamWriter("/tmp/tut-diag.txt");
			log.AutoFlush = true;
			try
			{
				MasterMenuController controller = JourneyTests.BootToOpenMenu(typed);
				JourneyTests.Press(typed, "Right");
				JourneyTests.PickAndPlay(typed, controller);
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.Intro, kDeltaTime, 600));
				Assert.True(EngineLoop.RunUntil(() => SceneLoadManager.I.currentSceneName == SceneName.Tutorial, kDeltaTime, 60 * 30));
				UsualObstaclePassInformer.onPass += o => { Collider2D cc = (Collider2D)Fields.Get(o, "_collider"); log.WriteLine("pass " + o.type + " " + o.passState + " t=" + Time.unscaledTime + " at " + o.transform.position + " _collider=" + (cc == null ? "null" : cc.GetType().Name + " en=" + cc.enabled + " same=" + (cc == o.GetComponent<Collider2D>()) + " n=" + o.GetComponents<Collider2D>().Length + " go=" + cc.gameObject.name + "/" + o.gameObject.name)); };
				BaseModificator.onAnyUse += n => log.WriteLine("use " + n + " t=" + Time.unscaledTime);
				ModificatorName[] wanted = { ModificatorName.Jumper, ModificatorName.Bumper, ModificatorName.Jumper, ModificatorName.Booster, ModificatorName.Jumper };
				int stop = 0;
				for (int i = 0; i < 60 * 400 && SceneLoadManager.I.currentSceneName == SceneName.Tutorial; i++)
				{
					EngineLoop.Step(kDeltaTime);
					RaceInventory inv = RaceInventory.I;
					if (i % 60 == 0 && inv != null)
					{
						BaseVehicleController car = BaseRaceManager.I.vehicle;
						log.WriteLine("t=" + Time.unscaledTime + " x=" + car.transform.position.x + " y=" + car.transform.position.y + " ts=" + Time.timeScale + " st=" + car.state + " locked=" + inv.slotsController.isLocked + " tut=" + SaveManager.I.activeSlot.tutorialState);
					}
					if (inv != null && Time.timeScale == 0f && !inv.slotsController.isLocked && stop < wanted.Length)
					{
						EngineLoop.RunUntil(() => false, kDeltaTime, 30);
						for (int k = 0; k < 3; k++)
						{
							System.Collections.Generic.List<BaseModificatorSlot> slots = new System.Collections.Generic.List<BaseModificatorSlot>(inv.slotsController.slots);
							int cur = slots.FindIndex(s => s.backlight.isCurrent);
							int target = slots.FindIndex(s => s.controller != null && s.controller.name == wanted[stop]);
							string names = string.Join(",", slots.ConvertAll(s => (s.controller != null ? s.controller.name.ToString() : "-") + "@" + ((InventoryModificatorSlot)s).index));
							log.WriteLine("stop " + stop + " want " + wanted[stop] + " slots " + names + " cur=" + cur + " target=" + target);
							if (cur < 0 || target < 0 || cur == target) break;
							int ci = ((InventoryModificatorSlot)slots[cur]).index, ti = ((InventoryModificatorSlot)slots[target]).index;
							string key = ti < ci ? "Up" : "Down";
							log.WriteLine("press " + key);
							JourneyTests.Press(typed, key);
						}
						log.WriteLine("press Use t=" + Time.unscaledTime);
						JourneyTests.Press(typed, "Use");
						foreach (BumperModificatorHolder h in UnityEngine.Object.FindObjectsOfType<BumperModificatorHolder>(true))
						{
							BoxCollider2D c = h.GetComponent<BoxCollider2D>();
							Animator a = h.GetComponent<Animator>();
							log.WriteLine("holder " + h.name + " act=" + h.gameObject.activeInHierarchy + " pos=" + h.transform.position + " col=" + (c != null ? c.enabled + " trig=" + c.isTrigger : "none") + " size=" + (c != null ? c.size + "/" + c.offset : "") + " tag=" + h.tag + " anim=" + (a != null) + " ctrl=" + (a != null && a.runtimeAnimatorController != null ? a.runtimeAnimatorController.animationClips.Length + "" : "null") + " car=" + BaseRaceManager.I.vehicle.transform.position);
						}
						foreach (Tutorial.TutorialSnowdriftObstacle o in UnityEngine.Object.FindObjectsOfType<Tutorial.TutorialSnowdriftObstacle>(true))
						{
							if (!o.isInPool) log.WriteLine("snowdrift " + o.transform.position + " col=" + o.GetComponent<BoxCollider2D>().enabled + " size=" + o.GetComponent<BoxCollider2D>().size + " off=" + o.GetComponent<BoxCollider2D>().offset + " tag=" + o.tag);
						}
						stop++;
						EngineLoop.RunUntil(() => false, kDeltaTime, 30);
					}
				}
				log.WriteLine("end scene " + SceneLoadManager.I.currentSceneName + " tut=" + SaveManager.I.activeSlot.tutorialState);
			}
			finally
			{
				log.Close();
				typed.lines.CompleteAdding();
				Console.SetIn(stdin);
			}
		}
	}
}
