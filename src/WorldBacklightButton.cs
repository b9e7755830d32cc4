/*
 * Scene-space button backed by a required 2D collider, whose enabled flag is its accessibility.
 * Press invokes the serialized event only while accessible. A pointer click invokes it regardless
 * and then forwards the click up the hierarchy from _parent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Collider2D))]
public class WorldBacklightButton : BaseBacklightButton, IPointerClickHandler
{
	#region Fields
	[SerializeField]
	private UnityEvent _buttonEvent;

	private Collider2D _collider;
	#endregion
	
	#region Properties
	public override bool isAccessible
	{
		get { return _collider.enabled; }
		protected set { _collider.enabled = value; }
	}
	#endregion
	
	#region Methods
	protected override void Awake()
	{
		base.Awake();

		// _collider is set only here, so isAccessible cannot be used before Awake has run.
		_collider = GetComponent<Collider2D>();
	}

	public override void Press()
	{
		if (isAccessible) _buttonEvent.Invoke();
	}
	#endregion

	#region IPointerClickHandler
	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		_buttonEvent.Invoke();

		// ExecuteHierarchy delivers the click to the first pointer-click handler found on _parent
		// or its ancestors.
		ExecuteEvents.ExecuteHierarchy(_parent, eventData, ExecuteEvents.pointerClickHandler);
	}
	#endregion
}
