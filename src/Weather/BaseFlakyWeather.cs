using UnityEngine;
using WunderCameraExtra;

namespace Weather
{
	/// <summary>
	/// Weather made of falling particles (flakes) pinned to the camera: the particles play while
	/// the weather is on and stop emitting when it ends, letting the flakes already out fall.
	/// </summary>
	public abstract class BaseFlakyWeather : BaseWeather
	{
		[SerializeField]
		protected ParticleSystem _particles;

		[SerializeField]
		protected WunderCameraAnchorPin _particlesPin;

		/// <summary>
		/// The main modules of the root particle system and all its children.
		/// </summary>
		protected ParticleSystem.MainModule[] _particlesMain;

		public override void Init(WeatherController owner, WeatherController.Exposed exposed)
		{
			base.Init(owner, exposed);

			var systems = _particles.GetComponentsInChildren<ParticleSystem>(true);
			_particlesMain = new ParticleSystem.MainModule[systems.Length];
			for (int i = 0, l = systems.Length; i < l; i++)
			{
				_particlesMain[i] = systems[i].main;
			}

			_owner.camera.AddSubordinate(_particlesPin);

			_particles.Stop(true);
		}

		/// <summary>
		/// With prewarm the particles start as if they had been falling a while; without it they
		/// start from the top.
		/// </summary>
		public void SetPrewarmState(bool prewarm)
		{
			for (int i = 0, l = _particlesMain.Length; i < l; i++)
			{
				_particlesMain[i].prewarm = prewarm;
			}
		}

		public override bool Begin()
		{
			bool result = base.Begin();

			if (result)
			{
				BeginInternal();
			}

			return result;
		}

		public override bool End()
		{
			bool result = base.End();

			if (result)
			{
				EndInternal();
			}

			return result;
		}

		public override void Clear()
		{
			base.Clear();

			_particles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
		}

		protected virtual void BeginInternal()
		{
			_particles.Play(true);
		}

		protected virtual void EndInternal()
		{
			_particles.Stop(true, ParticleSystemStopBehavior.StopEmitting);
		}
	}
}
