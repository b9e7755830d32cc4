/*
 * Notification queue contract: Enqueue adds an item, Peek reads the head, Dequeue removes the
 * head, and Count gives the size.
 */
namespace NotificationInternal {
	public interface INotificationQueue {
		int Count { get; }
		void Enqueue(BaseNotification notification);
		BaseNotification Dequeue();
		BaseNotification Peek();
	}
}
