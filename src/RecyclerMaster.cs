/*
 * Trigger that recycles objects carrying a RecyclerSlave. Awake caches the 2D collider and moves
 * the object to the master layer. state enables or disables that collider.
 */
using UnityEngine;

public class RecyclerMaster : MonoBehaviour
{
	private Collider2D _trigger;
	public Collider2D trigger { get { return _trigger; } }

	public bool state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }

	void Awake ()
	{
		_trigger = GetComponent<Collider2D> ();
		gameObject.layer = SmartTagsAndLayers.Layers.RecyclerMaster.Get;
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		// Colliders without a RecyclerSlave are ignored.
		var playReseter = other.GetComponent<RecyclerSlave>();
		if (null != playReseter)
		{
			playReseter.OnRecycle();
		}
	}
}
