using System;
using System.Reflection;
using DALRITRO.Landings;
using Xunit;
using static Game.Tests.Fields;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class LandingCollectibleTests : SaveFolderTest
	{
		private const float kDeltaTime = 1f / 60f;

		// A game started in slot 1 (first biome, 100 mushrooms, NFL's gum not yet thrown).
		public LandingCollectibleTests()
		{
			SaveManager.I.CreateSlot(1, SlotCardColor.Magenta);
			SaveManager.I.SelectSlot(1);
		}

		// A landing's mushroom stash, as its scene holds it: the first kick only shakes it; the next kick finds it (the
		// slot keeps that) and pays a mushroom, and so does every kick for two seconds; then it is empty. On a later
		// visit the found stash stays empty.
		[Fact]
		public void AKickedStashIsFoundOnceAndPaysAMushroomPerKickWhileItLasts()
		{
			LND_KickableEmptyResponseStash stash = Stash();
			KickableMaster kickable = stash.GetComponent<KickableMaster>();
			ParticleSystem emptyParticles = (ParticleSystem)Get(stash, "_emptyParticles");
			MushroomStashStorage storage = SaveManager.I.activeSlot.mushroomStashStorage;

			// The helper's kick reaches it as a contact would (the stash reads nothing of the kicker).
			kickable.Kick(null);
			Assert.Equal(100, ItemManager.I.money);
			Assert.False(storage.isFound[BiomeName.NightForest]);

			kickable.Kick(null);
			kickable.Kick(null);
			Assert.True(storage.isFound[BiomeName.NightForest]);
			Assert.Equal(102, (int)SaveManager.I.activeSlot.itemStorage.money);
			Assert.False(emptyParticles.isPlaying);

			EngineLoop.Run(130, kDeltaTime);
			kickable.Kick(null);
			Assert.Equal(102, ItemManager.I.money);
			Assert.True(emptyParticles.isPlaying);

			// The next visit's stash of the same biome.
			KickableMaster later = Stash().GetComponent<KickableMaster>();
			later.Kick(null);
			later.Kick(null);
			Assert.Equal(102, ItemManager.I.money);
		}

		// NFL's gum: kicking the mouse makes it throw the gum, which lands (the slot keeps it on the ground) and is
		// picked up once, counted with the player's gum; on later visits it stays collected.
		[Fact]
		public void TheMouseThrowsTheGumWhichIsPickedUpOnceAndStaysCollected()
		{
			SlotBiomeData.PersistentBiomeData.NF.Landing landing = SaveManager.I.activeSlot.persistentBiomeData.nf.landing;
			int gums = GumDataManager.I.count;
			(NFL_Mouse mouse, NFL_Gum gum) = MouseAndGum();
			Assert.Equal(NFL_Gum.State.Hidden, landing.gumState);
			Assert.False(gum.gameObject.activeSelf);

			// A kick on the mouse plays its throw; the animation's events land the gum.
			mouse.OnKickEvent();
			Assert.Equal(NFL_Gum.State.OnGround, landing.gumState);
			Assert.False(mouse.gameObject.activeSelf);
			Message(gum, "AnimEvent_JumpEnd");
			Assert.True(((Collider2D)Get(gum, "_trigger")).enabled);

			// The helper walks into its trigger.
			gum.OnReceive();
			gum.OnReceive();
			Assert.Equal(NFL_Gum.State.Received, landing.gumState);
			Assert.Equal(gums + 1, GumDataManager.I.count);

			(NFL_Mouse later, NFL_Gum laterGum) = MouseAndGum();
			Assert.False(laterGum.gameObject.activeSelf);
			Assert.True(later.gameObject.activeSelf);
			later.OnKickEvent();
			Assert.Equal(NFL_Gum.State.Received, landing.gumState);
			Assert.Equal(gums + 1, GumDataManager.I.count);
		}

		private static (NFL_Mouse, NFL_Gum) MouseAndGum()
		{
			NFL_Gum gum = new GameObject("Gum").AddComponent<NFL_Gum>();
			Set(gum, "_animator", gum.gameObject.AddComponent<Animator>());
			Set(gum, "_trigger", gum.gameObject.AddComponent<BoxCollider2D>());
			Set(gum, "_splash", gum.gameObject.AddComponent<ParticleSystem>());
			Set(gum, "_body", new GameObject("Body"));
			Set(gum, "_receiveAudio", gum.gameObject.AddComponent<AudioSource>());

			GameObject mouseObject = new GameObject("Mouse");
			mouseObject.SetActive(false);
			mouseObject.AddComponent<BoxCollider2D>();
			KickableMaster kickable = mouseObject.AddComponent<KickableMaster>();
			NFL_Mouse mouse = mouseObject.AddComponent<NFL_Mouse>();
			Set(mouse, "_animator", mouseObject.AddComponent<Animator>());
			Set(mouse, "_kickable", kickable);
			Set(mouse, "_gum", gum);
			mouseObject.SetActive(true);
			return (mouse, gum);
		}

		// An animation event, sent as the engine's animator would.
		private static void Message(object target, string name)
		{
			target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
		}

		private static LND_KickableEmptyResponseStash Stash()
		{
			GameObject gameObject = new GameObject("Stash");
			gameObject.SetActive(false);
			gameObject.AddComponent<BoxCollider2D>();
			gameObject.AddComponent<KickableMaster>();
			LND_KickableEmptyResponseStash stash = gameObject.AddComponent<LND_KickableEmptyResponseStash>();
			Set(stash, "_biomeName", (BiomeNameStableEnum)BiomeName.NightForest);
			Set(stash, "_skipKickCount", 1);
			FloatVariable duration = ScriptableObject.CreateInstance<FloatVariable>();
			Set(duration, "_value", 2f);
			((ISerializationCallbackReceiver)duration).OnAfterDeserialize();
			Set(stash, "_duration", duration);
			Set(stash, "_mushroomParticles", gameObject.AddComponent<ParticleSystem>());
			Set(stash, "_emptyParticles", new GameObject("Empty").AddComponent<ParticleSystem>());
			foreach (string player in new[] { "_mushroomAudioPlayer", "_emptyAudioPlayer" })
			{
				RandomPitchAudioClipPlayer audio = new GameObject(player).AddComponent<RandomPitchAudioClipPlayer>();
				audio.source = audio.gameObject.AddComponent<AudioSource>();
				Set(stash, player, audio);
			}
			// The scene wakes it: the kickable inits its observers.
			gameObject.SetActive(true);
			return stash;
		}

	}
}
