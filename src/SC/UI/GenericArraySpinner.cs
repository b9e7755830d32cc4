using System;
using UnityEngine;
using UnityEngine.Events;

namespace SC.UI
{
	/// <summary>
	/// Steps through an array of values with an index; at the ends it stops, or wraps round when
	/// cyclic. Every change of the shown value runs OnValueChangedInternal and onValueChange.
	/// </summary>
	public abstract class GenericArraySpinner<T> : MonoBehaviour
	{
		[Serializable]
		public class SpinnerEvent : UnityEvent<T>
		{
		}

		[SerializeField]
		protected bool _isCyclic;

		protected T[] _data;
		protected int _index = -1;

		public abstract SpinnerEvent onValueChange { get; set; }

		public virtual bool isCyclic
		{
			get { return _isCyclic; }
			set { _isCyclic = value; }
		}

		/// <summary>
		/// Setting new data selects its first value, or nothing when the array is empty.
		/// </summary>
		public T[] data
		{
			get { return _data; }
			set
			{
				_data = value;
				SetIndex(_data != null && _data.Length > 0 ? 0 : -1);
			}
		}

		/// <summary>
		/// Selects the first entry equal to value; a value not in the data leaves the index as is.
		/// </summary>
		public void SetIndexedValue(T value)
		{
			if (_data == null)
			{
				return;
			}

			int index = Array.IndexOf(_data, value);
			if (index >= 0)
			{
				SetIndex(index);
			}
		}

		/// <summary>
		/// Leaves value untouched and returns false while nothing is selected.
		/// </summary>
		public bool TryGetIndexedValue(ref T value)
		{
			if (_data == null || _index < 0 || _index >= _data.Length)
			{
				return false;
			}

			value = _data[_index];
			return true;
		}

		public void Next()
		{
			Step(1);
		}

		public void Previous()
		{
			Step(-1);
		}

		protected abstract void OnValueChangedInternal(T value);

		private void Step(int delta)
		{
			if (_data == null || _data.Length == 0)
			{
				return;
			}

			int count = _data.Length;
			int index = _index + delta;
			if (_isCyclic)
			{
				index = ((index % count) + count) % count;
			}
			else if (index < 0 || index >= count)
			{
				return;
			}

			SetIndex(index);
		}

		private void SetIndex(int index)
		{
			_index = index;
			if (_index < 0)
			{
				return;
			}

			T value = _data[_index];
			OnValueChangedInternal(value);
			onValueChange?.Invoke(value);
		}
	}
}
