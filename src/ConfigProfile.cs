using System;
using UnityEngine;
using WunderCameraExtra;

/// <summary>
/// Game-wide tuning values in one asset, read through ConfigManager.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Managers/" + nameof(ConfigProfile), fileName = nameof(ConfigProfile))]
public class ConfigProfile : ScriptableObject
{
	[Serializable]
	public class Gameplay
	{
		/// <summary>
		/// How the random power-up generator weights its draw.
		/// </summary>
		[Serializable]
		public class ModificatorRules
		{
			[SerializeField]
			private bool _isGuaranteedRuleUsed;
			[SerializeField]
			private int _guaranteedThreshold;
			[SerializeField]
			private bool _isSimultaneousRuleUsed;

			/// <summary>
			/// An entry missing for guaranteedThreshold picks or more becomes almost certain.
			/// </summary>
			public bool isGuaranteedRuleUsed
			{
				get { return _isGuaranteedRuleUsed; }
			}

			public int guaranteedThreshold
			{
				get { return _guaranteedThreshold; }
			}

			/// <summary>
			/// An entry already held twice at once is not drawn again.
			/// </summary>
			public bool isSimultaneousRuleUsed
			{
				get { return _isSimultaneousRuleUsed; }
			}
		}

		[Serializable]
		public class Race
		{
			[Serializable]
			public class QuestCounter
			{
				[SerializeField]
				private float _startShowDuration = 2f;
				[SerializeField]
				private float _fadeOutDelay = 2f;
				[SerializeField]
				private float _fadeInDuration = 0.3f;
				[SerializeField]
				private float _fadeOutDuration = 0.3f;

				public float startShowDuration
				{
					get { return _startShowDuration; }
				}

				public float fadeOutDelay
				{
					get { return _fadeOutDelay; }
				}

				public float fadeInDuration
				{
					get { return _fadeInDuration; }
				}

				public float fadeOutDuration
				{
					get { return _fadeOutDuration; }
				}
			}

			[Serializable]
			public class Other
			{
				[SerializeField]
				private float _vehicleCameraPinDuration = 0.5f;
				[SerializeField]
				private WunderCameraShakerPreset _damageCameraShakerPreset;
				[SerializeField]
				private Vector2 _vehicleFollowerOffset = Vector2.one;

				public float vehicleCameraPinDuration
				{
					get { return _vehicleCameraPinDuration; }
				}

				public WunderCameraShakerPreset damageCameraShakerPreset
				{
					get { return _damageCameraShakerPreset; }
				}

				/// <summary>
				/// How strongly the race camera follows the vehicle on each axis.
				/// </summary>
				public Vector2 vehicleFollowerOffset
				{
					get { return _vehicleFollowerOffset; }
				}
			}

			[SerializeField]
			private QuestCounter _questCounter = new QuestCounter();
			[SerializeField]
			private Other _other = new Other();

			public QuestCounter questCounter
			{
				get { return _questCounter; }
			}

			public Other other
			{
				get { return _other; }
			}
		}

		[SerializeField]
		private ModificatorRules _normalModificatorRules = new ModificatorRules();
		[SerializeField]
		private ModificatorRules _assistedModificatorRules = new ModificatorRules();
		[SerializeField]
		private Race _race = new Race();

		public ModificatorRules normalModificatorRules
		{
			get { return _normalModificatorRules; }
		}

		/// <summary>
		/// Used instead of the normal rules while AssistanceManager asks for assistance.
		/// </summary>
		public ModificatorRules assistedModificatorRules
		{
			get { return _assistedModificatorRules; }
		}

		public Race race
		{
			get { return _race; }
		}
	}

	[Serializable]
	public class BugReporting
	{
		[SerializeField]
		private bool _sendLowFpsBugReports;
		[SerializeField]
		private float _lowFpsThreshold = 20f;
		[SerializeField]
		private float _fpsReportTimeout = 300f;
		[SerializeField]
		private float _sceneLoadReportTimeout = 10f;

		public bool sendLowFpsBugReports
		{
			get { return _sendLowFpsBugReports; }
		}

		public float lowFpsThreshold
		{
			get { return _lowFpsThreshold; }
		}

		/// <summary>
		/// Seconds between two low-frame-rate reports.
		/// </summary>
		public float fpsReportTimeout
		{
			get { return _fpsReportTimeout; }
		}

		/// <summary>
		/// Seconds after a scene load before the frame rate may be reported.
		/// </summary>
		public float sceneLoadReportTimeout
		{
			get { return _sceneLoadReportTimeout; }
		}
	}

	[SerializeField]
	private Gameplay _gameplay = new Gameplay();
	[SerializeField]
	private BugReporting _bugReporting = new BugReporting();

	public Gameplay gameplay
	{
		get { return _gameplay; }
	}

	public BugReporting bugReporting
	{
		get { return _bugReporting; }
	}
}
