/*
 * Holds a configured delay value and toggles the visibility of one image.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapBreakPoint : MonoBehaviour
{
	[SerializeField]
	private FloatVariable _delay;
	[SerializeField]
	private Image _image;

	/// <summary>
	/// The delay is read through the FloatVariable's cast to float.
	/// </summary>
	public float delay { get { return (float)_delay; } }

	public void Show(bool isShown)
	{
		_image.enabled = isShown;
	}
}
