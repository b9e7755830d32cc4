/*
 * Groups strangers by artefact: each artefact appearance walks in the next group, and the outro
 * finish sends every stranger in every group to idle.
 */
using UnityEngine;

public class SWE_StrangerManager : MonoBehaviour
{
    [System.Serializable]
    public class Strangers
    {
        public string name = null;
        public SWE_Stranger[] strangers = null;
    }

    [SerializeField, Tooltip("According to number of artefact installation")]
    private Strangers[] _strangers = default;

    /// <summary>
    /// Counts the artefacts seen so far; the first appearance uses group 0 and the third uses group
    /// 2, so the array needs a group for each artefact.
    /// </summary>
    private int _currentArtIndex = 0;


    private void Awake()
    {
        SWE_ArtefactManager.artefactAppeared += OnArtAppeared;
        SWE_Bossanova.onBossanovaOutroFinished += OnBossanovaOutroFinished;
    }

    private void OnDestroy()
    {
        SWE_ArtefactManager.artefactAppeared -= OnArtAppeared;
        SWE_Bossanova.onBossanovaOutroFinished -= OnBossanovaOutroFinished;
    }

    private void OnArtAppeared(ArtName artType)
    {
        WalkInStrangers(_currentArtIndex);
        _currentArtIndex++;
    }

    private void WalkInStrangers(int curArtIndex)
    {
        var startegers = _strangers[curArtIndex];
        for (int i = 0; i < startegers.strangers.Length; i++)
        {
            startegers.strangers[i].WalkIn();
        }
    }

    /// <summary>
    /// Every group is idled, including groups that have not walked in yet; SWE_Stranger.Idle checks
    /// its Animator for those.
    /// </summary>
    private void IdleStrangers()
    {
        for (int i = 0; i < _strangers.Length; i++)
        {
            var stranger = _strangers[i];
            for (int j = 0; j < stranger.strangers.Length; j++)
            {
                stranger.strangers[j].Idle();
            }
        }
    }

    private void OnBossanovaOutroFinished(bool _) => IdleStrangers();
}
