/*
 * Holds the inventory's open and close UI clips behind read-only properties.
 */
using UnityEngine;

public class InventoryAudios : MonoBehaviour
{
	[SerializeField]
	private UIAudioClip _open;
	[SerializeField]
	private UIAudioClip _close;

	public UIAudioClip open
	{
		get { return _open; }
	}

	public UIAudioClip close
	{
		get { return _close; }
	}
}
