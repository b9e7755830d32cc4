/*
 * Water lily preset: leaf width, offset and colour, an optional flower, and one of two movement
 * settings per lily. Most getters roll a new value on each read, so callers read once per lily.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/WaterLilyPreset", fileName = "WaterLilyPreset")]
public class WaterLilyPreset : ScriptableObject
{
	[System.Serializable]
	public struct Movement
	{
		public MovementType type
		{
			get
			{
				return _type;
			}
		}

		public float amp
		{
			get
			{
				return _ampRange.Random();
			}
		}

		public float speed
		{
			get
			{
				return _speedRange.Random();
			}
		}

		public Movement(MovementType type, FloatRange ampRange)
		{
			_type = type;
			_ampRange = ampRange;
			// New settings start with a speed of 0.01 to 0.02 and the default ease curve.
			_speedRange = new FloatRange(.01f, .02f);
			ease = EaseCurve.Default;
		}

		[SerializeField]
		FloatRange _ampRange;
		[SerializeField]
		FloatRange _speedRange;
		[SerializeField]
		public EaseCurve ease;
		/// <summary>
		/// Hidden because the kind is fixed by which field holds the setting.
		/// </summary>
		[SerializeField, HideInInspector]
		MovementType _type;
	}
	
	public enum MovementType
	{
		Horizontal,
		Vertical
	}
	
	public float leafWidth
	{
		get
		{
			float width = _leafWidthRange.Random();
			// Snaps to the step: 3.3 with step 0.5 gives Round(6.6) = 7, so 3.5. The default
			// bounds 2 and 6 are multiples of 0.5, so the result stays inside them.
			width = Mathf.Round(width / _leafWidthStep) * _leafWidthStep;
			return width;
		}
	}
	
	public float leafOffsetFactor
	{
		get
		{
			return _leafOffsetFactorRange.Random();
		}
	}

	public Color leafColor
	{
		get
		{
			// Samples the gradient at a random point from 0 to 1.
			float t = RandomUtility.fromZeroToOne;
			return _leafColor.Evaluate(t);
		}
	}

	public bool hasFlower
	{
		get
		{
			return RandomUtility.GetLucky(_flowerProbability);
		}
	}

	public Sprite flowerSprite
	{
		get
		{
			if (_flowerSprites.Length > 0) return _flowerSprites.Random();

			return null;
		}
	}

	public Movement movement
	{
		get
		{
			// Either setting is picked at random and returned as a copy of the struct.
			return RandomUtility.trueOrFalse ? _horizontalMovement : _verticalMovement;
		}
	}

	[Header("Leaves")]
	[SerializeField]
	FloatRange _leafWidthRange = new FloatRange(2f, 6f);
	[SerializeField]
	float _leafWidthStep = .5f;
	[SerializeField, MinMaxRange(-1f, 1f)]
	FloatRange _leafOffsetFactorRange = new FloatRange(-.5f, .5f);
	[SerializeField]
	Gradient _leafColor;

	[Header("Flowers")]
	[SerializeField, NormalizedRange]
	float _flowerProbability = .42f;
	[SerializeField]
	Sprite[] _flowerSprites = new Sprite[0];

	[Header("Movement")]
	[SerializeField]
	Movement _horizontalMovement = new Movement(MovementType.Horizontal, new FloatRange(.01f, .03f));
	/// <summary>
	/// The vertical amplitude range has equal ends, so its amplitude is always 0.005.
	/// </summary>
	[SerializeField]
	Movement _verticalMovement = new Movement(MovementType.Vertical, new FloatRange(.005f, .005f));
}
