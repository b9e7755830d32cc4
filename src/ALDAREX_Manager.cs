/*
 * Runs the ALDAREX boss race on top of the shared boss race setup. Before the base init, it reads
 * the intro flag from the active save slot and turns off mushroom generation. It also
 * pre-initialises the ground data, both stages and the win controller, which all share one
 * CommonData. On start it initialises the crow, replaces vehicle and pet materials, starts audio,
 * and then runs either the intro stage or the usual stage.
 */
using Race;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

public class ALDAREX_Manager : BaseBossRaceManager
{
	[Header("ALDAREX Spec.")]
	[SerializeField] private ALDAREX.CommonData _commonData;
	[SerializeField] private ALDAREX.ALDAREX_IntroStage _introStage;
	[SerializeField] private ALDAREX.ALDAREX_UsualStage _usualStage;
	[SerializeField] private ALDAREX.ALDAREX_WinController _winController;
	[SerializeField, FormerlySerializedAs("_vehicleMaterial")] private Material _replacementMaterial;

	protected override void InitInternal()
	{
		// Preinit comes first so isIntro is read from the save and the stages are pre-initialised
		// before the base init runs.
		Preinit();
		base.InitInternal();
	}

	protected override void StartInternal()
	{
		base.StartInternal();
		_commonData.crow.Init(_commonData.isIntro);
		InitMaterials();
		InitAudio();
		// Audio is started before the stage runs, and the intro stage is initialised only when the
		// intro flag is set.
		InitAndRun();
	}

	private void Preinit()
	{
		InitIntro();
		_worldBuilder.mushroomGenerator.enabled = false;
		_commonData.groundSharedData.Init();
		_introStage.Preinit(_commonData);
		_usualStage.Preinit(_commonData);
		_winController.Init(_commonData.crow);
	}

	private void InitAndRun()
	{
		if (_commonData.isIntro)
		{
			_introStage.Init();
		}

		Run();
	}

	private void InitIntro()
	{
		_commonData.isIntro = SaveManager.I.activeSlot.sessionBiomeData.fb.fight.intro;
	}

	private void InitAudio()
	{
		var audio = _commonData.audioController;
		audio.Init(_vehicle);
		audio.InitIntro(_commonData.isIntro);
		audio.Run();
	}

	private void Run()
	{
		if (_commonData.isIntro)
		{
			// The save flag is cleared before the intro runs, so the next start of this fight goes
			// straight to the usual stage.
			SaveManager.I.activeSlot.sessionBiomeData.fb.fight.intro = false;
			_introStage.Run();
			return;
		}

		_usualStage.Run();
	}

	/// <summary>
	/// Turns reaction control, obstacle and powerup generation and the race UI on together;
	/// DisableGameplayGeneration turns the same four off again.
	/// </summary>
	public void EnableGameplayGeneration()
	{
		_reactionController.enabled = true;
		_worldBuilder.obstacleGenerator.enabled = true;
		_worldBuilder.powerupGenerator.enabled = true;
		_uiController.ShowUI();
	}

	public void DisableGameplayGeneration()
	{
		_reactionController.enabled = false;
		_worldBuilder.obstacleGenerator.enabled = false;
		_worldBuilder.powerupGenerator.enabled = false;
		_uiController.HideUI(true);
	}

	public void SetVehicleHeadlightState(bool state)
	{
		var headlight = _vehicle.headlight;
		if (null != headlight)
		{
			headlight.state = state;
		}
	}

	private void InitMaterials()
	{
		MaterialReplacer.Replace(_vehicle, _replacementMaterial);
		MaterialReplacer.ReplacePetsMaterials(_replacementMaterial);
	}
}
