using UnityEngine;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// 2D physics helpers.
	/// </summary>
	public static class Physics2DUtility
	{
		/// <summary>
		/// Sums the mass of the bodies on root (and, with includeChildren, on its whole hierarchy);
		/// bodies on inactive objects count only with includeInactive, kinematic and static bodies
		/// only with includeKinematic.
		/// </summary>
		public static float CalculateTotalMass(Component root, bool includeInactive, bool includeChildren, bool includeKinematic)
		{
			Rigidbody2D[] bodies = includeChildren
				? root.GetComponentsInChildren<Rigidbody2D>(includeInactive)
				: root.GetComponents<Rigidbody2D>();
			float totalMass = 0f;
			foreach (Rigidbody2D body in bodies)
			{
				if (!includeInactive && !body.gameObject.activeInHierarchy)
				{
					continue;
				}
				if (!includeKinematic && body.bodyType != RigidbodyType2D.Dynamic)
				{
					continue;
				}
				totalMass += body.mass;
			}
			return totalMass;
		}
	}
}
