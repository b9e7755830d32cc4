// Stand-in for the engine's Behaviour and MonoBehaviour: enable state and coroutines, driven by EngineLoop.
using System.Collections;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return this.enabledValue; }
			set
			{
				if (this.enabledValue == value)
				{
					return;
				}
				this.enabledValue = value;
				if (this.gameObjectValue != null && !this.isDestroyed && this.gameObjectValue.activeInHierarchy)
				{
					EngineLoop.BehaviourEnabledChanged(this, value);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return this.enabledValue && this.gameObjectValue != null && !this.isDestroyed && this.gameObjectValue.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableCalled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine gives null in this stub, unlike Unity, which throws a
			// NullReferenceException.
			if (routine == null)
			{
				return null;
			}
			if (!this.gameObject.activeInHierarchy || this.isDestroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + this.name + "' is inactive!");
				return null;
			}
			return EngineLoop.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineLoop.StopCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineLoop.StopCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			EngineLoop.StopAllCoroutines(this);
		}
	}
}
