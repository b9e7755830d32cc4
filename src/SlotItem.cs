/*
 * Scene component pairing an item frame with a flag telling whether the slot is singular; the flag
 * can be changed at runtime.
 */
using UnityEngine;

public class SlotItem : MonoBehaviour {
	[SerializeField] private bool _isSingular;
	[SerializeField] private ItemFrame _frame;

	public bool isSingular { get { return _isSingular; } set { _isSingular = value; } }
	public ItemFrame frame { get { return _frame; } }
}
