// Stand-in for the engine's ParticleSystem: play state and module settings are kept; nothing is drawn. Only a playing
// system whose collision or trigger module is on moves particles (Step, from the physics step): emitted at its rate from
// its position along its forward axis at its start speed, they fall by its gravity modifier times Physics2D.gravity and
// live their start lifetime. One meeting a solid collider (collision on) sends OnParticleCollision(the system's
// GameObject) to that collider's GameObject and ends there; one entering a collider the trigger module lists (trigger on)
// is an Enter particle, and the system's GameObject gets OnParticleTrigger. A stopped system's particles are gone.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear = 0,
		StopEmitting = 1
	}

	public enum ParticleSystemSimulationSpace
	{
		Local = 0,
		World = 1,
		Custom = 2
	}

	public enum ParticleSystemCurveMode
	{
		Constant = 0,
		Curve = 1,
		TwoCurves = 2,
		TwoConstants = 3
	}

	public enum ParticleSystemTriggerEventType
	{
		Inside = 0,
		Outside = 1,
		Enter = 2,
		Exit = 3
	}

	public sealed class ParticleSystem : Component
	{
		private readonly MainSettings mainSettings = new MainSettings();
		private readonly EmissionSettings emissionSettings = new EmissionSettings();
		private readonly ShapeSettings shapeSettings = new ShapeSettings();
		private readonly VelocitySettings velocitySettings = new VelocitySettings();
		private readonly TriggerSettings triggerSettings = new TriggerSettings();
		private readonly TrailSettings trailSettings = new TrailSettings();
		private readonly CollisionSettings collisionSettings = new CollisionSettings();
		// Run-time state: a copy made by Instantiate starts afresh, as in the engine.
		[System.NonSerialized]
		private bool playing;
		[System.NonSerialized]
		private bool emitting;
		[System.NonSerialized]
		private float playStartTime;
		[System.NonSerialized]
		private List<Drop> drops;
		[System.NonSerialized]
		private float toEmit;
		[System.NonSerialized]
		private List<Particle> entered = new List<Particle>();

		private sealed class Drop
		{
			public Vector2 position;
			public Vector2 velocity;
			public float age;
			public bool inside;
		}

		public ParticleSystem()
		{
			PhysicsWorld2D.Add(this);
		}

		// A system that does not loop stops by itself once its duration and the longest particle lifetime have passed.
		public bool isPlaying
		{
			get
			{
				if (this.playing && !this.mainSettings.loop && Time.time - this.playStartTime >= this.mainSettings.duration + this.mainSettings.startLifetime.constantMax)
				{
					this.playing = false;
					this.emitting = false;
				}
				return this.playing;
			}
		}

		public bool isEmitting
		{
			get
			{
				if (this.emitting && !this.mainSettings.loop && Time.time - this.playStartTime >= this.mainSettings.duration)
				{
					this.emitting = false;
				}
				return this.emitting && this.isPlaying;
			}
		}

		public MainModule main
		{
			get { return new MainModule(this.mainSettings); }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this.emissionSettings); }
		}

		public ShapeModule shape
		{
			get { return new ShapeModule(this.shapeSettings); }
		}

		public VelocityOverLifetimeModule velocityOverLifetime
		{
			get { return new VelocityOverLifetimeModule(this.velocitySettings); }
		}

		public TriggerModule trigger
		{
			get { return new TriggerModule(this.triggerSettings); }
		}

		public TrailModule trails
		{
			get { return new TrailModule(this.trailSettings); }
		}

		private List<ParticleSystem> Systems(bool withChildren)
		{
			List<ParticleSystem> systems = new List<ParticleSystem>();
			if (withChildren)
			{
				this.GetComponentsInChildren(true, systems);
			}
			else
			{
				systems.Add(this);
			}
			return systems;
		}

		public void Play()
		{
			this.Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in this.Systems(withChildren))
			{
				if (!system.playing || !system.emitting)
				{
					system.playStartTime = Time.time;
				}
				system.playing = true;
				system.emitting = true;
			}
		}

		public void Stop()
		{
			this.Stop(true, ParticleSystemStopBehavior.StopEmitting);
		}

		public void Stop(bool withChildren)
		{
			this.Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
		}

		// No particle is alive, so stopping emission also ends playing.
		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
		{
			// stopBehavior is ignored and playing ends at once, so the next Step discards every
			// particle, whereas under StopEmitting Unity lets live particles run out their
			// lifetime.
			foreach (ParticleSystem system in this.Systems(withChildren))
			{
				system.playing = false;
				system.emitting = false;
			}
		}

		/// <summary>
		/// Does nothing here, whereas Unity removes the system's live particles; in this stub
		/// particles go only when Step finds the system stopped or their lifetime spent.
		/// </summary>
		public void Clear()
		{
		}

		public void Clear(bool withChildren)
		{
		}

		/// <summary>
		/// Emits nothing here, unlike Unity, which emits count particles at once; only Step's
		/// rate-based emission makes particles.
		/// </summary>
		public void Emit(int count)
		{
		}

		/// <summary>
		/// Does nothing here, whereas Unity advances the simulation by t seconds.
		/// </summary>
		public void Simulate(float t, bool withChildren)
		{
		}

		/// <summary>
		/// Always returns 0 and leaves the array untouched, even while Step holds particles; Unity
		/// copies the live particles into it.
		/// </summary>
		public int GetParticles(Particle[] particles)
		{
			return 0;
		}

		public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
		{
			particles.Clear();
			// Only Enter particles are kept, so Inside, Outside and Exit always give an empty list
			// here, where Unity reports those particles too.
			if (type == ParticleSystemTriggerEventType.Enter && this.entered != null)
			{
				particles.AddRange(this.entered);
			}
			return particles.Count;
		}

		// One physics step of dt seconds among the live solid colliders (see the top of the file).
		internal void Step(float dt, List<Collider2D> solids)
		{
			bool collide = this.collisionSettings.enabled;
			bool trigger = this.triggerSettings.enabled;
			this.entered = this.entered ?? new List<Particle>();
			this.entered.Clear();
			if (!this.isPlaying || !(collide || trigger))
			{
				this.drops = null;
				return;
			}
			this.drops = this.drops ?? new List<Drop>();
			if (this.isEmitting && this.emissionSettings.enabled)
			{
				// Emission uses only rateOverTime.constantMax, ignoring curve modes and
				// rateOverDistance, and carries the fraction in toEmit: at rate 10 and dt 0.02
				// each step adds 0.2, so one particle comes every fifth step. At maxParticles the
				// count is still used up, so those particles are lost, not delayed.
				for (this.toEmit += this.emissionSettings.rateOverTime.constantMax * dt; this.toEmit >= 1f; this.toEmit -= 1f)
				{
					if (this.drops.Count < this.mainSettings.maxParticles)
					{
						// Every particle starts at the transform's position, ignoring the shape
						// module, and moves along the transform's forward axis cast to 2D, so only
						// its x and y count.
						this.drops.Add(new Drop { position = this.transform.position, velocity = (Vector2)this.transform.forward * this.mainSettings.startSpeed });
					}
				}
			}
			for (int i = this.drops.Count - 1; i >= 0; i--)
			{
				Drop drop = this.drops[i];
				drop.velocity += Physics2D.gravity * (this.mainSettings.gravityModifier * dt);
				Vector2 step = drop.velocity * dt;
				Collider2D met = collide ? ParticleSystem.Meet(solids, drop.position, step) : null;
				drop.position += step;
				drop.age += dt;
				bool inside = trigger && this.triggerSettings.colliders.Exists(c => ParticleSystem.Holds(c as Collider2D, drop.position));
				if (inside && !drop.inside)
				{
					this.entered.Add(new Particle { position = drop.position, startLifetime = this.mainSettings.startLifetime.constantMax, remainingLifetime = this.mainSettings.startLifetime.constantMax - drop.age });
				}
				drop.inside = inside;
				if (met != null)
				{
					PhysicsWorld2D.SendToScripts(met.gameObject, "OnParticleCollision", this.gameObject, typeof(GameObject));
				}
				// A particle that meets a solid is removed on the spot, whereas Unity's collision
				// module bounces it by default.
				if (met != null || drop.age >= this.mainSettings.startLifetime.constantMax)
				{
					this.drops.RemoveAt(i);
				}
			}
			if (this.entered.Count > 0)
			{
				PhysicsWorld2D.SendToScripts(this.gameObject, "OnParticleTrigger", null, typeof(GameObject));
			}
		}

		// The nearest solid collider along the particle's step.
		private static Collider2D Meet(List<Collider2D> solids, Vector2 from, Vector2 step)
		{
			float nearest = step.magnitude;
			Collider2D met = null;
			if (nearest <= 0f)
			{
				return null;
			}
			foreach (Collider2D collider in solids)
			{
				float distance;
				Vector2 normal;
				if (collider.enabled && collider.Raycast(from, step / step.magnitude, nearest, out distance, out normal))
				{
					nearest = distance;
					met = collider;
				}
			}
			return met;
		}

		private static bool Holds(Collider2D collider, Vector2 point)
		{
			float distance;
			Vector2 normal;
			return collider != null && collider.isActiveAndEnabled && collider.Raycast(point, Vector2.up, 0f, out distance, out normal);
		}

		/// <summary>
		/// Does nothing here; Unity writes the changed particles back to the system.
		/// </summary>
		public void SetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
		{
		}

		internal sealed class MainSettings
		{
			public float duration = 5f;
			public bool loop = true;
			public bool prewarm;
			public int maxParticles = 1000;
			public MinMaxCurve startLifetime = new MinMaxCurve(5f);
			public MinMaxCurve startSize = new MinMaxCurve(1f);
			public MinMaxGradient startColor = new MinMaxGradient(Color.white);
			public float startSpeed = 5f;
			public float gravityModifier;
			public ParticleSystemSimulationSpace simulationSpace;
			public Transform customSimulationSpace;
			public float simulationSpeed = 1f;
		}

		internal sealed class EmissionSettings
		{
			public bool enabled = true;
			public MinMaxCurve rateOverTime = new MinMaxCurve(10f);
			public MinMaxCurve rateOverDistance = new MinMaxCurve(0f);
		}

		internal sealed class ShapeSettings
		{
			public float radius = 1f;
			public Vector3 position;
			public Vector3 rotation;
			public Vector3 scale = Vector3.one;
		}

		internal sealed class VelocitySettings
		{
			public bool enabled;
			public float xMultiplier = 1f;
			public ParticleSystemSimulationSpace space;
		}

		internal sealed class TriggerSettings
		{
			public bool enabled;
			public readonly List<Component> colliders = new List<Component>();
		}

		internal sealed class CollisionSettings
		{
			public bool enabled;
		}

		internal sealed class TrailSettings
		{
			public MinMaxCurve lifetime = new MinMaxCurve(1f);
		}

		public struct MainModule
		{
			private readonly MainSettings settings;

			internal MainModule(MainSettings settings)
			{
				this.settings = settings;
			}

			public float duration
			{
				get { return this.settings.duration; }
				set { this.settings.duration = value; }
			}

			public bool prewarm
			{
				get { return this.settings.prewarm; }
				set { this.settings.prewarm = value; }
			}

			public int maxParticles
			{
				get { return this.settings.maxParticles; }
				set { this.settings.maxParticles = value; }
			}

			public MinMaxCurve startLifetime
			{
				get { return this.settings.startLifetime; }
				set { this.settings.startLifetime = value; }
			}

			public MinMaxCurve startSize
			{
				get { return this.settings.startSize; }
				set { this.settings.startSize = value; }
			}

			public MinMaxGradient startColor
			{
				get { return this.settings.startColor; }
				set { this.settings.startColor = value; }
			}

			public ParticleSystemSimulationSpace simulationSpace
			{
				get { return this.settings.simulationSpace; }
				set { this.settings.simulationSpace = value; }
			}

			public Transform customSimulationSpace
			{
				get { return this.settings.customSimulationSpace; }
				set { this.settings.customSimulationSpace = value; }
			}

			public float simulationSpeed
			{
				get { return this.settings.simulationSpeed; }
				set { this.settings.simulationSpeed = value; }
			}
		}

		public struct EmissionModule
		{
			private readonly EmissionSettings settings;

			internal EmissionModule(EmissionSettings settings)
			{
				this.settings = settings;
			}

			public bool enabled
			{
				get { return this.settings.enabled; }
				set { this.settings.enabled = value; }
			}

			public MinMaxCurve rateOverTime
			{
				get { return this.settings.rateOverTime; }
				set { this.settings.rateOverTime = value; }
			}

			// For a constant rate the multiplier is the constant itself.
			public float rateOverTimeMultiplier
			{
				get { return this.settings.rateOverTime.constant; }
				set { this.settings.rateOverTime.constant = value; }
			}

			public MinMaxCurve rateOverDistance
			{
				get { return this.settings.rateOverDistance; }
				set { this.settings.rateOverDistance = value; }
			}

			public float rateOverDistanceMultiplier
			{
				get { return this.settings.rateOverDistance.constant; }
				set { this.settings.rateOverDistance.constant = value; }
			}
		}

		public struct ShapeModule
		{
			private readonly ShapeSettings settings;

			internal ShapeModule(ShapeSettings settings)
			{
				this.settings = settings;
			}

			public float radius
			{
				get { return this.settings.radius; }
				set { this.settings.radius = value; }
			}

			public Vector3 position
			{
				get { return this.settings.position; }
				set { this.settings.position = value; }
			}

			public Vector3 rotation
			{
				get { return this.settings.rotation; }
				set { this.settings.rotation = value; }
			}

			public Vector3 scale
			{
				get { return this.settings.scale; }
				set { this.settings.scale = value; }
			}
		}

		public struct VelocityOverLifetimeModule
		{
			private readonly VelocitySettings settings;

			internal VelocityOverLifetimeModule(VelocitySettings settings)
			{
				this.settings = settings;
			}

			public bool enabled
			{
				get { return this.settings.enabled; }
				set { this.settings.enabled = value; }
			}

			public float xMultiplier
			{
				get { return this.settings.xMultiplier; }
				set { this.settings.xMultiplier = value; }
			}

			public ParticleSystemSimulationSpace space
			{
				get { return this.settings.space; }
				set { this.settings.space = value; }
			}
		}

		public struct TriggerModule
		{
			private readonly TriggerSettings settings;

			internal TriggerModule(TriggerSettings settings)
			{
				this.settings = settings;
			}

			public bool enabled
			{
				get { return this.settings.enabled; }
				set { this.settings.enabled = value; }
			}

			public void SetCollider(int index, Component collider)
			{
				while (this.settings.colliders.Count <= index)
				{
					this.settings.colliders.Add(null);
				}
				this.settings.colliders[index] = collider;
			}
		}

		public struct TrailModule
		{
			private readonly TrailSettings settings;

			internal TrailModule(TrailSettings settings)
			{
				this.settings = settings;
			}

			public MinMaxCurve lifetime
			{
				get { return this.settings.lifetime; }
				set { this.settings.lifetime = value; }
			}
		}

		public struct MinMaxCurve
		{
			public ParticleSystemCurveMode mode;
			public float constantMin;
			public float constantMax;

			public MinMaxCurve(float constant)
			{
				this.mode = ParticleSystemCurveMode.Constant;
				this.constantMin = constant;
				this.constantMax = constant;
			}

			public float constant
			{
				get { return this.constantMax; }
				set { this.constantMax = value; }
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		public struct MinMaxGradient
		{
			private Color colorMin;
			private Color colorMax;

			public MinMaxGradient(Color color)
			{
				this.colorMin = color;
				this.colorMax = color;
			}

			// A random colour between the two.
			public MinMaxGradient(Color min, Color max)
			{
				this.colorMin = min;
				this.colorMax = max;
			}

			public Color color
			{
				get { return this.colorMax; }
				set { this.colorMax = value; }
			}

			public static implicit operator MinMaxGradient(Color color)
			{
				return new MinMaxGradient(color);
			}

			// A gradient gives the colours at its two ends; no gradient gives clear colours.
			public static implicit operator MinMaxGradient(Gradient gradient)
			{
				if (gradient == null)
				{
					return new MinMaxGradient();
				}
				return new MinMaxGradient(gradient.Evaluate(0f), gradient.Evaluate(1f));
			}
		}

		public struct Particle
		{
			public Vector3 position { get; set; }

			public float remainingLifetime { get; set; }

			public float startLifetime { get; set; }
		}
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
	}
}
