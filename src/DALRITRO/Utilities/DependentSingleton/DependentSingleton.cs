using UnityEngine;

namespace DALRITRO.Utilities.DependentSingleton
{
	/// <summary>
	/// A singleton that lives and dies with its object in the scene: I is the instance that woke
	/// last and is null again once that instance is destroyed. Nothing is created on demand.
	/// </summary>
	public abstract class DependentSingleton<T> : MonoBehaviour
		where T : DependentSingleton<T>
	{
		private static T _instance;

		public static T I
		{
			get { return _instance; }
		}

		protected virtual void Awake()
		{
			_instance = (T)this;
		}

		protected virtual void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
