// Stand-in for the engine's VideoPlayer: a player set to play on awake starts when first asked and plays for its clip's length; no frame is decoded.
namespace UnityEngine.Video
{
	public sealed class VideoClip : Object
	{
		public double length { get; internal set; }
	}

	public sealed class VideoPlayer : Behaviour
	{
		// Run-time state: a copy made by Instantiate starts afresh, as in the engine.
		[System.NonSerialized]
		private bool started;
		[System.NonSerialized]
		private double startTime;

		public VideoClip clip { get; set; }

		public bool playOnAwake { get; set; } = true;

		private void StartIfPlayingOnAwake()
		{
			if (this.started || !this.playOnAwake || !this.isActiveAndEnabled)
			{
				return;
			}
			this.started = true;
			this.startTime = Time.timeValue;
		}

		public bool isPrepared
		{
			get
			{
				this.StartIfPlayingOnAwake();
				return this.started;
			}
		}

		public bool isPlaying
		{
			get
			{
				this.StartIfPlayingOnAwake();
				return this.started && this.clip != null && Time.timeValue - this.startTime < this.clip.length;
			}
		}
	}
}
