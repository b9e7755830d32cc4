/*
 * Keeps a rare-tree generator running only between an obstacle generator's quest being queued and
 * being spawned. The generator starts disabled in Awake, is enabled on the queued event and is
 * disabled again on the spawned event.
 */
using UnityEngine;

public class SWR_RareTreeGeneratorController : MonoBehaviour
{
    [SerializeField]
    private TickableGenerator _generator = null;
    [SerializeField]
    private SWR_ObstacleGenerator _obstacleGenerator = null;

    private void Awake()
    {
        // Stays off until the first quest is queued.
        _generator.enabled = false;
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    #region Event Handlers
    private void OnQuestQueued()
    {
        _generator.enabled = true;
    }

    private void OnQuestSpawned()
    {
        _generator.enabled = false;
    }
    #endregion

    #region Subscription
    private void Subscribe()
    {
        _obstacleGenerator.onQuestQueued += OnQuestQueued;
        _obstacleGenerator.onQuestSpawned += OnQuestSpawned;
    }

    private void Unsubscribe()
    {
        _obstacleGenerator.onQuestQueued -= OnQuestQueued;
        _obstacleGenerator.onQuestSpawned -= OnQuestSpawned;
    }
    #endregion
}
