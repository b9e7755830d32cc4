/*
 * Ferret surface-effect asset that maps each surface particle type to a
 * FerretPetSurfaceEffectGroup. The serialized pair list feeds the base container through items.
 * ExtractEffects flattens the groups into one prefab per surface type for the requested effect.
 */
using UnityEngine;
using DALRITRO.Collections;
using System.Collections.Generic;

namespace Race
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/EffectContainers/Ferret", fileName = "FeeretEffectContainer")]
	public class FerretPetSurfaceEffectContainer : BasePetSurfaceEffectContainer<FerretPetSurfaceEffectGroup, FerretPetSurfaceEffectContainer.Pair>
	{
		public enum EffectType
		{
			Run
		}

		[System.Serializable]
		public class Pair : BasePair
		{
		}

		[System.Serializable]
		public class PairList : CustomPropertyArray<Pair>
		{
		}

		[SerializeField]
		private PairList _groups = new PairList();

		public Dictionary<SurfaceParticlesType, GameObject> ExtractEffects(EffectType type)
		{
			// The container count is used as capacity, since each surface type contributes at most
			// one entry.
			Dictionary<SurfaceParticlesType, GameObject> extracted = new Dictionary<SurfaceParticlesType, GameObject>(count);

			foreach (KeyValuePair<SurfaceParticlesType, FerretPetSurfaceEffectGroup> kvp in _container)
			{
				SurfaceParticlesType key = kvp.Key;
				FerretPetSurfaceEffectGroup group = kvp.Value;

				switch (type)
				{
					case EffectType.Run:
						extracted.Add(key, group.run);
						break;
					// An effect type without a case adds nothing for that surface. Run is the only
					// enum value, so every group contributes its run prefab.
					default:
						continue;
				}
			}

			return extracted;
		}

		protected override IList<Pair> items { get { return _groups.list; } }
	}
}
