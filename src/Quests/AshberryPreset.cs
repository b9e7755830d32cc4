/*
 * Editor-made asset that holds an Ashberry prefab and a placement offset, both exposed read-only,
 * with the offset defaulting to (0, 0.8).
 */
using UnityEngine;

using Quests.AshberryInternal;
using DALRITRO.Utilities;

namespace Quests
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/AshberryPreset")]
    public class AshberryPreset : ScriptableObject
	{
		public Vector2 offset { get { return _offset; } }
		public Ashberry prefab { get { return _prefab; } }

		//Editor
		#region Editor Fields

		[SerializeField]
		private Ashberry _prefab;

        [SerializeField]
		private Vector2 _offset = new Vector2(0f, 0.8f);

		#endregion

	}
}
