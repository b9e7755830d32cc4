/*
 * Receiver that registers with NotificationManager while enabled and unregisters on disable,
 * unless the manager is already destroyed.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class AutoSubscribeNotificationReceiver : BaseNotificationReceiver
{
	protected virtual void OnEnable()
	{
		NotificationManager.I.SubscribeReceiver(this);
	}

	protected virtual void OnDisable()
	{
		if (false == NotificationManager.isDestroyed)
		{
			NotificationManager.I.UnsubscribeReceiver(this);
		}
	}
}
