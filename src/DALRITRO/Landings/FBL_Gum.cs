/*
 * A collectible gum whose state (Hidden, OnGround, Received) and x position live in the active
 * save slot's persistent landing data. Init must run first: it captures the save, manager and
 * parent, then either restores a grounded gum in Idle or deactivates it. Jump is the only way out
 * of Hidden and places the gum at a given x. OnReceive is the only way from OnGround to Received,
 * and it increments the manager's count.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings {
public class FBL_Gum : MonoBehaviour, LND_IGum {
    [SerializeField] Animator _animator;
    [SerializeField] Collider2D _trigger;
    [SerializeField] ParticleSystem _splash;
    [SerializeField] GameObject _body;
    [SerializeField] AudioSource _receiveAudio;

    private static readonly int kJumpStateHash = Animator.StringToHash("Jump");
    private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    
    /// <summary>
    /// Reads straight from the captured save, so it is only valid after Init.
    /// </summary>
    public State state => _save.gumState;
    Transform _root;
    GumDataManager _gumDataManager;
    SlotBiomeData.PersistentBiomeData.FB.Landing _save;
    
    public void Init() {
        CaptureSaveData();
        CaptureGumDataManager();
        CaptureRoot();
        State state = _save.gumState;
        if (state == State.OnGround) Ground();
        else Disable();
    }
    void CaptureSaveData() {
        SaveSlot slot = SaveManager.I.activeSlot;
        _save = slot.persistentBiomeData.fb.landing;
    }
    void CaptureGumDataManager() {
        _gumDataManager = GumDataManager.I;
    }
    void CaptureRoot() {
        // Positioning works on the parent, so Ground and Jump move the whole hierarchy around this
        // object.
        _root = transform.parent;
    }
    void Disable() {
        gameObject.SetActive(false);
    }
    void Ground() {
        _root.ReplaceX(_save.gumPositionX);
        gameObject.SetActive(true);
        _trigger.enabled = true;
        _animator.Play(kIdleStateHash);
    }
    public bool Jump(float x) {
        // Returns false unless the gum is still hidden, so repeated calls after it has landed or
        // been received change nothing.
        if (_save.gumState != State.Hidden) return false;
        _root.ReplaceX(x);
        _save.gumPositionX = x;
        gameObject.SetActive(true);
        // The trigger stays off during the jump animation until AnimEvent_JumpEnd turns it back
        // on.
        _trigger.enabled = false;
        _animator.Play(kJumpStateHash);
        // The state is saved as OnGround at once, so a reload during the jump restores the gum
        // grounded at x in Idle.
        _save.gumState = State.OnGround;
        return true;
        
    }
    public void OnReceive() {
        // The state check and the disabled trigger together allow each gum to be received once.
        if (_save.gumState != State.OnGround) return;
        _trigger.enabled = false;
        _receiveAudio.Play();
        _splash.Play(false);
        _body.SetActive(false);
        _save.gumState = State.Received;
        _gumDataManager.count++;
    }
    void AnimEvent_JumpEnd() {
        _trigger.enabled = true;
    }
    public enum State {
        Hidden,
        OnGround,
        Received,
    }
}
}
