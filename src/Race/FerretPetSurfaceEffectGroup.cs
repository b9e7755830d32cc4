/*
 * Per-surface ferret effect set. CopySerialized copies the inspector-assigned run prefab into the
 * public run field that ExtractEffects reads.
 */
using UnityEngine;

namespace Race
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/EffectGroups/Ferret", fileName = "FerretEffectGroup")]
    public class FerretPetSurfaceEffectGroup : BasePetSurfaceEffectGroup
    {
		[SerializeField]
		private GameObject _run;

		[System.NonSerialized]
		public GameObject run;

		protected override bool CopySerialized()
		{
			run = _run;
			return true;
		}
    }
}
