/*
 * Dead tree quest preset whose getters make a fresh random draw on each read. They give a branch
 * height from a range, and a mark or branch sprite from its array, or null when that array is
 * empty. CopySerialized copies the camera shaker preset into a public runtime field.
 */
using UnityEngine;
using DALRITRO.Utilities;
using WunderCameraExtra;

namespace Quests
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/DeadTreePreset")]
    public class DeadTreePreset : BasePreset
    {
		//Editor
		#region Editor Fields

        [SerializeField]
        private FloatRange _branchYPosition = new FloatRange(0.24f, 0.64f);

        [SerializeField]
        private Sprite[] _markSprites = new Sprite[0];
        [SerializeField]
        private Sprite[] _branchSprites = new Sprite[0];

        [SerializeField]
        private WunderCameraShakerPreset _fallShakerPreset;

		#endregion

        /// <summary>
        /// Two reads give two independent draws, so cache the value if one height must be reused.
        /// </summary>
        public float branchYPosition { get { return _branchYPosition.Random(); } }

        public Sprite markSprite { get { return _markSprites.Length != 0 ? IListUtility.Random(_markSprites) : null; } }
        public Sprite branchSprite { get { return _branchSprites.Length != 0 ? IListUtility.Random(_branchSprites) : null; } }

        [System.NonSerialized]
        public WunderCameraShakerPreset fallShakerPreset;

        protected override bool CopySerialized()
        {
            fallShakerPreset = _fallShakerPreset;

            return true;
        }
    }
}
