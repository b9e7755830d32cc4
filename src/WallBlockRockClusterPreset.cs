/*
 * Wall rock cluster preset: row count, width, pool size, overlap, offset, sorting order range, the
 * rock prefab and groups of rock sprites. RockGroup and the preset both pick sprites by index and
 * pass the last index to RandomExcept. Init is called on each group on enable and after inspector
 * edits, which resets that index and recomputes each group's radius.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/WallBlockRockClusterPreset", fileName = "WallBlockRockClusterPreset")]
public class WallBlockRockClusterPreset : ScriptableObject
{
	[System.Serializable]
	public struct RockGroup
	{
		public Sprite sprite
		{
			get
			{
				int length = _sprites.Length;

				if (length > 0)
				{
					// The previous index goes to RandomExcept; after Init it is -1, which matches
					// no valid index.
					_lastSpriteIndex = RandomUtility.RandomExcept(0, length, _lastSpriteIndex);
					return _sprites[_lastSpriteIndex];
				}

				return null;
			}
		}

		public float radius
		{
			get
			{
				return _radius;
			}
		}

		/// <summary>
		/// Must run before sprite or radius are used; InitRockGroups calls it for every group.
		/// </summary>
		public void Init()
		{
			_lastSpriteIndex = -1;

			CalculateRadius();
		}
		
		void CalculateRadius()
		{
			// Starts at float.MaxValue so the loop keeps the smallest value; a group with no
			// sprites keeps float.MaxValue.
			_radius = float.MaxValue;

			for (int i = 0, len = _sprites.Length; i < len; i++)
			{
				var size = _sprites[i].SpriteSize();
				// Half the shorter side. Sizes 2 by 1 and 3 by 4 give 0.5 and 1.5, so the group
				// radius is 0.5.
				float radius = Mathf.Min(size.x, size.y) * .5f;
				_radius = Mathf.Min(_radius, radius);
			}
		}

		[SerializeField]
		Sprite[] _sprites;
		[SerializeField]
		public int count;
		float _radius;
		
		int _lastSpriteIndex;
	}
	
	public Sprite sprite
	{
		get
		{
			int length = _rockSprites.Length;

			if (length > 0)
			{
				// Same last-index handling as RockGroup.sprite, but this index is never reset by
				// InitRockGroups.
				_lastSpriteIndex = RandomUtility.RandomExcept(0, length, _lastSpriteIndex);
				return _rockSprites[_lastSpriteIndex];
			}
			
			return null;
		}
	}

	public int rowCount
	{
		get
		{
			return _rowCount;
		}
	}

	public float width
	{
		get
		{
			return _width;
		}
	}

	public int poolSize
	{
		get
		{
			return _poolSize;
		}
	}

	public float rockOverlapFactor
	{
		get
		{
			return _rockOverlapFactor;
		}
	}

	public float offsetFactor
	{
		get
		{
			return _offsetFactor;
		}
	}

	public IntRange sortOrderRange
	{
		get
		{
			return _sortOrderRange;
		}
	}

	public WallBlockRock rockPrefab
	{
		get
		{
			return _rockPrefab;
		}
	}

	public RockGroup[] rockGroups
	{
		get
		{
			return _rockGroups;
		}
	}
	
	/// <summary>
	/// Runs on load and after inspector edits, so radii and indices stay in step with the sprite
	/// arrays.
	/// </summary>
	void OnEnable()
    {
		InitRockGroups();
    }
	
	void OnValidate()
    {
		InitRockGroups();
    }
	
	void InitRockGroups()
    {
        for (int i = 0, len = _rockGroups.Length; i < len; i++)
        {
            _rockGroups[i].Init();
        }
    }
	
	[SerializeField]
	float _width = 1f;
	[SerializeField]
	int _poolSize = 40;
	[SerializeField]
	float _rockOverlapFactor = .1f;
	[SerializeField]
	float _offsetFactor = .5f;
	[SerializeField]
	IntRange _sortOrderRange = new IntRange(-35, -20);
	[SerializeField]
	int _rowCount = 3;
	[SerializeField]
	WallBlockRock _rockPrefab;
	[SerializeField]
	RockGroup[] _rockGroups;

	[SerializeField]
	Sprite[] _rockSprites;
	int _lastSpriteIndex;
}
