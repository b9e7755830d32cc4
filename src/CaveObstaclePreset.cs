/*
 * Supplies a cave obstacle's settings as a Unity asset. It holds a start offset, two prefab sets
 * of sections with their pool sizes, warning and designation timings, a reaction time, a viewport
 * position for the display, and one sprite per modificator. The warning and designation timings
 * call Random() on every read. GetModificatorSprite maps a ModificatorName to its sprite.
 */
using UnityEngine;

[CreateAssetMenuAttribute(
	menuName = "ScriptableObjects/Race/Obstacles/CaveObstaclePreset",
	fileName = "CaveObstaclePreset"
)]
public class CaveObstaclePreset : ScriptableObject
{
	// section
	[Header("Sections")]

	[SerializeField]
	private float _startOffset;
	public float startOffset => _startOffset;

	[SerializeField]
	private CaveSection[] _randomSectionsPrefabs;

	[SerializeField]
	private int _randomSectionsPoolSize;
	public int randomSectionsPoolSize => _randomSectionsPoolSize;

	[SerializeField]
	private CaveSection[] _solidSectionPrefabs;

	[SerializeField]
	private int _solidSectionsPoolSize;
	public int solidSectionsPoolSize => _solidSectionsPoolSize;

	// display

	[Header("Display")]

	[SerializeField]
	private FloatRange _warningTimeRange;
	public float warningTime => _warningTimeRange.Random();

	[SerializeField]
	private FloatRange _designationDelayRange;
	public float designationDelay => _designationDelayRange.Random();

	[SerializeField]
	private float _reactTime;
	public float reactTime => _reactTime;

	[SerializeField]
	private Vector2 _displayViewPortPos;

	/// <summary>
	/// Both getters return the serialized array itself, not a copy, so a caller that writes into it
	/// changes what every other caller sees.
	/// </summary>
	public CaveSection[] solidPrefabs => _solidSectionPrefabs;
	public CaveSection[] sectionsPrefabs => _randomSectionsPrefabs;

	public Vector2 displayViewportPos => _displayViewPortPos;

	// modificators
	[Header("Modificators Sprites")]
	[SerializeField]
	private Sprite _bumper;
	[SerializeField]
	private Sprite _jumper;
	[SerializeField]
	private Sprite _booster;
	[SerializeField]
	private Sprite _brake;
	[SerializeField]
	private Sprite _propeller;

	public Sprite GetModificatorSprite(ModificatorName modificatorName)
	{
		switch (modificatorName)
		{
			case ModificatorName.Bumper:
				return _bumper;
			case ModificatorName.Jumper:
				return _jumper;
			case ModificatorName.Booster:
				return _booster;
			case ModificatorName.Brake:
				return _brake;
			case ModificatorName.Propeller:
				return _propeller;
			// Any other enum value yields null. A listed case whose sprite was left unassigned
			// also yields null.
			default: return null;
		}
	}
}
