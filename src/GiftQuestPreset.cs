/*
 * Holds the gift quest's tree branch settings in one serializable struct. New assets start from
 * kDefault. Branch size and height are sampled on each read, while the probability is a fixed
 * value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/GiftsQuestPreset")]
public class GiftQuestPreset : ScriptableObject

{
    [SerializeField] Tree _tree = Tree.kDefault;

    public Tree tree => _tree;

    [System.Serializable]
    public struct Tree
    {
        public float branchXSize => _branchXSize.Random();
        public float branchYPosition => _branchYPosition.Random();
        public float branchProbability => _branchProbability;

        [SerializeField] FloatRange _branchXSize;
        [SerializeField] FloatRange _branchYPosition;
        [SerializeField] float _branchProbability;

        /// <summary>
        /// With these defaults, a branch's X size falls between 0.2 and 0.32 and its Y position
        /// between 0.5 and 1.0.
        /// </summary>
        public static readonly Tree kDefault = new Tree()
        {
            _branchXSize = new FloatRange(0.2f, 0.32f),
            _branchYPosition = new FloatRange(0.5f, 1.0f),
            _branchProbability = 0.64f
        };
    }
}
