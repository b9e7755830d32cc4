/*
 * Preset asset holding the goat and ferret surface effect containers; CopySerialized copies the
 * two inspector references into public non-serialized fields and returns true.
 */
using UnityEngine;

namespace Race
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/SurfaceEffectsContainer", fileName = "RacePetSurfaceEffectsContainer")]
	public class PetSurfaceEffectGlobalContainer : BasePreset
	{
		#region Inspector variables

		[SerializeField]
		private GoatPetSurfaceEffectContainer _goat;
		[SerializeField]
		private FerretPetSurfaceEffectContainer _ferret;

		#endregion

		#region Public variables

		[System.NonSerialized]
		public GoatPetSurfaceEffectContainer goat;
		[System.NonSerialized]
		public FerretPetSurfaceEffectContainer ferret;

		#endregion

		#region Init & deinit

		protected override bool CopySerialized()
		{
			goat = _goat;
			ferret = _ferret;

			return true;
		}

		#endregion
	}
}
