/*
 * Creates holder instances from prefabs and caches them by holder type and parent. Create always
 * instantiates a new holder and replaces any cached one for that place. GetOrCreate returns the
 * cached holder when one exists. So two modificators whose names map to the same holder type, such
 * as Carrot and Salt, share one Cannon holder under the same parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

public class ModificatorHolderDispatcher : MonoBehaviour
{
    #region Nested types

    /// <summary>
    /// Cache key. As a struct with no custom equality, it matches when both the holder type and the
    /// parent reference are equal, and a null parent is a valid key of its own.
    /// </summary>
    private struct HolderPlace
    {
        public ModificatorHolder holder;
        public Transform parent;

        public HolderPlace(ModificatorHolder holder, Transform parent)
        {
            this.holder = holder;
            this.parent = parent;
        }
    }

    #endregion Nested types

    #region Fields

    [SerializeField]
    private ModificatorHolderContainer _holderPrefabs;

    private readonly Dictionary<HolderPlace, BaseModificatorHolder> _holders = new Dictionary<HolderPlace, BaseModificatorHolder>();

    #endregion Fields

    #region Methods

    public BaseModificatorHolder Create(ModificatorName type, Transform parent = null)
    {
        ModificatorHolder holderType = ModificatorHelper.GetHolderType(type);
        // With a null parent the instance is created at the scene root and cached under the
        // null-parent key.
        BaseModificatorHolder holder = UnityEngine.Object.Instantiate(GetPrefab(holderType), parent);
        HolderPlace place = new HolderPlace(holderType, parent);
        // Replaces, without destroying, any holder already cached for this place.
        _holders[place] = holder;

        return holder;
    }

    public BaseModificatorHolder GetOrCreate(ModificatorName type, Transform parent = null)
    {
        ModificatorHolder holderType = ModificatorHelper.GetHolderType(type);

        HolderPlace place = new HolderPlace(holderType, parent);
        BaseModificatorHolder holder;
        if (!_holders.TryGetValue(place, out holder))
        {
            holder = Create(type, parent);
            _holders[place] = holder;
        }

        return holder;
    }

    private BaseModificatorHolder GetPrefab(ModificatorHolder type)
    {
        // Looked up by holder type in the serialized container; how it handles a missing type is
        // up to the container.
        return _holderPrefabs[type];
    }

    #endregion Methods
}
