using UnityEngine;

/// <summary>
/// Base of the slots shown in backpack tabs; the tab tells its slots when it opens and closes.
/// A slot is accessible while its object is active: a tab disables the slots it has nothing for.
/// </summary>
public abstract class InventorySlotBase : MonoBehaviour
{
	public bool isAccessible
	{
		get { return gameObject.activeSelf; }
	}

	public void Enable()
	{
		gameObject.SetActive(true);
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}

	public virtual void OnTabOpen() {}

	public virtual void OnTabClose() {}
}
