using DG.Tweening;
using UnityEngine;

#pragma warning disable 649

/// <summary>
/// Music of the eye boss stage: the intro loop, the main theme that replaces it once the eye opens,
/// and a fade-out of whatever plays once the run ends by crash, win or loss.
/// </summary>
public class RMB_OstController : MonoBehaviour
{
	[SerializeField] private AudioSource _loop;
	[SerializeField] private AudioSource _main;
	[SerializeField] private float _loopFadeDuration = 1f;
	[SerializeField] private float _ostFadeDuration = 1f;

	private BaseVehicleController _vehicle;

	private void OnDestroy()
	{
		Unsubscribe();
	}

	public void Init(BaseVehicleController vehicle)
	{
		_vehicle = vehicle;

		Subscribe();
	}

	public void RunLoop()
	{
		_loop.Play();
	}

	/// <summary>
	/// A loop that is playing fades out while the main theme starts; a second call leaves the
	/// playing theme alone.
	/// </summary>
	public void RunMain()
	{
		if (_loop.isPlaying)
		{
			_loop.DOFade(0f, _loopFadeDuration);
		}

		if (!_main.isPlaying)
		{
			_main.Play();
		}
	}

	private void Fade()
	{
		_loop.DOFade(0f, _ostFadeDuration);
		_main.DOFade(0f, _ostFadeDuration);
	}

	private void OnVehicleStateChange(VehicleState state)
	{
		switch (state)
		{
			case VehicleState.Crashed:
			case VehicleState.Won:
			case VehicleState.Lost:
			{
				Fade();
				break;
			}
		}
	}

	private void Subscribe()
	{
		_vehicle.onStateChanged += OnVehicleStateChange;
	}

	private void Unsubscribe()
	{
		if (null != _vehicle)
		{
			_vehicle.onStateChanged -= OnVehicleStateChange;
		}
	}
}
