/*
 * Asset that maps each surface particle type to the VehicleEffectsGroup used on it. The
 * AutoKeyValueContainer base fills the map from the serialized pair list exposed through items.
 * Populate runs the base fill first and then stores _defaultGroup under
 * SurfaceParticlesType.DEFAULT, so that key ends up with the default group even when the list also
 * has a DEFAULT pair.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Vehicles/" + nameof(VehicleEffectsContainer), fileName = nameof(VehicleEffectsContainer))]
public class VehicleEffectsContainer : AutoKeyValueContainer<SurfaceParticlesType, VehicleEffectsGroup, VehicleEffectsContainer.Pair>
{
    [Serializable]
    public class Pair : IKeyValuePair<SurfaceParticlesType, VehicleEffectsGroup>
    {
        /// <summary>
        /// Explicit interface members; the key is unwrapped from the serialized stable-enum
        /// wrapper.
        /// </summary>
        SurfaceParticlesType IKeyValuePair<SurfaceParticlesType, VehicleEffectsGroup>.key { get { return _type.value; } }
        VehicleEffectsGroup IKeyValuePair<SurfaceParticlesType, VehicleEffectsGroup>.value { get { return _group; } }

        [SerializeField]
        private SurfaceParticlesTypeStableEnum _type;
        [SerializeField]
        private VehicleEffectsGroup _group;
    }

    [Serializable]
    public class PairList : CustomPropertyArray<Pair> { }

    public VehicleEffectsGroup defaultGroup { get { return _defaultGroup; } }

    protected override System.Collections.Generic.IList<Pair> items { get { return _groups.list; } }

    [SerializeField]
    private VehicleEffectsGroup _defaultGroup;
    [SerializeField]
    private PairList _groups = new PairList();

    protected override void Populate()
    {
        base.Populate();

        _container[SurfaceParticlesType.DEFAULT] = _defaultGroup;
    }
}
