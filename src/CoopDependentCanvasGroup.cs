/*
 * Makes the canvas group non-interactive and lets raycasts pass through while the coop state is
 * Secondary. In every other state it restores the values the group had at Awake.
 */
using UnityEngine;
using DALRITRO.Utilities;

[RequireComponent(typeof(CanvasGroup))]
public class CoopDependentCanvasGroup : MonoBehaviour
{
  CanvasGroup _group;
  bool _initInteractable;
  bool _initBlocksRaycasts;

  void Awake()
  {
    _group = GetComponent<CanvasGroup>();
    // These are captured before any change, so restoring returns the values set up in the scene.
    _initInteractable = _group.interactable;
    _initBlocksRaycasts = _group.blocksRaycasts;

    Subscribe();
    // Applies the current state at once, since the event only reports later changes.
    OnCoopStateChanged(CoopManager.I.state);
  }

  void OnDestroy()
  {
    Unsubscribe();
  }

  void OnCoopStateChanged(CoopState state)
  {
    if (state == CoopState.Secondary)
    {
      _group.interactable = false;
      _group.blocksRaycasts = false;
    }
    else
    {
      _group.interactable = _initInteractable;
      _group.blocksRaycasts = _initBlocksRaycasts;
    }
  }

  #region MISC

  void Subscribe()
  {
    CoopManager.I.onStateChanged += OnCoopStateChanged;
  }

  void Unsubscribe()
  {
    if (!CoopManager.isDestroyed)
      CoopManager.I.onStateChanged -= OnCoopStateChanged;
  }

  #endregion
}
