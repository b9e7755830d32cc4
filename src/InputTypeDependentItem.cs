/*
 * Shows its game object only while the chosen input player's input type equals the configured one.
 * Setup happens in PreAwake, and type change events update it after that.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class InputTypeDependentItem : MonoBehaviour, IPreAwake
{
  [SerializeField]
  InputPlayer.Name _inputPlayer;
  [SerializeField]
  InputTypeStableEnum _inputType = InputType.None;

  bool _isInited;

  InputPlayer _capturedInputPlayer;
  InputType _capturedInputType;

  #region MESSAGES

  void OnDestroy()
  {
    Unsubscribe();
  }

  #endregion

  #region IMPLEMENTATION

  void Init()
  {
    _isInited = true;

    _capturedInputType = _inputType;
    _capturedInputPlayer = InputManager.I.players[_inputPlayer];
    OnInputTypeChanged(_capturedInputPlayer.type);
  }

  void OnInputTypeChanged(InputType inputType)
  {
    // Deactivating the object keeps the subscription, so a later matching type reactivates it.
    gameObject.SetActive(inputType == _capturedInputType);
  }

  void Subscribe()
  {
    _capturedInputPlayer.inputTypeChanged += OnInputTypeChanged;
  }

  void Unsubscribe()
  {
    // This is null when PreAwake never ran, in which case nothing was subscribed.
    if (_capturedInputPlayer != null)
      _capturedInputPlayer.inputTypeChanged -= OnInputTypeChanged;
  }

  #endregion

  #region INTERFACE IMPLEMENTATIONS

  void IPreAwake.PreAwake()
  {
    GameObjectUtility.AssureAwake(gameObject);
    Init();
    Subscribe();
  }

  #endregion
}
