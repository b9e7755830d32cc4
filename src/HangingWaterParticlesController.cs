/*
 * Keeps all direct children hidden until this object's 2D trigger meets a collider tagged
 * WaterfallTrigger. It then shows them and disables its own collider, so the switch happens once
 * per enable. Each OnEnable re-arms the collider and hides the children, so a reused object starts
 * hidden.
 */
using UnityEngine;

public class HangingWaterParticlesController : MonoBehaviour
{


    private Collider2D          _collider;
    private GameObject[]        _children;


    #region Event functions

    private void Awake() {
        _collider = GetComponent<Collider2D>();
        GetChildren();
        SetChildrenState(false);
    }

    private void OnEnable() {
        _collider.enabled = true;
        SetChildrenState(false);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("WaterfallTrigger")) {
            _collider.enabled = false;
            SetChildrenState(true);
        }
    }

    #endregion


    #region Private API

    private void SetChildrenState(bool state) {
        for (int i = 0, count = _children.Length; i < count; i++) {
            _children[i].SetActive(state);
        }
    }

    /// <summary>
    /// Snapshot taken in Awake; children added later are not toggled.
    /// </summary>
    private void GetChildren() {
        var parent = transform;
        int count = parent.childCount;
        _children = new GameObject[count];

        for (int i = 0; i < count; i++) {
            _children[i] = parent.GetChild(i).gameObject;
        }
    }

    #endregion

}
