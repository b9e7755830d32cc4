/*
 * Plays scene audio in response to static Bossanova events. The intro start fades the rain
 * ambience out, and the outro finish plays an applause clip picked by how many arts the SWE
 * manager reports as installed. The handlers are added in Awake and removed in OnDestroy.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class SWE_SoundsPlayer : MonoBehaviour
{
	[Header("Sources")]
	[SerializeField]
	private AudioSource _envRainSource = default;
	[SerializeField]
	private AudioSource _applauseSource = default;

	[Header("Clips")]
	[SerializeField]
	private AudioClip _applauseFew = default;
	[SerializeField]
	private AudioClip _applauseNormal = default;
	[SerializeField]
	private AudioClip _applauseMany = default;

	private void Awake()
	{
		Subscribe();
	}

	private void OnDestroy()
	{
		Unsubscribe();
	}

	private void Subscribe()
	{
		SWE_Bossanova.onBossanovaOutroFinished += OnBossanovaFinish;
		SWE_Bossanova.onBossanovaIntroStarted += OnBossanovaStart;
	}

	private void Unsubscribe()
	{
		SWE_Bossanova.onBossanovaOutroFinished -= OnBossanovaFinish;
		SWE_Bossanova.onBossanovaIntroStarted -= OnBossanovaStart;
	}

	private void OnBossanovaStart()
	{
		FadeEnvironmentRainSource();
	}

	private void OnBossanovaFinish(bool isWin)
	{
		// isWin is ignored, so applause plays after both wins and losses.
		PlayApplauseSound();
	}

	private void FadeEnvironmentRainSource()
	{
		// Fades the rain source to volume 0 over 5 seconds.
		AudioSourceUtility.FadeOut(_envRainSource, 5f, 0f, false);
	}

	private void PlayApplauseSound()
	{
		// Example: 4 installed arts picks the normal clip. A count outside 0 to 5 leaves the
		// source's current clip unchanged, and Play still runs.
		switch(UnitySemiSingleton<SWE_Manager>.I.artefacts.installedArtsCount)
		{
			case 0:
			case 1:
			case 2:
				_applauseSource.clip = _applauseFew;
				break;

			case 3:
			case 4:
				_applauseSource.clip = _applauseNormal;
				break;
			
			case 5:
				_applauseSource.clip = _applauseMany;
				break;
		}

		_applauseSource.Play();
	}
}
