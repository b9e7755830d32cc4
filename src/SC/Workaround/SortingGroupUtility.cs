using UnityEngine;
using UnityEngine.Rendering;

namespace SC.Workaround
{
	/// <summary>
	/// Makes sorting groups take in renderers that were added or moved under them: a group is
	/// switched off and on again, which makes it collect its renderers anew.
	/// </summary>
	public static class SortingGroupUtility
	{
		public static void Rebind(this SortingGroup group)
		{
			if (!group.enabled)
			{
				return;
			}
			group.enabled = false;
			group.enabled = true;
		}

		/// <summary>
		/// Rebinds every enabled sorting group on root and below it.
		/// </summary>
		public static void Rebind(Transform root)
		{
			SortingGroup[] groups = root.GetComponentsInChildren<SortingGroup>();
			for (int i = 0; i < groups.Length; ++i)
			{
				groups[i].Rebind();
			}
		}
	}
}
