/*
 * Fades a line renderer's material colour by an inspector alpha, in edit mode as well. Update
 * reapplies the colour only when alpha changes. It hides the renderer when alpha drops to zero and
 * shows it again when alpha rises above zero.
 */
namespace DDB
{
	using DALRITRO.Utilities;
	using UnityEngine;

	[ExecuteInEditMode]
	[RequireComponent(typeof(LineRenderer))]
	public class DDB_MountainGlowHelper : MonoBehaviour
	{
		[SerializeField]
		[NormalizedRange]
		private float _alpha;

		/// <summary>
		/// Starting at -1 makes the first Update apply the colour for any normalized alpha.
		/// </summary>
		private float _prevAlpha = -1f;

		private LineRenderer _renderer;
		private Material _material;
		private Color _color;

		private static readonly int kColorPropID = Shader.PropertyToID("_Color");

		private void Awake()
		{
			Init();
		}

		private void Update()
		{
			if(_alpha != _prevAlpha)
			{
				_color = _color.SetAlpha(_alpha);

				_material.SetColor(kColorPropID, _color);

				if(_alpha <= 0f && _prevAlpha > 0f)
				{
					_renderer.enabled = false;
				}
				else if(_alpha > 0f && _prevAlpha <= 0f)
				{
					_renderer.enabled = true;
				}

				_prevAlpha = _alpha;
			}
		}

		private void Init()
		{
			_renderer = GetComponent<LineRenderer>();
			// The shared material is edited, so every renderer using it shows the same alpha.
			_material = _renderer.sharedMaterial;
			_color = _material.GetColor(kColorPropID);
		}
	}
}
