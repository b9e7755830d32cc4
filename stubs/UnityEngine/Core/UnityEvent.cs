// Stand-in for the engine's UnityEvent family: runtime listener lists (no persistent, inspector-set calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		private readonly List<Delegate> listeners = new List<Delegate>();

		protected void AddDelegate(Delegate call)
		{
			if (call != null)
			{
				this.listeners.Add(call);
			}
		}

		protected void RemoveDelegate(Delegate call)
		{
			this.listeners.RemoveAll(listener => listener.Equals(call));
		}

		public void RemoveAllListeners()
		{
			this.listeners.Clear();
		}

		protected Delegate[] Snapshot()
		{
			return this.listeners.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			this.AddDelegate(call);
		}

		public void RemoveListener(UnityAction call)
		{
			this.RemoveDelegate(call);
		}

		public void Invoke()
		{
			foreach (Delegate call in this.Snapshot())
			{
				((UnityAction)call)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			this.AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			this.RemoveDelegate(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in this.Snapshot())
			{
				((UnityAction<T0>)call)(arg0);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call)
		{
			this.AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0, T1> call)
		{
			this.RemoveDelegate(call);
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (Delegate call in this.Snapshot())
			{
				((UnityAction<T0, T1>)call)(arg0, arg1);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call)
		{
			this.AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0, T1, T2> call)
		{
			this.RemoveDelegate(call);
		}

		public void Invoke(T0 arg0, T1 arg1, T2 arg2)
		{
			foreach (Delegate call in this.Snapshot())
			{
				((UnityAction<T0, T1, T2>)call)(arg0, arg1, arg2);
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2, T3> call)
		{
			this.AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0, T1, T2, T3> call)
		{
			this.RemoveDelegate(call);
		}

		public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
		{
			foreach (Delegate call in this.Snapshot())
			{
				((UnityAction<T0, T1, T2, T3>)call)(arg0, arg1, arg2, arg3);
			}
		}
	}
}
