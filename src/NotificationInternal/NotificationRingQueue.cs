/*
 * Implements INotificationQueue over a RingBuffer sized at construction. Enqueue pushes at the
 * back, while Dequeue and Peek read the front, giving first-in first-out order.
 */
using DALRITRO.Collections;

namespace NotificationInternal
{
    public class NotificationRingQueue : INotificationQueue
    {
        private RingBuffer<BaseNotification> _ringBuffer = null;

        public NotificationRingQueue(int capacity) : base()
        {
            _ringBuffer = new RingBuffer<BaseNotification>(capacity);
        }

        public int Count { get { return _ringBuffer.count; } }

        public BaseNotification Dequeue()
        {
            return _ringBuffer.PopFront();
        }

        public void Enqueue(BaseNotification notification)
        {
            _ringBuffer.PushBack(notification);
        }

        public BaseNotification Peek()
        {
            return _ringBuffer.PeekFront();
        }
    }
}
