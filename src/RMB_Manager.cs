/*
 * Runs the boss race. On start it swaps vehicle and pet materials, initialises the music,
 * witchdoctor, boss and win controllers with the vehicle, and begins either the intro or the usual
 * run. The intro flag is read from the save slot and cleared as the intro starts, so the intro
 * plays once. The intro turns off gameplay generation, plays a start dialogue with input silenced,
 * then repeats instigation dialogues until the boss takes damage. It ends with the closing
 * dialogue, waits for the witchdoctor's leave callback, and restores generation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

using DALRITRO.Utilities;



public class RMB_Manager : BaseBossRaceManager
{
	#region Properties

	//
	// Members
	//

	[Header("Main")]

	[SerializeField]
	RMB_WinController _winController;
	[SerializeField]
	RMB_OstController _ostController;

	[SerializeField, FormerlySerializedAs("_vehicleMaterial")]
	Material _replacementMaterial;

	[Header("Boss")]

	[SerializeField]
	EyeBoss _boss;
	public EyeBoss boss { get { return _boss; } }

	[Header("IntroStage")]

	[SerializeField]
	RMB_BirdsFlock _birdsFlock;
	[SerializeField]
	RMB_WitchdoctorController _witchdoctor;

	[SerializeField]
	float _startDialogueDelay = 10f;
	[SerializeField]
	Dialogue _startDialogue;
	[SerializeField]
	FloatRange _instigationDelay = new FloatRange(8f, 12f);
	[SerializeField]
	Dialogue _endDialogue;
	[SerializeField]
	Dialogue[] _instigationDialogues;

	bool _isIntro;
	bool _isWitchdoctorLeaving;

	// Event helpers
	RMB_ModificatorGenerator _bossModificatorGenerator;

	#endregion




	#region Main

	#region Awake

	protected override void AwakeInternal ()
	{
		base.AwakeInternal();
		InitIntro();
		InitModificatorGenerator();
	}

	#endregion

	#region Start

	protected override void StartInternal ()
	{
		base.StartInternal();

		// begin preload
		Race.MaterialReplacer.Replace(_vehicle, _replacementMaterial);
		Race.MaterialReplacer.ReplacePetsMaterials(_replacementMaterial);
		_ostController.Init(_vehicle);
		_witchdoctor.Init(_vehicle);
		_boss.Init(_vehicle);
		_winController.Init(_boss);
		// end preload

		Run();
	}

	#endregion

	#region Init

	/// <summary>
	/// Throws if the shared modificator generator isn't an RMB_ModificatorGenerator, since mode and
	/// manual generation are set on it later.
	/// </summary>
	void InitModificatorGenerator ()
	{
		_bossModificatorGenerator = _modificatorGenerator as RMB_ModificatorGenerator;

		ThrowIf.Object.IsNull(_bossModificatorGenerator, "Modificator generator must be of type {0}", typeof(RMB_ModificatorGenerator));
	}

	void InitIntro ()
	{
		_isIntro = SaveManager.I.activeSlot.sessionBiomeData.rm.boss.intro;
	}

	#endregion




	#region Gameplay

	#region Run

	IEnumerator IntroCoroutine ()
	{
		// begin preparation
		_boss.isIntro = true;
		_witchdoctor.Run();
		_ostController.RunLoop();
		DisableGameplayGeneration();
		yield return new WaitForSeconds(_startDialogueDelay);
		_dialoguePlayer.Play(_startDialogue);
		_inputSilenceHandler.state = true;
		yield return _dialoguePlayer.wait;
		_bossModificatorGenerator.mode = RMB_ModificatorGenerator.Mode.Single;
		_bossModificatorGenerator.allowManualGeneration = true;
		_uiController.ShowInventoryOnly(false);
		// end preparation

		// instigation
		yield return StartCoroutine(InstigationCoroutine());
		// end instigation

		// begin release
		_uiController.HideInventoryOnly(false);
		_dialoguePlayer.Play(_endDialogue);

		TravelBook.TravelBookManager.I.UnlockPhoto(TravelBook.ContentName.RM_Photo_Boss, false);

		// Set only by Callback_WithdoctorLeave, which is invoked from outside this class.
		while (!_isWitchdoctorLeaving)
		{
			yield return null;
		}

		_witchdoctor.Leave();
		yield return _dialoguePlayer.wait;
		_inputSilenceHandler.state = false;
		_bossModificatorGenerator.mode = RMB_ModificatorGenerator.Mode.Auto;
		EnableGameplayGeneration();
		// EnableGameplayGeneration leaves the obstacle generator alone, so it is re-enabled here.
		_worldBuilder.obstacleGenerator.enabled = true;
		_boss.isIntro = false;
		// end release
	}

	/// <summary>
	/// Each cycle waits a random delay, 8–12 s by default, counted with deltaTime. Any boss damage
	/// ends the loop at once and stops the current dialogue. Dialogues play in order and wrap; with
	/// three dialogues the index runs 0, 1, 2, 0. The array needs at least one entry because of the
	/// modulo.
	/// </summary>
	IEnumerator InstigationCoroutine ()
	{
		int dialogueIndex = 0;
		int dialoguesCount = _instigationDialogues.Length;
		bool isTimeToLeave = false;

		while (!isTimeToLeave)
		{
			float time = 0f;
			float delay = _instigationDelay.Random();

			while (time < delay)
			{
				if (_boss.damage > 0)
				{
					isTimeToLeave = true;
					break;
				}

				time += Time.deltaTime;
				yield return null;
			}

			if (!isTimeToLeave)
			{
				var dialogue = _instigationDialogues[dialogueIndex];
				dialogueIndex = (dialogueIndex + 1) % dialoguesCount;
				_dialoguePlayer.Play(dialogue);
			}
		}

		_dialoguePlayer.Stop();
	}

	/// <summary>
	/// Skips the intro: the music and boss start at once, and the bag is shown after 1 s.
	/// </summary>
	void RunUsual ()
	{
		_ostController.RunMain();
		_boss.Run();
		_boss.isIntro = false;
		_bossModificatorGenerator.mode = RMB_ModificatorGenerator.Mode.Auto;
		_birdsFlock.Hide();
		ShowBagAfterDelay(1f);
		EnableGameplayGeneration();
		_worldBuilder.obstacleGenerator.enabled = true;
	}

	void Run ()
	{
		if (_isIntro)
		{
			SaveManager.I.activeSlot.sessionBiomeData.rm.boss.intro = false;
			StartCoroutine(IntroCoroutine());
		}
		else
		{
			RunUsual();
		}
	}

	#endregion

	#region Generation

	void EnableGameplayGeneration ()
	{
		_reactionController.enabled = true;
		_worldBuilder.mushroomGenerator.enabled = true;
		_worldBuilder.powerupGenerator.enabled = true;
		_uiController.ShowUI(false);
	}

	void DisableGameplayGeneration ()
	{
		_reactionController.enabled = false;
		_worldBuilder.mushroomGenerator.enabled = false;
		_worldBuilder.obstacleGenerator.enabled = false;
		_worldBuilder.powerupGenerator.enabled = false;
		_uiController.HideUI(true);
	}

	#endregion




	#region Callbacks

	/// <summary>
	/// Starts the boss and the main music and sends the birds away. It is invoked from outside this
	/// class.
	/// </summary>
	public void Callback_EyeOpen ()
	{
		_boss.Run();
		_birdsFlock.FlyAway();
		_ostController.RunMain();
	}

	public void Callback_WithdoctorLeave ()
	{
		_isWitchdoctorLeaving = true;
	}

	#endregion

	#endregion

	#endregion
}
