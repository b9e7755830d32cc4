/*
 * Queues notifications by priority and sends them one at a time to every subscribed receiver. It
 * waits until all receivers that showed the last notification report ready before sending the
 * next. Each priority has its own queue, and non-empty queues sit in a priority queue that serves
 * the larger priority value first. Sending is deferred to frame end, and the readiness check in
 * Send keeps repeated scheduling from overlapping notifications.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using Priority_Queue;
using QueueInternal = NotificationInternal.NotificationQueue;
using RingQueueInternal = NotificationInternal.NotificationRingQueue;
using IQueueInternal = NotificationInternal.INotificationQueue;

public class NotificationManager : UnityAutoSingleton<NotificationManager, UnityAutoSingleton.ImmortalAspect>
{
	private const int kUsualQueueDefaultCapacity = 16;
	private const int kHardwareQueueCapacity = 1;

	private HashSet<BaseNotificationReceiver> _allReceivers = new HashSet<BaseNotificationReceiver>();

	/// <summary>
	/// Receivers still playing the current notification; when this set is empty, the next
	/// notification may be sent.
	/// </summary>
	private HashSet<BaseNotificationReceiver> _usedReceivers = new HashSet<BaseNotificationReceiver>();
	
	private SortedDictionary<NotificationPriority, IQueueInternal> _queues = new SortedDictionary<NotificationPriority, IQueueInternal>();
	private SimplePriorityQueue<IQueueInternal, ComparableNotificationPriority> _activeQueues
		= new SimplePriorityQueue<IQueueInternal, ComparableNotificationPriority>();

	private bool _isReady { get { return _usedReceivers.Count == 0; } }

	public void SubscribeReceiver(BaseNotificationReceiver receiver)
	{
		_allReceivers.Add(receiver);
		receiver.OnSubscribe(OnReceiverReady);
	}

	public void UnsubscribeReceiver(BaseNotificationReceiver receiver)
	{
		// Clearing the callback first stops a still-running tween from reporting back; if this was
		// the last busy receiver, sending resumes.
		receiver.OnSubscribe(null);
		_allReceivers.Remove(receiver);
		if (_usedReceivers.Remove(receiver) && _isReady)
		{
			SendOnNextFrame();
		}
	}

	public void Push(BaseNotification notification, NotificationPriority priority = NotificationPriority.Default)
	{
		// InitQueues creates a queue for every enum value, so this lookup needs InitInternal to
		// have run first.
		var queue = _queues[priority];
		// A queue joins _activeQueues only when it goes from empty to non-empty, so it is never
		// listed twice.
		if (queue.Count == 0)
		{
			_activeQueues.Enqueue(queue, new ComparableNotificationPriority(priority));
		}
		queue.Enqueue(notification);
		SendOnNextFrame();
	}
	
	protected override void InitInternal()
	{
		base.InitInternal();
		InitQueues();
	}

	private void InitQueues()
	{
		var values = EnumUtility.GetValues<NotificationPriority>();
		foreach (NotificationPriority priority in values)
		{
			var queue = CreateQueue(priority);
			_queues.Add(priority, queue);
		}
	}

	private IQueueInternal CreateQueue(NotificationPriority priority)
	{
		switch (priority)
		{
			case NotificationPriority.Default:
			case NotificationPriority.High:
			// Default and High get a ring queue of capacity one; every other priority gets a queue
			// with an initial capacity of 16.
			return new RingQueueInternal(kHardwareQueueCapacity);
		}
		return new QueueInternal(kUsualQueueDefaultCapacity);
	}

	private void SendOnNextFrame()
	{
		StartCoroutine(CoroutineUtility.FrameEndAction(Send));
	}
	
	private void Send()
	{
		const int kOneNotification = 1;
		if (_activeQueues.Count > 0 && _isReady)
		{
			var queue = _activeQueues.First;
			var count = queue.Count;
			if (count > 0)
			{
				var notification = queue.Dequeue();
				// Taking the last item empties this queue, so it leaves _activeQueues until Push
				// adds it back.
				if (count == kOneNotification)
				{
					_activeQueues.Dequeue();
				}
				// With no receivers subscribed, the notification is still dequeued but is shown
				// nowhere.
				foreach (BaseNotificationReceiver receiver in _allReceivers)
				{
					receiver.Show(notification);
					_usedReceivers.Add(receiver);
				}
			}
		}
	}

	private void OnReceiverReady(BaseNotificationReceiver receiver)
	{
		_usedReceivers.Remove(receiver);
		if (_isReady)
		{
			SendOnNextFrame();
		}
	}
}
