/*
 * Race inventory that slows time and replaces gameplay audio with a theme while open. Open fades
 * the mixer's inventory-dependent volume to zero, fades the theme in outside boss race scenes and
 * sets the time scale to 0.3. Close and OpenBag fade the audio back and restore time, and every
 * open or close is refused while locked. ShowBag and HideBag animate only when the shown state
 * changes, and the theme's length, start and end are reported to an optional achievement.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

public class RaceInventory : ItemInventory<RaceInventory>
{
	private const float kOpenTimeScale = 0.3f;

	private const float kGameplayAudioFadeInDuration = 0.5f;
	private const float kGameplayAudioFadeOutDuration = 0.25f;

	private const float kThemeAudioFadeInDuration = 0.25f;
	private const float kThemeAudioFadeOutDuration = 0.25f;

	private const string kInventoryDependentVolume = "InventoryDependentVolume";

	[Header("RaceInventory")]
	[SerializeField, Optional] private AudioSource _themeAudio;
	[SerializeField, Optional] private InventoryLives _lives;

	private InventoryModificatorSlotsController _slotsController;
	private MomentsOfCalmAchievement _achievement;
	private AudioMixer _gameplayAudioMixer;
	private Tween _gameplayAudioTween;
	private Tween _themeAudioTween;
	private float _maxThemeAudioVolume;
	private bool _isBossRace;
	private bool _isBagShown;
	/// <summary>
	/// Starts locked, so Open, Close and OpenBag do nothing until something sets isLocked to false.
	/// </summary>
	private bool _isLocked = true;

	public bool isLocked { get { return _isLocked; } set { _isLocked = value; } }
	public InventoryModificatorSlotsController slotsController { get { return _slotsController; } }
	public BaseBacklight bagBacklight { get { return _bagBacklight; } }
	public InventoryLives lives { get { return _lives; } }
	/// <summary>
	/// False when there is no theme source or it has no clip; all theme fading and achievement
	/// calls are skipped then.
	/// </summary>
	private bool isThemeAudioAvailable { get { return null != _themeAudio && null != _themeAudio.clip; } }

	public override void Init(InputZoneManager zoneManager)
	{
		base.Init(zoneManager);

		InitIsBossRace();

		_gameplayAudioMixer = GameplayMixerManager.I.mixer;

		if (isThemeAudioAvailable)
		{
			CaptureAchievement();

			if (null != _achievement)
			{
				_achievement.OnInvetoryInit(_themeAudio.clip.length);
			}

			// The source's authored volume becomes the fade-in target for the theme.
			_maxThemeAudioVolume = _themeAudio.volume;
		}

		_note.Init(false);
		_isBagShown = false;
	}

	public void LockModificators()
	{
		_slotsController.isLocked = true;
	}

	public void UnlockModificators()
	{
		_slotsController.isLocked = false;
	}

	/// <summary>
	/// Calling again while the bag is shown does nothing, so modificators are run once per show.
	/// </summary>
	public void ShowBag(bool instantly = false)
	{
		if (!_isBagShown)
		{
			_isBagShown = true;

			if (instantly)
			{
				SetAnimatorState(AnimatorState.OpenBagInstant);
			} else
			{
				SetAnimatorState(AnimatorState.OpenBag);
			}

			_slotsController.RunModificators();
		}
	}

	public void HideBag(bool instantly = false)
	{
		if (_isBagShown)
		{
			_isBagShown = false;

			if (instantly)
			{
				SetAnimatorState(AnimatorState.CloseBagInstant);
			} else
			{
				SetAnimatorState(AnimatorState.CloseBag);
			}
		}
	}

	public override bool Open()
	{
		if (_isLocked)
		{
			return false;
		}

		if (!base.Open())
		{
			return false;
		}

		// The bag counts as hidden while the inventory is open.
		_isBagShown = false;
		FadeToTheme();
		TimeManager.I.Set(kOpenTimeScale);

		return true;
	}

	public override bool Close(bool showBag = true)
	{
		if (_isLocked)
		{
			return false;
		}

		if (!base.Close(showBag))
		{
			return false;
		}

		// Closing with showBag true leaves the bag counted as shown, so a later ShowBag call is
		// skipped.
		_isBagShown = showBag;
		OnClose();

		return true;
	}

	protected override void InitInternal()
	{
		CaptureInventorySlotsController();
	}

	protected override void OpenBag()
	{
		if (_isLocked)
		{
			return;
		}

		// The bag is marked shown before the base call; OpenBag then does the same audio and time
		// restore as Close.
		_isBagShown = true;
		base.OpenBag();
		OnClose();
	}

	private void OnClose()
	{
		FadeFromTheme();
		TimeManager.I.Restore();
	}

	private void FadeToTheme()
	{
		// Any running fade is killed first so that two tweens never drive the mixer parameter at
		// once.
		TweenUtility.KillSafe(_gameplayAudioTween);
		// SetUpdate(true) runs the tween on unscaled time, so the 0.3 time scale does not slow the
		// fade.
		_gameplayAudioTween = _gameplayAudioMixer.DOSetFloat(kInventoryDependentVolume, AudioUtility.kZeroVolume, 0.25f).SetUpdate(true);

		// In boss race scenes only the gameplay volume changes, and the theme source is not
		// touched.
		if (isThemeAudioAvailable && !_isBossRace)
		{
			TweenUtility.KillSafe(_themeAudioTween);
			_themeAudioTween = AudioSourceUtility.FadeInAndUnPause(_themeAudio, 0.25f, _maxThemeAudioVolume, 0f);

			if (null != _achievement)
			{
				_achievement.OnInventoryThemeStart();
			}
		}
	}

	private void FadeFromTheme()
	{
		TweenUtility.KillSafe(_gameplayAudioTween);
		_gameplayAudioTween = _gameplayAudioMixer.DOSetFloat(kInventoryDependentVolume, AudioUtility.kNormalVolume, 0.5f).SetUpdate(true);

		if (isThemeAudioAvailable && !_isBossRace)
		{
			TweenUtility.KillSafe(_themeAudioTween);
			_themeAudioTween = AudioSourceUtility.FadeOutAndPause(_themeAudio, 0.25f, 0f);

			if (null != _achievement)
			{
				_achievement.OnInventoryThemeEnd();
			}
		}
	}

	private void InitIsBossRace()
	{
		var name = SceneLoadManager.I.currentSceneName;
		_isBossRace = SceneHelper.IsBossRaceScene(name);
	}

	private void CaptureInventorySlotsController()
	{
		// Looked up once in InitInternal as the first matching component on this object or its
		// children.
		_slotsController = GetComponentInChildren<InventoryModificatorSlotsController>();
	}

	private void CaptureAchievement()
	{
		var holder = _themeAudio.GetComponent<RaceInventoryAchievementHolder>();
		if (null != holder)
		{
			_achievement = holder.achievement;
		}
	}
}
