/*
 * A priority queue with a capacity, which MaxSize reports and Resize changes; TPriority is
 * contravariant.
 */
namespace Priority_Queue {
	internal interface IFixedSizePriorityQueue<TItem, in TPriority>
		: IPriorityQueue<TItem, TPriority>
		where TPriority : System.IComparable<TPriority> {
		void Resize(int maxNodes);
		int MaxSize { get; }
	}
}
