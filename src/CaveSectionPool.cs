/*
 * Holds two random-prefab component pools under one root, one for random sections and one for
 * solid sections, each with its own capacity and prefab set; the Pop methods forward to them.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class CaveSectionPool
{
    public CaveSectionPool(int randomSectionCount, CaveSection[] randomSectionPrefabs,
        int solidSectionCount, CaveSection[] solidSectionPrefabs, Transform root)
    {
        _poolRandom = new RandomComponentPool<CaveSection>(randomSectionCount, randomSectionPrefabs, root);
        _poolSolid = new RandomComponentPool<CaveSection>(solidSectionCount, solidSectionPrefabs, root);
    }

    public CaveSection PopRandom()
    {
        return _poolRandom.Pop();
    }

    public CaveSection PopSolid()
    {
        return _poolSolid.Pop();
    }

    private RandomComponentPool<CaveSection> _poolRandom = null;
    private RandomComponentPool<CaveSection> _poolSolid = null;
}
