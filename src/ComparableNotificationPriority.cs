/*
 * Wraps NotificationPriority with a reversed comparison, so a larger value compares as smaller and
 * comes out first from a min-first queue.
 */
using System;

public struct ComparableNotificationPriority : IComparable<ComparableNotificationPriority>
{
	private NotificationPriority _priority;
	
	public ComparableNotificationPriority(NotificationPriority priority)
	{
		_priority = priority;
	}

	public int CompareTo(ComparableNotificationPriority other)
	{
		if (other._priority < _priority)
		{
			return -1;
		}
		if (other._priority > _priority)
		{
			return 1;
		}
		return 0;
	}
}
