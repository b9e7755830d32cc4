/*
 * Fixed-capacity circular buffer that keeps elements in a backing array between a begin index
 * (oldest) and an end index (next write slot), wrapping both modulo the capacity. Pushing at the
 * back of a full buffer overwrites the oldest element instead of growing. The count field tells a
 * full buffer from an empty one, because begin equals end in both cases. Changing the capacity
 * copies the live elements into a new array starting at index 0. The IList and ICollection members
 * are built on the indexer, PushBack and PopFront, so they follow the same wrap and overwrite
 * rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DALRITRO.Collections
{
public class RingBuffer<T> :
    IEnumerable,
    IEnumerable<T>,
    ICollection<T>,
    IList<T>
{
    const string kIndexIsOutOfRange = "Array index is out of range: {0}, count {1}";

    /// <summary>
    /// Physical storage. Logical element i lives at (_begin + i) % _capacity.
    /// </summary>
    T[] _rawData;

    int _count;

    int _capacity;

    /// <summary>
    /// Index of the oldest element. It only has meaning while _count is above 0.
    /// </summary>
    int _begin;

    /// <summary>
    /// Slot that the next PushBack writes to, one past the newest element and wrapped to 0 at the
    /// capacity.
    /// </summary>
    int _end;

    public RingBuffer(int capacity)
    {
        CheckCapacity(capacity);

        _capacity = capacity;
        _rawData = new T[capacity];
    }

    /// <summary>
    /// Exposes the backing array itself, in physical order and not in logical order.
    /// </summary>
    public T[] rawData => _rawData;

    public int count => _count;

    public int capacity
    {
        get
        {
            return _capacity;
        }

        set
        {
            if (value == _capacity) return;

            CheckCapacity(value);
            // When shrinking below the count, the oldest elements are dropped first, so the copy
            // below keeps the newest ones.
            if (_count > value) RemoveFront(_count - value);

            var data = new T[value];

            // Contiguous case: the live range does not wrap, or the buffer is empty. A full buffer
            // has _begin == _end and goes to the wrapped branch.
            if (_begin < _end || _count == 0)
            {
                int length;
                if (_capacity < value)
                {
                    length = _count;
                    Array.Copy(_rawData, _begin, data, 0, length);
                }
                else
                {
                    length = System.Math.Min(value, _end - _begin);
                    Array.Copy(_rawData, _end - length, data, 0, length);
                }
                _end = length;
            }
            else
            {
                // Wrapped and growing, for example capacity 4, full, begin 2: raw[2..4) goes to
                // data[0..2) and raw[0..2) to data[2..4), so _end = 4 - 2 + 2 = 4.
                if (_capacity < value)
                {
                    Array.Copy(_rawData, _begin, data, 0, _capacity - _begin);
                    Array.Copy(_rawData, 0, data, _capacity - _begin, _end);
                    _end = _capacity - _begin + _end;
                }
                else
                {
                    // Wrapped and shrinking, for example capacity 4, begin 3, end 1, new capacity
                    // 3: the tail part copies raw[3] (length 1), the head part copies raw[0]
                    // (length2 1), so _end = 2.
                    int length = System.Math.Min(value, _capacity - _begin),
                        length2 = 0;
                    Array.Copy(_rawData, _begin, data, 0, length);
                    if (value - length > 0)
                    {
                        length2 = System.Math.Min(value - length, _end);
                        Array.Copy(_rawData, 0, data, length, length2);
                    }
                    _end = length + length2;
                }
            }

            // After copying, the data always starts at index 0, and a full buffer writes there next.
            _begin = 0;
            if (_end == value) _end = 0;
            _rawData = data;
            _capacity = value;
        }
    }

    public bool isEmpty => _count == 0;

    public bool isFull => _count == _capacity;

    /// <summary>
    /// Index 0 is the oldest element. Out-of-range indexes throw before the modulo so that they
    /// cannot wrap onto valid slots.
    /// </summary>
    public T this[int i]
    {
        get
        {
            if (i < 0 || i >= _count) throw new IndexOutOfRangeException();
            return _rawData[(_begin + i) % _capacity];
        }

        set
        {
            if (i < 0 || i >= _count) throw new IndexOutOfRangeException();
            _rawData[(_begin + i) % _capacity] = value;
        }
    }

    public T front
    {
        get
        {
            if (isEmpty) throw new InvalidOperationException("The buffer is empty");
            return _rawData[_begin];
        }
    }
    public T back
    {
        get
        {
            if (isEmpty) throw new InvalidOperationException("The buffer is empty");
            // The newest element sits just before _end. When _end is 0 it wraps to the last slot
            // of the array.
            var index = (_end > 0) ? _end - 1 : _capacity - 1;
            return _rawData[index];
        }

        set
        {
            if (isEmpty) throw new InvalidOperationException("The buffer is empty");
            var index = (_end > 0) ? _end - 1 : _capacity - 1;
            _rawData[index] = value;
        }
    }

    /// <summary>
    /// Moves the logical start only while the buffer is full. The double modulo keeps negative
    /// counts in range: for capacity 4, begin 1 and count -3, (1 - 3) % 4 = -2, then +4 and %4
    /// gives 2.
    /// </summary>
    public void Rotate(int count)
    {
        if (_count == _capacity)
        {
            _begin = (((_begin + count) % _capacity) + capacity) % capacity;
            _end = (((_end + count) % _capacity) + capacity) % capacity;
        }
    }

    /// <summary>
    /// On a full buffer the write lands on the oldest slot and begin advances. For capacity 3
    /// holding A,B,C with begin 0, pushing D gives B,C,D with begin 1.
    /// </summary>
    public void PushBack(T item)
    {
        _rawData[_end] = item;
        _end = (_end + 1) % _capacity;
        if (_count == _capacity)
        {
            _begin = (_begin + 1) % _capacity;
        }
        else
        {
            ++_count;
        }
    }

    public T PopFront()
    {
        if (isEmpty) throw new InvalidOperationException("The buffer is empty");

        var item = _rawData[_begin];
        // Resets the vacated slot so that the array no longer holds the removed item.
        _rawData[_begin] = default(T);
        _begin = (_begin + 1) % _capacity;
        --_count;

        return item;
    }

    public T PeekFront()
    {
        if (isEmpty) throw new InvalidOperationException("The buffer is empty");

        return _rawData[_begin];
    }

    public void RemoveFront(int count)
    {
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count", "Must be equal to or greater than 0");
        }
        else if (count > _count)
        {
            throw new ArgumentOutOfRangeException("count", "Must be less than or equal to RingBuffer.count");
        }

        // Clears the removed slots in logical order. The modulo handles ranges that wrap past the
        // end of the array.
        for (var i = _begin; i < _begin + count; ++i)
        {
            _rawData[i % _capacity] = default(T);
        }
        _begin = (_begin + count) % _capacity;
        _count -= count;
    }

    public void RemoveBack(int count)
    {
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count", "Must be equal to or greater than 0");
        }
        else if (count > _count)
        {
            throw new ArgumentOutOfRangeException("count", "Must be less than or equal to RingBuffer.count");
        }

        // Walks backwards from the newest slot. i can go negative, so the double modulo maps it
        // back into [0, capacity).
        for (var i = _end - 1; i >= _end - count; --i)
        {
            var value = ((i % _capacity) + _capacity) % _capacity;
            _rawData[value] = default(T);
        }
        _end = (((_end - count) % _capacity) + _capacity) % _capacity;
        _count -= count;
    }

    public void Clear()
    {
        // Resets only the indices and count; old elements stay in rawData until they are
        // overwritten.
        _begin = _end = _count = 0;
    }

    /// <summary>
    /// Yields the elements lazily from oldest to newest.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
        if (_count == 0 || _capacity == 0) yield break;

        for (var i = 0; i < _count; i++)
        {
            yield return _rawData[(_begin + i) % _capacity];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        return GetEnumerator();
    }

    int ICollection<T>.Count => _count;

    bool ICollection<T>.IsReadOnly => false;

    void ICollection<T>.Add(T item)
    {
        PushBack(item);
    }

    void ICollection<T>.Clear()
    {
        _begin = 0;
        _end = 0;
        _count = 0;
    }

    bool ICollection<T>.Contains(T item)
    {
        return ((IList<T>)this).IndexOf(item) > -1;
    }

    void ICollection<T>.CopyTo(T[] array, int arrayIndex)
    {
        if (array == null)
        {
            throw new ArgumentNullException();
        }
        if (arrayIndex < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (array.Length - arrayIndex < _count)
        {
            throw new ArgumentException();
        }
        // The live range either fits before the end of the array and needs one copy, or it wraps
        // and needs two. For capacity 5, begin 3 and count 4: two elements come from raw[3..5),
        // then two from raw[0..2).
        if (_count <= _capacity - _begin)
        {
            Array.Copy(_rawData, _begin, array, arrayIndex, _count);
        }
        else
        {
            var length = _capacity - _begin;
            var border = _count - length;

            Array.Copy(_rawData, _begin, array, arrayIndex, length);
            Array.Copy(_rawData, 0, array, arrayIndex + length, border);
        }
    }

    bool ICollection<T>.Remove(T item)
    {
        var _this = this as IList<T>;
        var idx = _this.IndexOf(item);
        if (idx > -1)
        {
            _this.RemoveAt(idx);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Linear search through the indexer with object.Equals, so null items match null slots.
    /// </summary>
    int IList<T>.IndexOf(T item)
    {
        for (int i = count, index = 0; index < i; index++)
        {
            if (object.Equals(item, this[index]))
                return index;
        }
        return -1;
    }

    void IList<T>.Insert(int index, T item)
    {
        if (index < 0 || index > _count)
        {
            throw new ArgumentOutOfRangeException("index");
        }

        if (_count == index)
        {
            PushBack(item);
        }
        else
        {
            // Saves the newest element, shifts index..count-2 up one place, writes the item, then
            // pushes the saved one back. [A,B,C] with insert X at 1 gives A,X,B and then A,X,B,C.
            // On a full buffer that push drops the front.
            var last = back;
            for (var i = _count - 2; i >= index; --i)
            {
                this[i + 1] = this[i];
            }

            this[index] = item;
            PushBack(last);
        }
    }

    void IList<T>.RemoveAt(int index)
    {
        if (index < 0 || index >= _count)
        {
            throw new ArgumentOutOfRangeException("index");
        }

        // Shifts the elements before index one place toward the back, which overwrites the removed
        // one and duplicates the front, then PopFront drops that duplicate. [A,B,C] with
        // RemoveAt(1) gives A,A,C and then A,C.
        for (var i = index; i > 0; --i)
        {
            this[i] = this[i - 1];
        }

        PopFront();
    }

    string GetIndexIsOutOfRangeMessage(int i)
    {
        return string.Format(kIndexIsOutOfRange, i, _count);
    }

    /// <summary>
    /// Only negative capacities are rejected; zero passes.
    /// </summary>
    static void CheckCapacity(int capacity)
    {
        if (capacity < 0)
        {
            throw new ArgumentOutOfRangeException("capacity", "Must be equal to or greater than 0");
        }
    }
}
}
