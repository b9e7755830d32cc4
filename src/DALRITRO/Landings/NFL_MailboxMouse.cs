/*
 * Drives the animator's ForceClose flag from three sources: kicks, busy dialogue servers and
 * mailbox state events. Each source adds or removes one request through forceClose, and the flag
 * stays set while any request remains.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
  public class NFL_MailboxMouse : MonoBehaviour
  {
    [SerializeField] Animator _animator;
    [SerializeField] float _kickCooldown = 5;
    [SerializeField] LND_BaseDialogueServer[] _affectingDialogueServers;
    CooldownTimer _kickTimer = new CooldownTimer();
    StateByDialogue _stateByDialogue;

    static readonly int kForceCloseBoolHash = Animator.StringToHash("ForceClose");

    public bool forceClose
    {
      get => _forceCloseCounter > 0;
      set
      {
        // Setting true adds a request and setting false removes one, never going below zero.
        // Example: a kick (1) plus a busy dialogue (2) keeps the flag set when the kick cooldown
        // ends (back to 1).
        _forceCloseCounter += value ? 1 : -1;
        _forceCloseCounter = Mathf.Max(_forceCloseCounter, 0);
        var newState = _forceCloseCounter > 0;
        _animator.SetBool(kForceCloseBoolHash, newState);
      }
    }

    int _forceCloseCounter;

    enum StateByDialogue
    {
      Normal,
      Suppressed
    }

    bool isAnyServerBusy
    {
      get
      {
        var serversCount = _affectingDialogueServers.Length;
        for (var i = 0; i < serversCount; i++)
        {
          if (_affectingDialogueServers[i].isBusy) return true;
        }
        return false;
      }
    }

    // ===== MonoBehaviour =================================================== //

    void Awake()
    {
      // The flag is cleared only if no close request has been counted yet, so an earlier request
      // is not undone.
      if (_forceCloseCounter == 0)
      {
        _animator.SetBool(kForceCloseBoolHash, false);
      }

      Subscribe();
    }
    void OnDestroy()
    {
      Unsubscribe();
    }
    void Update()
    {
      CheckStateByDialogue();
    }
    // ===== Methods ========================================================= //

    public void OnKickEvent()
    {
      // Kicks during the cooldown are ignored, so each kick adds one request and its timer
      // callback removes exactly that one.
      if (_kickTimer.isRunning) return;

      forceClose = true;
      _kickTimer.Run(_kickCooldown, () => forceClose = false);
    }

    void CheckStateByDialogue()
    {
      // The two states make dialogue add a request once when a server becomes busy and remove it
      // once when all are idle, not every frame.
      switch (_stateByDialogue)
      {
        case StateByDialogue.Normal:
        {
          if (isAnyServerBusy)
          {
            _stateByDialogue = StateByDialogue.Suppressed;
            forceClose = true;
          }
          break;
        }

        case StateByDialogue.Suppressed:
        {
          if (!isAnyServerBusy)
          {
            _stateByDialogue = StateByDialogue.Normal;
            forceClose = false;
          }
          break;
        }
      }
    }
    void OnMailboxStateChanged(bool state)
    {
      forceClose = state;
    }
    void Subscribe()
    {
      LND_Mailbox.onStateChanged += OnMailboxStateChanged;
    }
    void Unsubscribe()
    {
      LND_Mailbox.onStateChanged -= OnMailboxStateChanged;
    }
  }
}
