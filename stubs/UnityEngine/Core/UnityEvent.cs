// Stand-in for the engine's UnityEvent family: runtime listener lists, and for UnityEvent and UnityEvent<T0> the persistent calls a scene or
// prefab holds.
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

		// An object and the name of its public method (taking the event's values): copied by Instantiate onto the copy's own objects.
		[Serializable]
		protected sealed class PersistentCall
		{
			public UnityEngine.Object target;
			public string methodName;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		private List<PersistentCall> persistentCalls = new List<PersistentCall>();

		/// <summary>A persistent call to the listener's method, as the editor sets one (its target is an engine object).</summary>
		public void AddPersistentListener(UnityAction call)
		{
			this.persistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name });
		}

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
			// The persistent calls first, then the runtime listeners.
			foreach (PersistentCall persistent in this.persistentCalls.ToArray())
			{
				((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), persistent.target, persistent.methodName))();
			}
			foreach (Delegate call in this.Snapshot())
			{
				((UnityAction)call)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		private List<PersistentCall> persistentCalls = new List<PersistentCall>();

		/// <summary>A persistent call to the listener's method, as the editor sets one (its target is an engine object).</summary>
		public void AddPersistentListener(UnityAction<T0> call)
		{
			this.persistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name });
		}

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
			foreach (PersistentCall persistent in this.persistentCalls.ToArray())
			{
				((UnityAction<T0>)Delegate.CreateDelegate(typeof(UnityAction<T0>), persistent.target, persistent.methodName))(arg0);
			}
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
