/*
 * Decoration generator that fills the shared billboard pool, if it is not yet filled, with the
 * preset's billboard prefabs under the spawn parent, then runs the base initialization.
 */
using Race.Consts;
using Quests.BillboardsInternal;
using DALRITRO.Utilities;
using UnityEngine;

public class BillboardDecorationGenerator : DecorationGenerator
{
    [SerializeField]
    private BillboardsDecorationPreset _preset;

    public override void Init()
    {
        InitPool();
        base.Init();
    }

    private void InitPool()
    {
        var pool = BillboardsPool.I;
        if (!pool.isInited)
        {
            var spawnParent = _spawnParent;
            var prefabs = _preset.billboards;
            // The pool capacity equals the number of prefabs.
            var capacity = prefabs.Length;
            pool.Init(capacity, prefabs, spawnParent);
        }
    }
}
