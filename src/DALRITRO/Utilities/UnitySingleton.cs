using System.Collections.Generic;

using UnityEngine;

namespace DALRITRO.Utilities
{
	public abstract class UnityAutoSingleton<T, L> : MonoBehaviour
		where T : UnityAutoSingleton<T, L>
		where L : UnityAutoSingleton.IImmortalnessAspect, new()
	{
		protected static int _instanceCount;
		protected static T _instance;

		protected static bool _isDestroyed;

		protected bool _isInited;

		
		public static bool isDestroyed { get { return _isDestroyed; } }

		public static T I
		{
			get
			{
				if (null == _instance)
				{
					FindInstanceInScene();
				
					if (null == _instance)
					{
						CreateGameObject();
					}
				
					_instance.ImmortalizeIfRequired();
				
					_instance.Init();
				}

				return _instance;
			}
		}

		protected virtual string objectName
		{
			get { return typeof(T).Name; }
		}

		
		protected UnityAutoSingleton()
		{
			// Any new copy resets isDestroyed to false.
			_isDestroyed = false;
		}
		
		public static void Destroy()
		{
			if (!_isDestroyed && _instance != null)
			{
				DestroyImmediate(_instance.gameObject);
			}
		}

		public void Init()
		{
			if (!_isInited)
			{
				_isInited = true;

				InitInternal();
			}
		}

		protected virtual void InitInternal() {}

		protected virtual void OnDestroyInternal() {}
		
		protected static void FindInstanceInScene()
		{
			var objs = new List<T>(16);
			SceneUtility.FindSceneObjectsOfType(objs);
			
			if (objs.Count > 0)
			{
				_instance = objs[0];
			}
		}

		private static void CreateGameObject()
		{
			_instance = new GameObject().AddComponent<T>();
		}

		protected void ImmortalizeIfRequired()
		{
			var immortalness = new L();

			if (immortalness.isImmortal)
			{
				// The root is passed so that the whole hierarchy containing the instance survives
				// scene loads.
				DontDestroyOnLoad(_instance.transform.root);
			}
		}

		protected virtual void Awake()
		{
			_instanceCount++;
			// A copy that is not the current instance removes its own GameObject; its increment is
			// undone when its OnDestroy runs.
			if (_instance && _instance != this)
			{
				Destroy(gameObject);
			}
		}
		
		protected void OnDestroy()
		{
			OnDestroyInternal();
			
			_instanceCount--;
			if (_instanceCount <= 0)
			{
				_isDestroyed = true;
				_instance = null;
			}
		}
	}

	public abstract class UnityAutoSingleton<T, L, R> : UnityAutoSingleton<T, L>
		where T : UnityAutoSingleton<T, L, R>
		where L : UnityAutoSingleton.IImmortalnessAspect, new()
		where R : UnityAutoSingleton.IResourceAspect, new()
	{
		public static new T I
		{
			get
			{
				if (null == _instance)
				{
					FindInstanceInScene();
				
					if (null == _instance)
					{
						CreateGameObject();
					}
				
					_instance.ImmortalizeIfRequired();
				
					_instance.Init();
				}

				return _instance;
			}
		}

		protected UnityAutoSingleton()
		{}

		private static void CreateGameObject()
		{
			var resources = new R();
			
			var path = resources.path;
			// An empty path falls back to a plain new GameObject; when nothing loads at a
			// non-empty path, no instance is assigned.
			if (string.IsNullOrEmpty(path))
			{
				_instance = new GameObject().AddComponent<T>();
				return;
			}
			
			var ui = Resources.Load<GameObject>(path);
			if (null == ui) return;

			_instance = Instantiate(ui).GetComponent<T>();
		}
	}

	public abstract class UnitySemiSingleton<T> : UnityAutoSingleton<T, UnityAutoSingleton.MortalAspect>
		where T : UnityAutoSingleton<T, UnityAutoSingleton.MortalAspect>
	{
		public static new T I
		{
			get
			{
				if (null == _instance)
				{
					FindInstanceInScene();

					if (null != _instance)
					{
						_instance.Init();
					}
				}

				return _instance;
			}
		}
	}
}
