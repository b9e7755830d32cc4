/*
 * Shows at most one frame object. All frames are deactivated, then the one at the enum's integer
 * value is activated unless the value is NONE.
 */
using UnityEngine;

public class InventorySlotFrame : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _frames = { };

    public void Init(ItemFrame frame)
    {
        for (int i = 0, count = _frames.Length; i < count; i++)
        {
            _frames[i].SetActive(false);
        }

        if (frame != ItemFrame.NONE)
        {
            _frames[(int)frame].SetActive(true);
        }
    }
}
