/*
 * Refreshes a trigger that may be null or destroyed, without a check at each call site.
 */
using UnityEngine;

public static class KeleCityCameraTriggerExt
{
		public static void RefreshSafe(this KeleCityCameraTrigger trigger)
		{
				if (null != trigger)
						trigger.Refresh();
		}
}
