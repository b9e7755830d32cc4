using UnityEngine;

/// <summary>
/// A plain list of sprites, read whole or one at random.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Common/RawSpriteContainer")]
public class RawSpriteContainer : ScriptableObject
{
	[SerializeField]
	private Sprite[] _sprites = new Sprite[0];

	/// <summary>
	/// The stored array itself, not a copy.
	/// </summary>
	public Sprite[] sprites
	{
		get { return _sprites; }
	}

	/// <summary>
	/// A new pick on each read; null when the list is empty.
	/// </summary>
	public Sprite random
	{
		get
		{
			if (_sprites.Length == 0)
			{
				return null;
			}

			return _sprites[Random.Range(0, _sprites.Length)];
		}
	}
}
