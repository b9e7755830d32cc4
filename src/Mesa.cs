/*
 * Pooled mesa that shifts its sorting order on each spawn by a counter shared by all mesas.
 * Successive mesas therefore draw in a repeating order above their Inspector value. The mesa is
 * hidden while pooled.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Mesa : EnvironmentItem
{
    private const int kLoopedSortOffset = 5;

    private SortingGroup _sortingGroup;

    private int _initSortOrder;
    /// <summary>
    /// Static, so one counter steps through 1, 2, 3, 4, 0 across all instances. An initial order of
    /// 10 gives 11, 12, 13, 14, 10 on successive spawns.
    /// </summary>
    private static int _sortOffset;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _sortingGroup = GetComponent<SortingGroup>();
        if (null != _sortingGroup)
        {
            _initSortOrder = _sortingGroup.sortingOrder;
        }
    }

    public override void OnPush()
    {
        base.OnPush();
        gameObject.SetActive(false);
    }

    public override void OnPop()
    {
        base.OnPop();
        gameObject.SetActive(true);
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        base.OnSpawn(point, pathGenerator);
        if (null != _sortingGroup)
        {
            _sortOffset = (_sortOffset + 1) % kLoopedSortOffset;
            _sortingGroup.sortingOrder = _initSortOrder + _sortOffset;
        }
    }
}
