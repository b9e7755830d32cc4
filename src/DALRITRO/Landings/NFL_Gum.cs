/*
 * Tracks one collectible gum through a saved three-step lifecycle: Hidden, then OnGround after
 * Jump, then Received after pickup. The state is stored in the active save slot's landing data, so
 * Init must run before Jump or OnReceive. Init brings back a gum that was dropped but not
 * collected when the scene reloads. Receiving the gum increments the shared gum count once.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
  public class NFL_Gum : MonoBehaviour, LND_IGum
  {
    [SerializeField] Animator _animator;
    [SerializeField] Collider2D _trigger;
    [SerializeField] ParticleSystem _splash;
    [SerializeField] GameObject _body;
    [SerializeField] AudioSource _receiveAudio;
    GumDataManager _gumDataManager;
    SlotBiomeData.PersistentBiomeData.NF.Landing _landingStorage;

    static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    static readonly int kJumpStateHash = Animator.StringToHash("Jump");

    public enum State
    {
      Hidden,
      OnGround,
      Received,
    }

    public State state
    {
      get { return _landingStorage.gumState; }
    }
    public void Init()
    {
      CaptureSaveData();
      CaptureGumDataManager();

      // A Received gum falls to the else branch like a Hidden one, so it stays inactive after a
      // reload.
      var state = _landingStorage.gumState;
      if (state == State.OnGround) SetOnGroundState();
      else SetHiddenState();
    }
    void CaptureSaveData()
    {
      var slot = SaveManager.I.activeSlot;
      _landingStorage = slot.persistentBiomeData.nf.landing;
    }
    void CaptureGumDataManager()
    {
      _gumDataManager = GumDataManager.I;
    }
    void SetHiddenState()
    {
      gameObject.SetActive(false);
      _trigger.enabled = false;
    }
    void SetOnGroundState()
    {
      gameObject.SetActive(true);
      _trigger.enabled = true;
      _animator.Play(kIdleStateHash);
    }
    public bool Jump()
    {
      // Only a hidden gum can jump; any later call returns false and changes nothing.
      if (_landingStorage.gumState != State.Hidden) return false;

      gameObject.SetActive(true);

      // The trigger stays off until the jump animation calls AnimEvent_JumpEnd, so the gum cannot
      // be received mid-air.
      _trigger.enabled = false;
      _animator.Play(kJumpStateHash);

      _landingStorage.gumState = State.OnGround;
      return true;
    }
    public void OnReceive()
    {
      // This guard makes the pickup count only once, because the state becomes Received below.
      if (_landingStorage.gumState != State.OnGround) return;

      _trigger.enabled = false;
      _receiveAudio.Play();
      _splash.Play(false);
      _body.SetActive(false);

      _landingStorage.gumState = State.Received;
      _gumDataManager.count++;
    }
    void AnimEvent_JumpEnd()
    {
      _trigger.enabled = true;
    }
  }
}
