/*
 * Finds the ValleyWallSplitTree children, passes the preset to each, and rerolls them all on
 * Randomize.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Decorations.WallSplit
{
    public class ValleyWallSplitTreesController : MonoBehaviour
    {
        private ValleyWallSplitTree[] _trees;

        public void Init (ValleyWallSplitDecorationPreset preset)
        {
            CaptureTrees();
            InitTrees(preset);
        }

        public void Randomize ()
        {
            for (int i = 0, count = _trees.Length; i < count; i++) {
                _trees[i].Randomize();
            }
        }

        private void CaptureTrees ()
        {
            // Captured once while the trees are still active. Trees that later hide themselves
            // stay in the array, so they are rolled again on the next Randomize.
            _trees = GetComponentsInChildren<ValleyWallSplitTree>();
        }

        private void InitTrees (ValleyWallSplitDecorationPreset preset)
        {
            for (int i = 0, count = _trees.Length; i < count; i++) {
                _trees[i].Init(preset);
            }
        }
    }
}
