/*
 * Randomly chooses which decorations on a pipe exit are shown and hides the rest.
 */
using UnityEngine;

public class HangingPipeExit : MonoBehaviour
{

    [SerializeField]   [Tooltip("Decorations which can be active or inactive.")]
                                          private    GameObject[] _decorations;
    [SerializeField]   [Tooltip("Minimum count of active decorations.")]
                                          private    int _minActiveCount = 1;


    public void Randomize() {
        // Shuffling first makes the first activeCount entries a random subset. With integer
        // arguments Random.Range excludes its upper bound, so 4 decorations with a minimum of 1
        // give a count from 1 to 3.
        DALRITRO.Utilities.IListUtility.Shuffle(_decorations);

        int len = _decorations.Length;
        int activeCount = Mathf.Min(UnityEngine.Random.Range(_minActiveCount, len), len);

        for (int i = 0; i < activeCount; i++) {
            _decorations[i].SetActive(true);
        }

        int inactiveCount = len - activeCount;
        for (int i = 0; i < inactiveCount; i++) {
            _decorations[activeCount + i].SetActive(false);
        }
    }

    public static implicit operator bool(HangingPipeExit self) {
        return null != self;
    }

}
