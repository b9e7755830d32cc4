using System.Collections.Generic;
using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Moves the parallax layers with the camera, in the order they were added. Layers added before
	/// the camera hands itself over are initialised then.
	/// </summary>
	public class WunderCameraParallax : BaseWunderCameraSubordinate
	{
		[SerializeField]
		private List<WunderCameraParallaxLayer> _layers = new List<WunderCameraParallaxLayer>();

		/// <summary>
		/// The layer whose object has this name, or null.
		/// </summary>
		public WunderCameraParallaxLayer this[string name]
		{
			get
			{
				for (int i = 0, count = _layers.Count; i < count; ++i)
				{
					if (_layers[i].name == name)
					{
						return _layers[i];
					}
				}
				return null;
			}
		}

		public void Add(WunderCameraParallaxLayer layer)
		{
			if (_layers.Contains(layer))
			{
				return;
			}

			_layers.Add(layer);

			if (null != _master)
			{
				layer.Init(_master);
			}
		}

		/// <summary>
		/// Gives the layers new factors in list order: the i-th gets min - step * i, clamped to the
		/// range per axis.
		/// </summary>
		public void ModifyFactors(in Vector2 min, in Vector2 step, in Vector2Range range)
		{
			for (int i = 0, count = _layers.Count; i < count; ++i)
			{
				Vector2 factor = min - step * i;
				factor.x = Mathf.Clamp(factor.x, range.min.x, range.max.x);
				factor.y = Mathf.Clamp(factor.y, range.min.y, range.max.y);
				_layers[i].factor = factor;
			}
		}

		protected override void Init()
		{
			base.Init();

			for (int i = 0, count = _layers.Count; i < count; ++i)
			{
				_layers[i].Init(_master);
			}
		}

		public override void Apply()
		{
			for (int i = 0, count = _layers.Count; i < count; ++i)
			{
				_layers[i].Apply();
			}
		}
	}
}
