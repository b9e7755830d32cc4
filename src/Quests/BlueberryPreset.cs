/*
 * Editor-made asset exposing two read-only vectors: a placement offset defaulting to (0, 0.8) and
 * a powerup dead zone defaulting to (1.5, 0.5).
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace Quests
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/BlueberryPreset")]
    public class BlueberryPreset : ScriptableObject
	{
		public Vector2 offset { get { return _offset; } }
        public Vector2 powerupDeadZone { get { return _powerupDeadZone; } }

        [SerializeField]
	    private Vector2 _offset = new Vector2(0f, 0.8f);

        [SerializeField]
        private Vector2 _powerupDeadZone = new Vector2(1.5f, 0.5f);

    }
}
