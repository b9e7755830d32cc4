using UnityEngine;

namespace Weather
{
	/// <summary>
	/// A weather instance owned by the scene's WeatherController. Begin and End switch it on and
	/// off and report the change to the controller; a repeated Begin or End does nothing and
	/// returns false.
	/// </summary>
	public abstract class BaseWeather : MonoBehaviour
	{
		/// <summary>
		/// A manual weather is only begun by scene code; configs holding one are never picked at
		/// random.
		/// </summary>
		[SerializeField]
		private bool _isManual;

		protected WeatherType _type;
		protected WeatherController _owner;
		protected WeatherController.Exposed _exposed;
		protected Transform _transform;
		protected bool _state;

		public WeatherType type
		{
			get { return _type; }
		}

		public bool isManual
		{
			get { return _isManual; }
		}

		/// <summary>
		/// Setting it begins or ends the weather.
		/// </summary>
		public virtual bool state
		{
			get { return _state; }
			set
			{
				if (value)
				{
					Begin();
				}
				else
				{
					End();
				}
			}
		}

		public virtual void Init(WeatherController owner, WeatherController.Exposed exposed)
		{
			_owner = owner;
			_exposed = exposed;
			_transform = transform;
		}

		public virtual bool Begin()
		{
			if (_state)
			{
				return false;
			}

			_state = true;
			_exposed.OnWeatherBegin(this);

			return true;
		}

		public virtual bool End()
		{
			if (!_state)
			{
				return false;
			}

			_state = false;
			_exposed.OnWeatherEnd(this);

			return true;
		}

		/// <summary>
		/// Called when the controller is destroyed; the weather is switched off without notifying
		/// the controller.
		/// </summary>
		public virtual void Clear()
		{
			_state = false;
		}
	}
}
