/*
 * Editor button that invokes the configured UnityEvent on demand.
 */
using UnityEngine;
using UnityEngine.Events;
using BitStrap;

public class UnityEventButtonHelper : MonoBehaviour 
{
	[SerializeField]
	private UnityEvent _event;

	[Button]
	private void Run()
	{
		if (null != _event)
			_event.Invoke();
	}
}
