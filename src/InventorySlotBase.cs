using UnityEngine;

/// <summary>
/// Base of the slots shown in backpack tabs.
/// </summary>
public abstract class InventorySlotBase : MonoBehaviour
{
}
