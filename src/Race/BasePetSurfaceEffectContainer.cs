/*
 * Maps surface particle types to effect groups for a pet, using serialized BasePair entries plus
 * one inspector-assigned default group. Populate lets the base container fill itself first and
 * then stores the default group under DEFAULT.
 */
using UnityEngine;

namespace Race
{
	public abstract class BasePetSurfaceEffectContainer<T, P> :
		AutoKeyValueContainer<SurfaceParticlesType, T, P>
		where T : BasePetSurfaceEffectGroup
		where P : BasePetSurfaceEffectContainer<T, P>.BasePair
	{
		#region Inspector variables

		[SerializeField]
		private T _defaultGroup;

		#endregion

		#region Public properties

		public T defaultGroup
		{
			get { return _defaultGroup; }
		}

		#endregion

		#region Init & Deinit

		protected override void Populate()
		{
			base.Populate();

			// Written after the base fill, so the default group replaces any earlier entry for
			// DEFAULT.
			_container[SurfaceParticlesType.DEFAULT] = _defaultGroup;
		}

		#endregion

		//---
		// BasePair
		//---

		[System.Serializable]
		public abstract class BasePair : IKeyValuePair<SurfaceParticlesType, T>
		{
			#region Inspector variables

			[SerializeField]
			private SurfaceParticlesTypeStableEnum _type;

			[SerializeField]
			private T _group;

			#endregion

			#region IKeyValuePair implementation

			SurfaceParticlesType IKeyValuePair<SurfaceParticlesType, T>.key
			{
				get { return _type.value; }
			}

			T IKeyValuePair<SurfaceParticlesType, T>.value
			{
				get { return _group; }
			}

			#endregion
		}
	}
}
