/*
 * Editor-made asset holding a Dew prefab and its placement offset, defaulting to (0, 0.8), both
 * exposed read-only.
 */
using UnityEngine;

using Quests.DewInternal;
using DALRITRO.Utilities;

namespace Quests
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/DewPreset")]
    public class DewPreset : ScriptableObject
	{
		public Vector2 offset { get { return _offset; } }
		public Dew prefab { get { return _prefab; } }

		//Editor
		#region Editor Fields

		[SerializeField]
		private Dew _prefab;

        [SerializeField]
		private Vector2 _offset = new Vector2(0f, 0.8f);

		#endregion

	}
}
