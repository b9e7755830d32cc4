/*
 * Shows a skeleton version of the player's car. Awake sets the skeleton sprite for the current car
 * and subscribes to the manager's grave-part event, which hides this object. Arrive activates the
 * object and Ash fires the animator trigger. The two animation-event handlers then mark the
 * matching phrase awaits as ready, releasing whatever waits on them.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class RMF_CarDeath : MonoBehaviour
{
  /// <summary>
  /// The hash is computed once so SetTrigger does not look up the string on each call.
  /// </summary>
  private static readonly int kAshTriggerHash = Animator.StringToHash("Ash");

  #region Components

  [SerializeField] private Animator _animator;

  [SerializeField] private RMF_CarSpritesContainer _carSpritesContainer;
  [SerializeField] private SpriteRenderer _skeletonSpriteRenderer;

  #endregion // Components

  #region DialogueAwaits

  [Header("DialogueAwaits")]
  [SerializeField] private PhraseAwaitTrigger _arriveAwait;
  [SerializeField] private PhraseAwaitTrigger _becomeAshAwait;

  #endregion // DialogueAwaits

  #region MonoBehaviour's

  private void Awake()
  {
    DetermineCarSkeletonSprite();
    Subscribe();
  }

  private void OnDestroy() { Unsubscribe(); }

  #endregion MonoBehaviour's

  // determines spirites by player's car
  private void DetermineCarSkeletonSprite()
  {
    var carName = CarManager.I.carName;
    var carSprite = _carSpritesContainer[carName];
    // A null lookup result leaves the sprite already set on the renderer in place.
    if (null != carSprite)
    {
      _skeletonSpriteRenderer.sprite = carSprite;
    }
  }

  #region Subscrition

  private void Subscribe() { RMF_Manager.I.onGravePartStarted += OnGravePartStarted; }

  private void Unsubscribe()
  {
    // Skips unsubscribing once the manager is gone, so its singleton is not touched after it has
    // been destroyed.
    if (!RMF_Manager.isDestroyed)
    {
      RMF_Manager.I.onGravePartStarted -= OnGravePartStarted;
    }
  }

  #endregion // Subscription

  #region Animator

  [BitStrap.Button]
  public void Arrive() { EnableGameObject(true); }

  [BitStrap.Button]
  public void Ash() { _animator.SetTrigger(kAshTriggerHash); }

  #endregion // Animator

  private void EnableGameObject(bool isEnable) { gameObject.SetActive(isEnable); }

  #region Callbacks

  private void OnGravePartStarted() { EnableGameObject(false); }

  /// <summary>
  /// Animation clips call these handlers by method name, so renaming them silently breaks those
  /// events.
  /// </summary>
  private void AnimEvent_OnArrive() { _arriveAwait.MarkAsReady(); }

  private void AnimEvent_OnAsh() { _becomeAshAwait.MarkAsReady(); }

  #endregion // Callbacks
}
