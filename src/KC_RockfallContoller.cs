/*
 * Plays rockfall effects at random intervals. Each rockfall runs its own endless coroutine on this
 * component, so the generator's Tack does nothing. Init runs the base setup, then initialises and
 * starts every rockfall. Each loop waits a random period, then, if the component is enabled, gives
 * the particles a random duration and plays them with audio.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;



public class KC_RockfallContoller : TickableGenerator
{
	#region Properties

	protected override float momentOffset { get { return 0f; } }

	[SerializeField]
	RockfallArray _rockfalls;

	#endregion




	#region Main
	
	#region BaseAPI

	public override void Init ()
	{
		base.Init();
		InitRockfalls();
	}

	#endregion

	#region Tack

	protected override void Tack (float moment)
	{
		// nothing, already have coroutine
	}

	#endregion

	#region Init

	void InitRockfalls ()
	{
		var rockfalls = _rockfalls.list;
		for (int i = 0, count = rockfalls.Length; i < count; i++)
		{
			var rockfall = rockfalls[i];
			rockfall.Init(this);
			rockfall.Run();
		}
	}

	#endregion

	#endregion




	#region Internals

	[System.Serializable]
	class RockfallArray : CustomPropertyArray<Rockfall>
	{}

	[System.Serializable]
	struct Rockfall
	{
		#region Properties

		[SerializeField]
		RandomPitchAudioClipPlayer _audio;
		[SerializeField]
		ParticleSystem _particles;
		[SerializeField]
		FloatRange _periodRange;
		[SerializeField]
		FloatRange _durationRange;

		#endregion




		#region Main

		#region Base API

		public void Init (KC_RockfallContoller owner)
		{
			_owner = owner;
			// Caches the particle system's main module so each burst can set its duration.
			_main = _particles.main;
		}

		public void Run ()
		{
			_coroutine = _owner.StartCoroutine(RockfallCoroutine());
		}

		public void Clear ()
		{
			_owner.StopCoroutineSafe(ref _coroutine);
		}

		#endregion
		
		#region Coroutine

		IEnumerator RockfallCoroutine ()
		{
			while (true)
			{
				float delay = _periodRange.Random();
				yield return new WaitForSeconds(delay);

				// Disabling the component doesn't stop coroutines started on it, so the timer
				// keeps cycling and only playback is skipped.
				if (_owner.enabled)
				{
					_main.duration = _durationRange.Random();
					_particles.Play();
					_audio.Play();
				}
			}
		}

		#endregion

		#endregion




		#region Internal

		#region Members

		KC_RockfallContoller _owner;
		ParticleSystem.MainModule _main;
		Coroutine _coroutine;

		#endregion

		#endregion
	}

	#endregion
}
