using UnityEngine;

/// <summary>
/// Base of the slots shown in backpack tabs; the tab tells its slots when it opens and closes.
/// </summary>
public abstract class InventorySlotBase : MonoBehaviour
{
	public virtual void OnTabOpen() {}

	public virtual void OnTabClose() {}
}
