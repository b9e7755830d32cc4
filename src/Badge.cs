using UnityEngine;

/// <summary>
/// A "new" marker. Enable and Disable say whether there is something new; Hide and Show suppress
/// it while its owner is open. It is visible only when enabled and not hidden.
/// </summary>
public class Badge : MonoBehaviour
{
	private bool _isEnabled;
	private bool _isHidden;

	public void Enable()
	{
		_isEnabled = true;
		UpdateView();
	}

	public void Disable()
	{
		_isEnabled = false;
		UpdateView();
	}

	public void Show()
	{
		_isHidden = false;
		UpdateView();
	}

	public void Hide()
	{
		_isHidden = true;
		UpdateView();
	}

	private void UpdateView()
	{
		gameObject.SetActive(_isEnabled && !_isHidden);
	}
}
