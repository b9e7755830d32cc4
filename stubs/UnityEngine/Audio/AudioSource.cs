// Stand-in for the engine's AudioSource and AudioClip: playback position and state follow the audio clock; no sound is made.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private AudioClip()
		{
		}

		public int samples { get; internal set; }

		public int frequency { get; internal set; }

		public float length
		{
			get { return this.frequency > 0 ? this.samples / (float)this.frequency : 0f; }
		}
	}

	// Stand-in for the engine's audio settings: dspTime is the audio clock, here the engine's unscaled clock.
	public static class AudioSettings
	{
		public static double dspTime
		{
			get { return Time.unscaledTimeValue; }
		}
	}

	public sealed class AudioSource : Behaviour
	{
		private AudioClip clipValue;
		// Run-time state: a copy made by Instantiate starts afresh, as in the engine.
		[System.NonSerialized]
		private bool scheduled;
		[System.NonSerialized]
		private bool paused;
		// Audio-clock time at which clip position zero plays (playback position = (now - origin) * pitch).
		[System.NonSerialized]
		private double origin;
		[System.NonSerialized]
		private double startTime;
		[System.NonSerialized]
		private double endTime = double.MaxValue;
		[System.NonSerialized]
		private float pausedPosition;

		public AudioClip clip
		{
			get { return this.clipValue; }
			set
			{
				if (this.clipValue != value)
				{
					this.Stop();
				}
				this.clipValue = value;
			}
		}

		public float volume { get; set; } = 1f;

		public float pitch { get; set; } = 1f;

		public bool loop { get; set; }

		public bool mute { get; set; }

		public bool playOnAwake { get; set; } = true;

		public float spatialBlend { get; set; }

		public float spread { get; set; }

		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

		private static double Now
		{
			get { return AudioSettings.dspTime; }
		}

		private float ClipLength
		{
			get { return this.clipValue != null ? this.clipValue.length : 0f; }
		}

		// True from Play (or a schedule) until Stop, the scheduled end, or the end of a clip that does not loop.
		public bool isPlaying
		{
			get
			{
				if (!this.scheduled || this.paused)
				{
					return false;
				}
				double now = Now;
				if (now >= this.endTime)
				{
					this.scheduled = false;
					return false;
				}
				if (!this.loop && now >= this.startTime && this.RawPosition(now) >= this.ClipLength)
				{
					this.scheduled = false;
					return false;
				}
				return true;
			}
		}

		private double RawPosition(double now)
		{
			return System.Math.Max(0.0, (now - this.origin) * this.pitch);
		}

		// Playback position in seconds within the clip.
		public float time
		{
			get
			{
				if (this.paused)
				{
					return this.pausedPosition;
				}
				if (!this.isPlaying)
				{
					return 0f;
				}
				double position = this.RawPosition(Now);
				float length = this.ClipLength;
				if (this.loop && length > 0f)
				{
					position %= length;
				}
				return (float)position;
			}
			set
			{
				if (this.paused)
				{
					this.pausedPosition = value;
					return;
				}
				double now = Now;
				this.origin = now - (this.pitch != 0f ? value / this.pitch : 0.0);
				if (this.startTime > now)
				{
					this.origin = this.startTime - (this.pitch != 0f ? value / this.pitch : 0.0);
				}
			}
		}

		public int timeSamples
		{
			get { return this.clipValue != null ? (int)(this.time * this.clipValue.frequency) : 0; }
			set
			{
				if (this.clipValue != null && this.clipValue.frequency > 0)
				{
					this.time = value / (float)this.clipValue.frequency;
				}
			}
		}

		public void Play()
		{
			this.PlayScheduled(Now);
		}

		public void PlayDelayed(float delay)
		{
			this.PlayScheduled(Now + delay);
		}

		public void PlayScheduled(double time)
		{
			this.scheduled = true;
			this.paused = false;
			this.startTime = time;
			this.origin = time;
			this.endTime = double.MaxValue;
		}

		public void SetScheduledStartTime(double time)
		{
			double shift = time - this.startTime;
			this.startTime = time;
			this.origin += shift;
		}

		public void SetScheduledEndTime(double time)
		{
			this.endTime = time;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
			this.scheduled = false;
			this.paused = false;
			this.endTime = double.MaxValue;
		}

		public void Pause()
		{
			if (!this.isPlaying)
			{
				return;
			}
			this.pausedPosition = this.time;
			this.paused = true;
		}

		public void UnPause()
		{
			if (!this.paused)
			{
				return;
			}
			this.paused = false;
			double now = Now;
			this.startTime = now;
			this.origin = now - (this.pitch != 0f ? this.pausedPosition / this.pitch : 0.0);
		}
	}

	// Stand-in for the engine's AudioListener: the global volume and pause flag are kept.
	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;

		public static bool pause { get; set; }
	}

	// Stand-in for the engine's low-pass filter: keeps its cutoff; filters nothing.
	public sealed class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000f;
	}
}
