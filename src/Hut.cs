/*
 * Hut built from child module groups. OnInstantiate collects every group once and calls Init on
 * each. Every spawn then calls Randomize on each group after the base positioning.
 */
using System.Diagnostics.CodeAnalysis;
using DALRITRO.Utilities;
using UnityEngine;

[SuppressMessage("ReSharper", "NotAccessedField.Local")]
[SuppressMessage("ReSharper", "PossibleNullReferenceException")]
public class Hut : EnvironmentItem
{
    private HutsInternal.HutModuleGroup[] _groups;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        InitModules();
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        base.OnSpawn(point, pathGenerator);
        Randomize();
    }

    private void InitModules()
    {
        // Passing true includes inactive children, so groups that are switched off still get Init
        // and Randomize.
        _groups = GetComponentsInChildren<HutsInternal.HutModuleGroup>(true);
        for (int i = 0, iLen = _groups.Length; i < iLen; i++)
        {
            _groups[i].Init();
        }
    }

    private void Randomize()
    {
        for (int i = 0, iLen = _groups.Length; i < iLen; i++)
        {
            _groups[i].Randomize();
        }
    }
}
