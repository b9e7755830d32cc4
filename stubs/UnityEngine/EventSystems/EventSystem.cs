// Stand-in for the engine's event system: selection, event data, handler interfaces and real dispatch through ExecuteEvents;
// each frame the current event system runs its first enabled input module's Process; RaycastAll finds the objects whose
// 2D colliders (their local boxes) hold the screen point as seen by each enabled Physics2DRaycaster's camera. No other
// input is read and UI graphics are not raycast.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public virtual bool IsActive()
		{
			return this.isActiveAndEnabled;
		}
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public interface ISelectHandler : IEventSystemHandler
	{
		void OnSelect(BaseEventData eventData);
	}

	public interface IDeselectHandler : IEventSystemHandler
	{
		void OnDeselect(BaseEventData eventData);
	}

	public interface ISubmitHandler : IEventSystemHandler
	{
		void OnSubmit(BaseEventData eventData);
	}

	public class BaseEventData
	{
		private readonly EventSystem eventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}

		public bool used { get; private set; }

		public void Use()
		{
			this.used = true;
		}

		public GameObject selectedObject
		{
			get { return this.eventSystem != null ? this.eventSystem.currentSelectedGameObject : null; }
			set
			{
				if (this.eventSystem != null)
				{
					this.eventSystem.SetSelectedGameObject(value, this);
				}
			}
		}
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }

		public float distance { get; set; }

		public Vector3 worldPosition { get; set; }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public int pointerId { get; set; } = -1;

		public Vector2 position { get; set; }

		public Vector2 delta { get; set; }

		public InputButton button { get; set; }

		public int clickCount { get; set; }

		public float clickTime { get; set; }

		public Camera pressEventCamera { get; set; }

		public RaycastResult pointerCurrentRaycast { get; set; }

		public GameObject pointerPress { get; set; }

		public GameObject rawPointerPress { get; set; }

		public bool IsPointerMoving()
		{
			return this.delta.sqrMagnitude > 0f;
		}
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
		public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, d) => h.OnPointerEnter((PointerEventData)d);
		public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
		public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
		public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
		public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);
		public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
		public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);
		public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);

		// Components of the object that take the event: enabled behaviours (or other components) implementing T.
		private static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			List<T> handlers = new List<T>();
			if (target == null || !target.activeInHierarchy)
			{
				return handlers;
			}
			List<Component> components = new List<Component>();
			target.GetComponents(components);
			foreach (Component component in components)
			{
				if (!(component is T))
				{
					continue;
				}
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && !behaviour.isActiveAndEnabled)
				{
					continue;
				}
				handlers.Add((T)(object)component);
			}
			return handlers;
		}

		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			foreach (T handler in handlers)
			{
				// Unity catches and logs an exception thrown by a handler and goes on to the rest;
				// here the exception escapes and the remaining handlers are skipped.
				functor(handler, eventData);
			}
			return handlers.Count > 0;
		}

		// Sends to the first object from root upwards that handles T and returns it (null when none does).
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			Transform current = root != null ? root.transform : null;
			while (current != null)
			{
				if (Execute(current.gameObject, eventData, callbackFunction))
				{
					return current.gameObject;
				}
				current = current.parent;
			}
			return null;
		}
	}

	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> systems = new List<EventSystem>();
		// Run-time state: a copy made by Instantiate starts afresh, as in the engine.
		[System.NonSerialized]
		private GameObject selected;
		[System.NonSerialized]
		private bool selectionGuard;

		// The most recently enabled event system.
		public static EventSystem current
		{
			get { return systems.Count > 0 ? systems[systems.Count - 1] : null; }
			// Unity keeps the earliest enabled system as current, moves a set value to the front,
			// and logs an error for an unregistered one; here the newest is current and an
			// unregistered value is silently ignored.
			set
			{
				if (value != null && systems.Remove(value))
				{
					systems.Add(value);
				}
			}
		}

		public GameObject currentSelectedGameObject
		{
			get { return this.selected; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			systems.Remove(this);
			systems.Add(this);
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
			base.OnDisable();
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			this.SetSelectedGameObject(selected, new BaseEventData(this));
		}

		// Deselects the previous object and selects the new one, sending the deselect and select events.
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			// A nested selection during a select or deselect callback is dropped without a message
			// here, where Unity logs an error before returning.
			if (this.selectionGuard || selected == this.selected)
			{
				return;
			}
			this.selectionGuard = true;
			ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
			this.selected = selected;
			ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.selectHandler);
			this.selectionGuard = false;
		}

		// The engine runs the current event system's input module each frame.
		protected virtual void Update()
		{
			if (EventSystem.current != this)
			{
				return;
			}
			// Unity also updates every module each frame and picks the active one by
			// ShouldActivateModule and IsModuleSupported; here the first active and enabled module
			// simply wins.
			foreach (BaseInputModule module in this.GetComponents<BaseInputModule>())
			{
				if (module.isActiveAndEnabled)
				{
					module.Process();
					return;
				}
			}
		}

		// The objects under the pointer's screen point, the raycasters of higher sort priority first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			List<BaseRaycaster> raycasters = new List<BaseRaycaster>(BaseRaycaster.enabledRaycasters);
			// Only the raycaster order is sorted here; Unity sorts the gathered results as a whole
			// (camera depth, sort and render priority, sorting layer, distance), so results from
			// one raycaster keep their find order.
			raycasters.Sort((a, b) => b.sortOrderPriority.CompareTo(a.sortOrderPriority));
			foreach (BaseRaycaster raycaster in raycasters)
			{
				raycaster.Raycast(eventData, raycastResults);
			}
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();

		protected EventSystem eventSystem
		{
			get { return this.GetComponent<EventSystem>(); }
		}

		public abstract void Process();

		protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
		{
			foreach (RaycastResult candidate in candidates)
			{
				if (candidate.gameObject != null)
				{
					return candidate;
				}
			}
			return new RaycastResult();
		}
	}

	public abstract class PointerInputModule : BaseInputModule
	{
		[System.NonSerialized]
		private readonly Dictionary<int, PointerEventData> pointerData = new Dictionary<int, PointerEventData>();
		private GameObject hovered;

		protected bool GetPointerData(int id, out PointerEventData data, bool create)
		{
			if (!this.pointerData.TryGetValue(id, out data) && create)
			{
				data = new PointerEventData(this.eventSystem);
				data.pointerId = id;
				this.pointerData.Add(id, data);
				return true;
			}
			return false;
		}

		// Moves the hover from the previous object to the one now under the pointer, sending exit and enter events.
		protected virtual void ProcessMove(PointerEventData pointerEvent)
		{
			GameObject target = pointerEvent.pointerCurrentRaycast.gameObject;
			if (target == this.hovered)
			{
				return;
			}
			// Unity sends exit to every object of the old hover chain and enter to every object of
			// the new one, up to their common ancestor; here only the nearest handler on each side
			// is reached, and a shared ancestor can get both.
			ExecuteEvents.ExecuteHierarchy(this.hovered, pointerEvent, ExecuteEvents.pointerExitHandler);
			this.hovered = target;
			ExecuteEvents.ExecuteHierarchy(this.hovered, pointerEvent, ExecuteEvents.pointerEnterHandler);
		}
	}

	public class StandaloneInputModule : PointerInputModule
	{
		/// <summary>
		/// Empty in this stub, so no mouse, touch or keyboard input is read or dispatched, unlike
		/// Unity's StandaloneInputModule.
		/// </summary>
		public override void Process()
		{
		}
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		internal static readonly List<BaseRaycaster> enabledRaycasters = new List<BaseRaycaster>();

		public virtual int sortOrderPriority
		{
			get { return int.MinValue; }
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			enabledRaycasters.Add(this);
		}

		protected override void OnDisable()
		{
			enabledRaycasters.Remove(this);
			base.OnDisable();
		}

		internal abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}

	/// <summary>
	/// Unity's PhysicsRaycaster casts a ray from its event camera into 3D physics; this one never
	/// adds a result.
	/// </summary>
	public class PhysicsRaycaster : BaseRaycaster
	{
		// No 3D colliders stand in.
		internal override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
		}
	}

	public class Physics2DRaycaster : PhysicsRaycaster
	{
		// The active 2D colliders whose local box holds the point of the screen under this object's camera.
		internal override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Camera camera = this.GetComponent<Camera>();
			if (camera == null)
			{
				return;
			}
			Vector3 world = camera.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0f));
			foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (!collider.isActiveAndEnabled)
				{
					continue;
				}
				Vector2 min;
				Vector2 max;
				collider.GetLocalBox(out min, out max);
				Vector3 local = collider.transform.InverseTransformPoint(new Vector3(world.x, world.y, collider.transform.position.z));
				if (local.x >= min.x && local.x <= max.x && local.y >= min.y && local.y <= max.y)
				{
					// Distance stays 0 and only the collider's local box is tested, whereas Unity
					// intersects the camera ray with the 2D physics shapes and fills in the
					// distance.
					resultAppendList.Add(new RaycastResult { gameObject = collider.gameObject, worldPosition = new Vector3(world.x, world.y, collider.transform.position.z) });
				}
			}
		}
	}
}
