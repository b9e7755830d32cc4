// Stand-in for the engine's player loop. Not an engine API: the host hook of this stand-in.
//
// The program's start and the tests drive the game through this class:
//   EngineLoop.BuildSceneNames = new List<string> { "Master", ... };   // the build settings, index = build index
//   EngineLoop.SceneContent = scene => { ... build the scene's GameObjects in code ... };
//   EngineLoop.RunRuntimeInitializeMethods(gameAssembly, RuntimeInitializeLoadType.BeforeSceneLoad);
//   SceneManager.LoadScene(0);                 // completes at the start of the next Step
//   while (!EngineLoop.QuitRequested) EngineLoop.Step(1f / 60f);
//   EngineLoop.Quit();                         // sends OnApplicationQuit
//   EngineLoop.Reset();                        // (tests) destroys everything and resets time and scenes
// Other host hooks: EngineLoop.CreatePrefab(name) makes a GameObject outside the scenes that gets no messages (for
// Object.Instantiate); Resources.Register(path, asset) / Resources.Provider supply Resources.Load; Input.HostSetMouseButton
// and Input.HostTouches feed input; Application.persistentDataPath honours the GAME_DATA_PATH environment variable.
//
// One Step(deltaTime) is one frame, in this order:
//   time advances; queued scene loads complete (content hook, sceneLoaded); Start for behaviours not started yet;
//   FixedUpdate once with Time.fixedDeltaTime, the 2D physics step (PhysicsWorld2D: bodies move, contact messages), then
//   coroutines waiting on WaitForFixedUpdate;
//   Start again (for behaviours added in FixedUpdate); Update; coroutines (yield null, WaitForSeconds, custom
//   instructions, AsyncOperation); LateUpdate; coroutines waiting on WaitForEndOfFrame; objects destroyed by
//   Object.Destroy are destroyed (OnDisable, OnDestroy) and compare equal to null from then on.
// Awake and OnEnable are sent as soon as a component is added to an active GameObject (or when it becomes active).
// Messages are found by reflection on the component type (private ones too) and cached per type.
// An exception thrown by a message or a coroutine is logged through Debug.LogException and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		private sealed class Messages
		{
			public MethodInfo awake;
			public MethodInfo onEnable;
			public MethodInfo start;
			public MethodInfo update;
			public MethodInfo lateUpdate;
			public MethodInfo fixedUpdate;
			public MethodInfo onDisable;
			public MethodInfo onDestroy;
			public MethodInfo onApplicationQuit;
			public MethodInfo onApplicationPause;
		}

		private struct PendingDestroy
		{
			public Object target;
			public double time;
		}

		private static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
		private static readonly List<GameObject> roots = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> startPending = new List<MonoBehaviour>();
		private static readonly List<ScriptableObject> scriptableObjects = new List<ScriptableObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		private static int fixedStep;
		private static int destroyedSinceCompact;

		/// <summary>Builds the content of a scene when its load completes; new GameObjects go to that scene.</summary>
		public static Action<Scene> SceneContent { get; set; }

		/// <summary>The scene names of the build settings; the position is the build index.</summary>
		public static IList<string> BuildSceneNames { get; set; } = new List<string>();

		/// <summary>True once Quit (or Application.Quit) was called; the host's loop ends on it.</summary>
		public static bool QuitRequested { get; private set; }

		// ---------------------------------------------------------------- host API

		/// <summary>Runs one frame of deltaTime seconds (unscaled; Time.timeScale applies to the scaled clock).</summary>
		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Time.unscaledDeltaTimeValue = deltaTime;
			Time.unscaledTimeValue += deltaTime;
			// deltaTime is used as given; Unity caps Time.deltaTime at Time.maximumDeltaTime, so a
			// long frame is shortened there.
			Time.deltaTimeValue = deltaTime * Time.timeScale;
			Time.timeValue += Time.deltaTimeValue;

			SceneManager.ProcessPendingLoads();
			EngineLoop.RunStarts();

			// Exactly one fixed step runs per frame, whatever deltaTime is; Unity runs as many
			// fixed steps as the elapsed time holds, zero or more. So here Time.fixedTime drifts
			// from Time.time whenever deltaTime differs from Time.fixedDeltaTime.
			EngineLoop.fixedStep++;
			Time.fixedTimeValue += Time.fixedDeltaTime;
			Time.inFixedUpdate = true;
			try
			{
				EngineLoop.RunMessage(m => m.fixedUpdate);
				PhysicsWorld2D.Step(Time.fixedDeltaTime);
				EngineLoop.ResumeCoroutines(CoroutineWait.FixedUpdate);
			}
			finally
			{
				Time.inFixedUpdate = false;
			}

			EngineLoop.RunStarts();
			EngineLoop.RunMessage(m => m.update);
			EngineLoop.ResumeCoroutines(CoroutineWait.NextFrame);
			Animator.SendDueEvents();
			EngineLoop.RunMessage(m => m.lateUpdate);
			EngineLoop.ResumeCoroutines(CoroutineWait.EndOfFrame);
			EngineLoop.ProcessDestroyQueue();
			EngineLoop.Compact();
		}

		/// <summary>Runs the given number of frames of deltaTime seconds each (stops early if Quit was called).</summary>
		public static void Run(int frames, float deltaTime)
		{
			for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
			{
				EngineLoop.Step(deltaTime);
			}
		}

		/// <summary>Runs frames of deltaTime seconds until the condition holds or maxFrames ran; returns whether it holds.</summary>
		public static bool RunUntil(Func<bool> condition, float deltaTime, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				EngineLoop.Step(deltaTime);
			}
			return condition();
		}

		/// <summary>Sends OnApplicationQuit to every behaviour and marks the loop as finished.</summary>
		public static void Quit()
		{
			if (EngineLoop.QuitRequested)
			{
				return;
			}
			EngineLoop.QuitRequested = true;
			// Only OnApplicationQuit is sent, and every object stays alive; Unity goes on to
			// disable and destroy the scene objects, sending OnDisable and OnDestroy.
			foreach (MonoBehaviour behaviour in EngineLoop.behaviours.ToArray())
			{
				if (!behaviour.isDestroyed)
				{
					EngineLoop.Send(behaviour, EngineLoop.MessagesOf(behaviour.GetType()).onApplicationQuit, null);
				}
			}
		}

		/// <summary>Sends OnApplicationPause(paused) to every active behaviour.</summary>
		public static void SetApplicationPaused(bool paused)
		{
			object[] args = { paused };
			foreach (MonoBehaviour behaviour in EngineLoop.behaviours.ToArray())
			{
				if (!behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
				{
					EngineLoop.Send(behaviour, EngineLoop.MessagesOf(behaviour.GetType()).onApplicationPause, args);
				}
			}
		}

		/// <summary>Calls the static [RuntimeInitializeOnLoadMethod] methods of the assembly that have this load type.</summary>
		public static void RunRuntimeInitializeMethods(Assembly assembly, RuntimeInitializeLoadType loadType)
		{
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = Array.FindAll(e.Types, t => t != null);
			}
			foreach (Type type in types)
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					RuntimeInitializeOnLoadMethodAttribute attribute = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
					if (attribute == null || attribute.loadType != loadType || method.GetParameters().Length != 0)
					{
						continue;
					}
					try
					{
						method.Invoke(null, null);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException ?? e);
					}
				}
			}
		}

		/// <summary>Makes a prefab: a GameObject outside every scene whose components (and those of the children parented
		/// under it before they get components) receive no messages; Object.Instantiate makes live copies of it.</summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.isPrefabAsset = true;
			EngineLoop.roots.Remove(prefab);
			return prefab;
		}

		/// <summary>Destroys every object, stops every coroutine, resets Time and the scenes (for tests).</summary>
		public static void Reset()
		{
			// An object made while others are destroyed (a singleton asked for in an OnDestroy) goes in the next round.
			for (int round = 0; round < 8 && (EngineLoop.roots.Count > 0 || EngineLoop.scriptableObjects.Count > 0); round++)
			{
				foreach (GameObject root in EngineLoop.roots.ToArray())
				{
					EngineLoop.DestroyNow(root);
				}
				foreach (ScriptableObject instance in EngineLoop.scriptableObjects.ToArray())
				{
					EngineLoop.DestroyNow(instance);
				}
			}
			EngineLoop.roots.Clear();
			EngineLoop.behaviours.Clear();
			EngineLoop.startPending.Clear();
			EngineLoop.scriptableObjects.Clear();
			EngineLoop.coroutines.Clear();
			EngineLoop.destroyQueue.Clear();
			EngineLoop.fixedStep = 0;
			EngineLoop.QuitRequested = false;
			PhysicsWorld2D.Reset();
			Time.Reset();
			SceneManager.ResetState();
		}

		// ---------------------------------------------------------------- messages

		private static Messages MessagesOf(Type type)
		{
			Messages messages;
			if (EngineLoop.messageCache.TryGetValue(type, out messages))
			{
				return messages;
			}
			messages = new Messages();
			messages.awake = EngineLoop.FindMessage(type, "Awake", Type.EmptyTypes);
			messages.onEnable = EngineLoop.FindMessage(type, "OnEnable", Type.EmptyTypes);
			messages.start = EngineLoop.FindMessage(type, "Start", Type.EmptyTypes);
			messages.update = EngineLoop.FindMessage(type, "Update", Type.EmptyTypes);
			messages.lateUpdate = EngineLoop.FindMessage(type, "LateUpdate", Type.EmptyTypes);
			messages.fixedUpdate = EngineLoop.FindMessage(type, "FixedUpdate", Type.EmptyTypes);
			messages.onDisable = EngineLoop.FindMessage(type, "OnDisable", Type.EmptyTypes);
			messages.onDestroy = EngineLoop.FindMessage(type, "OnDestroy", Type.EmptyTypes);
			messages.onApplicationQuit = EngineLoop.FindMessage(type, "OnApplicationQuit", Type.EmptyTypes);
			messages.onApplicationPause = EngineLoop.FindMessage(type, "OnApplicationPause", new Type[] { typeof(bool) });
			EngineLoop.messageCache[type] = messages;
			return messages;
		}

		private static MethodInfo FindMessage(Type type, string name, Type[] parameters)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(name, flags, null, parameters, null);
				if (method != null)
				{
					return method;
				}
			}
			return null;
		}

		private static object Send(Object target, MethodInfo method, object[] args)
		{
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
			}
			return null;
		}

		/// <summary>Sends a message by name with one optional argument to every MonoBehaviour of the GameObject (for other stand-ins, e.g. trigger messages).</summary>
		internal static void SendToGameObject(GameObject go, string message, object argument)
		{
			foreach (Component component in go.components.ToArray())
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				// Disabled behaviours are skipped for every message; Unity also sends trigger and
				// collision messages to disabled MonoBehaviours.
				if (behaviour == null || behaviour.isDestroyed || !behaviour.enabled)
				{
					continue;
				}
				Type[] parameterTypes = argument == null ? Type.EmptyTypes : new Type[] { argument.GetType() };
				MethodInfo method = null;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				for (Type t = behaviour.GetType(); t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo candidate in t.GetMethods(flags | BindingFlags.DeclaredOnly))
					{
						ParameterInfo[] parameters = candidate.GetParameters();
						if (candidate.Name == message && (parameters.Length == 0 || (parameters.Length == 1 && argument != null && parameters[0].ParameterType.IsInstanceOfType(argument))))
						{
							method = candidate;
							break;
						}
					}
				}
				if (method != null)
				{
					// A message returning IEnumerator (an animation event's coroutine) runs as a coroutine, as in the engine.
					IEnumerator routine = EngineLoop.Send(behaviour, method, method.GetParameters().Length == 0 ? null : new object[] { argument }) as IEnumerator;
					if (routine != null)
					{
						behaviour.StartCoroutine(routine);
					}
				}
			}
		}

		private static void RunMessage(Func<Messages, MethodInfo> select)
		{
			int count = EngineLoop.behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour behaviour = EngineLoop.behaviours[i];
				if (behaviour.isDestroyed || !behaviour.started || !behaviour.enableCalled)
				{
					continue;
				}
				MethodInfo method = select(EngineLoop.MessagesOf(behaviour.GetType()));
				if (method != null)
				{
					EngineLoop.Send(behaviour, method, null);
				}
			}
		}

		private static void RunStarts()
		{
			if (EngineLoop.startPending.Count == 0)
			{
				return;
			}
			MonoBehaviour[] pending = EngineLoop.startPending.ToArray();
			foreach (MonoBehaviour behaviour in pending)
			{
				if (behaviour.isDestroyed)
				{
					EngineLoop.startPending.Remove(behaviour);
					continue;
				}
				if (behaviour.started || !behaviour.enableCalled)
				{
					continue;
				}
				behaviour.started = true;
				EngineLoop.startPending.Remove(behaviour);
				object result = EngineLoop.Send(behaviour, EngineLoop.MessagesOf(behaviour.GetType()).start, null);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
				{
					EngineLoop.StartCoroutine(behaviour, routine);
				}
			}
		}

		// ---------------------------------------------------------------- lifecycle

		internal static void RegisterGameObject(GameObject go)
		{
			EngineLoop.roots.Add(go);
		}

		internal static void RegisterScriptableObject(ScriptableObject instance)
		{
			EngineLoop.scriptableObjects.Add(instance);
		}

		/// <summary>Sends Awake and OnEnable to an asset made without them (Activator), once its fields are read, as the engine does on loading an asset.</summary>
		public static void AssetLoaded(ScriptableObject asset)
		{
			EngineLoop.ScriptableObjectCreated(asset);
		}

		internal static void ScriptableObjectCreated(ScriptableObject instance)
		{
			Messages messages = EngineLoop.MessagesOf(instance.GetType());
			EngineLoop.Send(instance, messages.awake, null);
			if (!instance.isDestroyed)
			{
				EngineLoop.Send(instance, messages.onEnable, null);
			}
		}

		internal static void RootAdded(GameObject go)
		{
			if (!go.isPrefabAsset && !EngineLoop.roots.Contains(go))
			{
				EngineLoop.roots.Add(go);
			}
		}

		internal static void RootRemoved(GameObject go)
		{
			EngineLoop.roots.Remove(go);
		}

		internal static int RootSiblingIndex(GameObject go)
		{
			int index = 0;
			foreach (GameObject root in EngineLoop.roots)
			{
				if (root == go)
				{
					return index;
				}
				if (root.sceneValue == go.sceneValue)
				{
					index++;
				}
			}
			return -1;
		}

		internal static void SetRootSiblingIndex(GameObject go, int index)
		{
			EngineLoop.roots.Remove(go);
			int seen = 0;
			for (int i = 0; i < EngineLoop.roots.Count; i++)
			{
				if (EngineLoop.roots[i].sceneValue == go.sceneValue)
				{
					if (seen == index)
					{
						EngineLoop.roots.Insert(i, go);
						return;
					}
					seen++;
				}
			}
			EngineLoop.roots.Add(go);
		}

		internal static List<GameObject> RootGameObjectsOf(Scene scene)
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject root in EngineLoop.roots)
			{
				if (!root.isDestroyed && root.sceneValue == scene)
				{
					result.Add(root);
				}
			}
			return result;
		}

		/// <summary>Registers a component just attached (no messages yet).</summary>
		internal static void RegisterComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && !component.gameObject.IsAsset)
			{
				EngineLoop.behaviours.Add(behaviour);
				EngineLoop.startPending.Add(behaviour);
			}
		}

		internal static void ComponentAdded(Component component)
		{
			EngineLoop.RegisterComponent(component);
			if (component.gameObject.activeInHierarchy)
			{
				EngineLoop.Activate(component);
			}
		}

		private static void Activate(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null || behaviour.isDestroyed || behaviour.gameObject.IsAsset)
			{
				return;
			}
			Messages messages = EngineLoop.MessagesOf(behaviour.GetType());
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				EngineLoop.Send(behaviour, messages.awake, null);
			}
			if (behaviour.enabled && !behaviour.enableCalled && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
			{
				behaviour.enableCalled = true;
				EngineLoop.Send(behaviour, messages.onEnable, null);
			}
		}

		private static void Deactivate(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null || behaviour.isDestroyed)
			{
				return;
			}
			EngineLoop.StopAllCoroutines(behaviour);
			if (behaviour.enableCalled)
			{
				behaviour.enableCalled = false;
				EngineLoop.Send(behaviour, EngineLoop.MessagesOf(behaviour.GetType()).onDisable, null);
			}
		}

		// The GameObjects under go (go included) whose activeInHierarchy follows go's.
		private static List<GameObject> AffectedByActivation(GameObject go)
		{
			List<GameObject> result = new List<GameObject>();
			Stack<Transform> stack = new Stack<Transform>();
			stack.Push(go.transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (t.gameObject != go && !t.gameObject.activeSelf)
				{
					continue;
				}
				result.Add(t.gameObject);
				for (int i = t.children.Count - 1; i >= 0; i--)
				{
					stack.Push(t.children[i]);
				}
			}
			return result;
		}

		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			foreach (GameObject affected in EngineLoop.AffectedByActivation(go))
			{
				foreach (Component component in affected.components.ToArray())
				{
					if (affected.isDestroyed || affected.activeInHierarchy != active)
					{
						break;
					}
					if (active)
					{
						EngineLoop.Activate(component);
					}
					else
					{
						EngineLoop.Deactivate(component);
					}
				}
			}
		}

		internal static void BehaviourEnabledChanged(Behaviour behaviour, bool enabled)
		{
			MonoBehaviour mono = behaviour as MonoBehaviour;
			if (mono == null || mono.gameObject.IsAsset)
			{
				return;
			}
			Messages messages = EngineLoop.MessagesOf(mono.GetType());
			if (enabled)
			{
				if (!mono.awoken)
				{
					mono.awoken = true;
					EngineLoop.Send(mono, messages.awake, null);
				}
				if (!mono.enableCalled && mono.enabled && !mono.isDestroyed)
				{
					mono.enableCalled = true;
					EngineLoop.Send(mono, messages.onEnable, null);
				}
			}
			else if (mono.enableCalled)
			{
				mono.enableCalled = false;
				EngineLoop.Send(mono, messages.onDisable, null);
			}
		}

		// ---------------------------------------------------------------- destruction

		internal static void ScheduleDestroy(Object target, float delay)
		{
			PendingDestroy entry;
			entry.target = target;
			entry.time = Time.timeValue + Math.Max(0f, delay);
			EngineLoop.destroyQueue.Add(entry);
		}

		private static void ProcessDestroyQueue()
		{
			bool any = true;
			while (any)
			{
				any = false;
				for (int i = 0; i < EngineLoop.destroyQueue.Count; i++)
				{
					PendingDestroy entry = EngineLoop.destroyQueue[i];
					if (entry.time <= Time.timeValue)
					{
						EngineLoop.destroyQueue.RemoveAt(i);
						EngineLoop.DestroyNow(entry.target);
						any = true;
						break;
					}
				}
			}
		}

		internal static void DestroyNow(Object target)
		{
			if (ReferenceEquals(target, null) || target.isDestroyed)
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go != null)
			{
				EngineLoop.DestroyGameObject(go);
				return;
			}
			Transform transform = target as Transform;
			if (transform != null)
			{
				Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
				return;
			}
			Component component = target as Component;
			if (component != null)
			{
				EngineLoop.DestroyComponent(component);
				return;
			}
			ScriptableObject scriptable = target as ScriptableObject;
			if (scriptable != null)
			{
				Messages messages = EngineLoop.MessagesOf(scriptable.GetType());
				EngineLoop.Send(scriptable, messages.onDisable, null);
				EngineLoop.Send(scriptable, messages.onDestroy, null);
				EngineLoop.scriptableObjects.Remove(scriptable);
			}
			target.isDestroyed = true;
		}

		private static void DestroyComponent(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				EngineLoop.StopAllCoroutines(behaviour);
				Messages messages = EngineLoop.MessagesOf(behaviour.GetType());
				if (behaviour.enableCalled)
				{
					behaviour.enableCalled = false;
					EngineLoop.Send(behaviour, messages.onDisable, null);
				}
				if (behaviour.awoken)
				{
					EngineLoop.Send(behaviour, messages.onDestroy, null);
				}
			}
			component.isDestroyed = true;
			component.gameObjectValue.components.Remove(component);
			EngineLoop.destroyedSinceCompact++;
		}

		private static void DestroyGameObject(GameObject go)
		{
			List<GameObject> subtree = new List<GameObject>();
			foreach (Transform t in go.transform.EnumerateSubtree())
			{
				subtree.Add(t.gameObject);
			}
			foreach (GameObject member in subtree)
			{
				foreach (Component component in member.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && !behaviour.isDestroyed)
					{
						EngineLoop.StopAllCoroutines(behaviour);
						if (behaviour.enableCalled)
						{
							behaviour.enableCalled = false;
							EngineLoop.Send(behaviour, EngineLoop.MessagesOf(behaviour.GetType()).onDisable, null);
						}
					}
				}
			}
			foreach (GameObject member in subtree)
			{
				foreach (Component component in member.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && !behaviour.isDestroyed && behaviour.awoken)
					{
						EngineLoop.StopAllCoroutines(behaviour);
						EngineLoop.Send(behaviour, EngineLoop.MessagesOf(behaviour.GetType()).onDestroy, null);
					}
				}
			}
			if (go.isDestroyed)
			{
				return;
			}
			Transform parent = go.transform.parentTransform;
			if (parent != null)
			{
				parent.children.Remove(go.transform);
				go.transform.parentTransform = null;
			}
			EngineLoop.roots.Remove(go);
			foreach (GameObject member in subtree)
			{
				foreach (Component component in member.components)
				{
					component.isDestroyed = true;
				}
				member.isDestroyed = true;
				EngineLoop.destroyedSinceCompact++;
			}
		}

		private static void Compact()
		{
			if (EngineLoop.destroyedSinceCompact == 0)
			{
				return;
			}
			EngineLoop.destroyedSinceCompact = 0;
			EngineLoop.behaviours.RemoveAll(b => b.isDestroyed);
			EngineLoop.startPending.RemoveAll(b => b.isDestroyed);
		}

		// ---------------------------------------------------------------- find

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
			{
				foreach (ScriptableObject instance in EngineLoop.scriptableObjects.ToArray())
				{
					if (!instance.isDestroyed && type.IsInstanceOfType(instance))
					{
						yield return instance;
					}
				}
				if (type != typeof(Object))
				{
					yield break;
				}
			}
			foreach (GameObject root in EngineLoop.roots.ToArray())
			{
				if (root.isDestroyed || !root.sceneValue.isLoaded)
				{
					continue;
				}
				foreach (Transform t in root.transform.EnumerateSubtree())
				{
					GameObject go = t.gameObject;
					if (!includeInactive && !go.activeInHierarchy)
					{
						continue;
					}
					if (type.IsInstanceOfType(go))
					{
						yield return go;
						continue;
					}
					foreach (Component component in go.components.ToArray())
					{
						if (component.isDestroyed || !type.IsInstanceOfType(component))
						{
							continue;
						}
						yield return component;
					}
				}
			}
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine();
			coroutine.owner = owner;
			coroutine.routine = routine;
			coroutine.stack.Push(routine);
			EngineLoop.coroutines.Add(coroutine);
			EngineLoop.Advance(coroutine);
			return coroutine;
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine coroutine)
		{
			if (coroutine != null && coroutine.owner == owner)
			{
				EngineLoop.Stop(coroutine);
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine coroutine in EngineLoop.coroutines.ToArray())
			{
				if (coroutine.owner == owner && coroutine.routine == routine)
				{
					EngineLoop.Stop(coroutine);
				}
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			for (int i = EngineLoop.coroutines.Count - 1; i >= 0; i--)
			{
				if (i < EngineLoop.coroutines.Count && ReferenceEquals(EngineLoop.coroutines[i].owner, owner))
				{
					EngineLoop.Stop(EngineLoop.coroutines[i]);
				}
			}
		}

		private static void Stop(Coroutine coroutine)
		{
			coroutine.finished = true;
			EngineLoop.coroutines.Remove(coroutine);
		}

		private static void Finish(Coroutine coroutine)
		{
			EngineLoop.Stop(coroutine);
			foreach (Coroutine waiter in coroutine.waiters.ToArray())
			{
				if (!waiter.finished && waiter.wait == CoroutineWait.Coroutine && waiter.waitedCoroutine == coroutine)
				{
					EngineLoop.Advance(waiter);
				}
			}
			coroutine.waiters.Clear();
		}

		// Runs the coroutine until it yields something to wait on, or ends.
		private static void Advance(Coroutine coroutine)
		{
			coroutine.waitedCoroutine = null;
			coroutine.waitedOperation = null;
			while (!coroutine.finished)
			{
				if (coroutine.stack.Count == 0)
				{
					EngineLoop.Finish(coroutine);
					return;
				}
				IEnumerator top = coroutine.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, coroutine.owner);
					EngineLoop.Stop(coroutine);
					return;
				}
				if (coroutine.finished)
				{
					return;
				}
				if (!moved)
				{
					coroutine.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				coroutine.yieldFrame = Time.frameCount;
				if (yielded == null)
				{
					coroutine.wait = CoroutineWait.NextFrame;
					return;
				}
				WaitForSeconds seconds = yielded as WaitForSeconds;
				if (seconds != null)
				{
					coroutine.wait = CoroutineWait.Seconds;
					coroutine.resumeTime = Time.timeValue + seconds.seconds;
					return;
				}
				if (yielded is WaitForEndOfFrame)
				{
					coroutine.wait = CoroutineWait.EndOfFrame;
					// Unity resumes these after the frame is rendered; with no rendering here,
					// they resume straight after LateUpdate, before the destroy queue runs.
					return;
				}
				if (yielded is WaitForFixedUpdate)
				{
					coroutine.wait = CoroutineWait.FixedUpdate;
					coroutine.resumeTime = Time.inFixedUpdate ? EngineLoop.fixedStep : EngineLoop.fixedStep + 1;
					return;
				}
				Coroutine other = yielded as Coroutine;
				if (other != null)
				{
					if (other.finished)
					{
						continue;
					}
					coroutine.wait = CoroutineWait.Coroutine;
					coroutine.waitedCoroutine = other;
					other.waiters.Add(coroutine);
					return;
				}
				AsyncOperation operation = yielded as AsyncOperation;
				if (operation != null)
				{
					if (operation.isDone)
					{
						continue;
					}
					coroutine.wait = CoroutineWait.AsyncOperation;
					coroutine.waitedOperation = operation;
					return;
				}
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					coroutine.stack.Push(nested);
					continue;
				}
				coroutine.wait = CoroutineWait.NextFrame;
				return;
			}
		}

		private static void ResumeCoroutines(CoroutineWait phase)
		{
			Coroutine[] snapshot = EngineLoop.coroutines.ToArray();
			foreach (Coroutine coroutine in snapshot)
			{
				if (coroutine.finished)
				{
					continue;
				}
				bool resume = false;
				switch (phase)
				{
					case CoroutineWait.FixedUpdate:
						resume = coroutine.wait == CoroutineWait.FixedUpdate && coroutine.resumeTime <= EngineLoop.fixedStep;
						break;
					case CoroutineWait.EndOfFrame:
						resume = coroutine.wait == CoroutineWait.EndOfFrame;
						break;
					default:
						if (coroutine.yieldFrame >= Time.frameCount)
						{
							break;
						}
						switch (coroutine.wait)
						{
							case CoroutineWait.NextFrame:
								resume = true;
								break;
							case CoroutineWait.Seconds:
								resume = Time.timeValue >= coroutine.resumeTime;
								break;
							case CoroutineWait.AsyncOperation:
								resume = coroutine.waitedOperation.isDone;
								break;
						}
						break;
				}
				if (resume)
				{
					EngineLoop.Advance(coroutine);
				}
			}
		}
	}
}
