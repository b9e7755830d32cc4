using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button of a backpack tab: shows the opened or closed look, and takes input only while the
/// tab is unlocked.
/// </summary>
public class InventoryTabButtonToggle : MonoBehaviour
{
	[SerializeField]
	private Button _button;

	[SerializeField]
	private GameObject _opened;

	[SerializeField]
	private GameObject _closed;

	public void Open()
	{
		SetOpened(true);
	}

	public void Close()
	{
		SetOpened(false);
	}

	public void Enable()
	{
		_button.interactable = true;
	}

	public void Disable()
	{
		_button.interactable = false;
	}

	private void SetOpened(bool isOpened)
	{
		_opened.SetActive(isOpened);
		_closed.SetActive(!isOpened);
	}
}
