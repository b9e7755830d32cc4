/*
 * Implements INotificationQueue as a growable first-in first-out queue. The constructors create it
 * empty, with an initial capacity, or filled from a collection in its enumeration order.
 */
using System.Collections.Generic;

namespace NotificationInternal
{
    public class NotificationQueue : INotificationQueue
    {
        private Queue<BaseNotification> _queue = null;

        public NotificationQueue() : base()
        {
            _queue = new Queue<BaseNotification>();
        }

        /// <summary>
        /// count only sizes the initial storage; the queue still grows past it.
        /// </summary>
        public NotificationQueue(int count) : base()
        {
            _queue = new Queue<BaseNotification>(count);
        }

        public NotificationQueue(IEnumerable<BaseNotification> collection) : base()
        {
            _queue = new Queue<BaseNotification>(collection);
        }

        public int Count
        {
            get { return _queue.Count; }
        }

        /// <summary>
        /// On an empty queue, Dequeue and Peek throw InvalidOperationException, as Queue&lt;T&gt;
        /// does.
        /// </summary>
        public BaseNotification Dequeue()
        {
            return _queue.Dequeue();
        }

        public void Enqueue(BaseNotification notification)
        {
            _queue.Enqueue(notification);
        }

        public BaseNotification Peek()
        {
            return _queue.Peek();
        }
    }
}
