/*
 * Defines the wolves that can appear in the landing and the manager that picks one. Each wolf's
 * Init hooks its own parts into the dialogue manager and activates it. The manager chooses either
 * a guide variant or one wolf from a pool, keeping the pool index in session save data so the same
 * wolf can return. NFL_WolfManager.Init must run before SetState, which reads that save.
 */
#region ===== NFL_BaseWolf =====

using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{

  public abstract class NFL_BaseWolf : MonoBehaviour
  {
    /// <summary>
    /// Every wolf is started through this one call, so the manager can start any pool member
    /// without knowing its type.
    /// </summary>
    public abstract void Init(LND_DialogueManager dialogueManager);
  }

  #endregion
  #region ===== NFL_WolfGuide =====

  public class NFL_WolfGuide : NFL_BaseWolf
  {
    [SerializeField] GameObject _root;
    [SerializeField] Transform _movableRoot;
    [SerializeField] Animator _animator;
    [SerializeField] Speaker _speaker;
    [SerializeField] ClueSpeechBubble _clue;
    [SerializeField] PhraseAwait _raiseHandAwait;

    static readonly int kIsShowingTriggerHash = Animator.StringToHash("IsShowing");
    static readonly int kIsIdleTriggerHash = Animator.StringToHash("IsIdle");
    static readonly int kIsTalkingTriggerHash = Animator.StringToHash("IsTalking");

    public override void Init(LND_DialogueManager dialogueManager)
    {
      _speaker.speechBubble.SetPositionerOwner(_movableRoot);
      dialogueManager.player.AddSpeaker(_speaker);
      // Every wolf writes to the same left clue slot, so the most recently initialized wolf owns
      // it.
      dialogueManager.clue.left = _clue;
      _root.SetActive(true);
    }
    public void PlayShowAnimation()
    {
      _animator.SetTrigger(kIsShowingTriggerHash);
      _animator.SetTrigger(kIsTalkingTriggerHash);
    }
    public void PlayIdleAnimation()
    {
      _animator.SetTrigger(kIsIdleTriggerHash);
    }

    void AnimEvent_SayWhenPointingOnCallboard()
    {
      // Called by an animation event; marks the raise-hand phrase wait as ready.
      _raiseHandAwait.MarkAsReady();
    }
  }

  #endregion
  #region ===== NFL_WolfHowl =====

  public class NFL_WolfHowl : NFL_BaseWolf
  {
    [SerializeField] FloatRange _delay = new FloatRange(15, 35);
    [SerializeField] AudioSource _source;

    public override void Init(LND_DialogueManager dialogueManager)
    {
      // This wolf registers no speaker; it locks all of the dialogue manager's servers before
      // activating.
      dialogueManager.LockAllServers();

      gameObject.SetActive(true);
      StartCoroutine(Howl());
    }
    System.Collections.IEnumerator Howl()
    {
      // Loops for as long as the coroutine runs, waiting a new random delay (15–35 s by default)
      // before each howl.
      while (true)
      {
        yield return new WaitForSeconds(_delay.Random());
        _source.Play();
      }
    }
  }

  #endregion
  #region ===== NFL_WolfManager =====

  public class NFL_WolfManager : MonoBehaviour
  {
    [SerializeField] LND_DialogueManager _dialogueManager;
    [SerializeField] NFL_WolfGuide _wolfGuide;
    [SerializeField] NFL_WolfGuide _wolfGuideBeforeChuchunia;
    [SerializeField] NFL_BaseWolf[] _wolves;

    SlotBiomeData.SessionBiomeData.NF.Landing _save;

    public void Init()
    {
      _save = SaveManager.I.activeSlot.sessionBiomeData.nf.landing;
    }
    public void SetState(NFL_WolfState state)
    {
      switch (state)
      {
        case NFL_WolfState.Random: OnRandom(); break;
        case NFL_WolfState.Last: OnLast(); break;
        case NFL_WolfState.Guide: OnGuide(); break;
        case NFL_WolfState.BeforeChuchunya: OnChuchunya(); break;
      }
    }
    void OnRandom()
    {
      // The saved index is passed by ref, so the helper can store its pick for OnLast to reuse.
      _wolves.Random(ref _save.wolfId).Init(_dialogueManager);
    }
    void OnLast()
    {
      // A saved index outside the pool is replaced with a random one, so arriving from NFS always
      // indexes a valid wolf.
      if (false == _wolves.IsInRange(_save.wolfId))
      {
        _save.wolfId = _wolves.RandomIndex();
      }
      _wolves[_save.wolfId].Init(_dialogueManager);
    }
    void OnGuide()
    {
      _wolfGuide.Init(_dialogueManager);
    }
    void OnChuchunya()
    {
      // This is a separate guide object; the PlayGuide animation methods act only on _wolfGuide.
      _wolfGuideBeforeChuchunia.Init(_dialogueManager);
    }
    public void PlayGuideShowAnimation()
    {
      _wolfGuide.PlayShowAnimation();
    }
    public void PlayGuideIdleAnimation()
    {
      _wolfGuide.PlayIdleAnimation();
    }
  }

  #endregion
  #region ===== NFL_WolfRead =====

  public class NFL_WolfRead : NFL_BaseWolf
  {
    [SerializeField] FloatRange _turnPageDelay = new FloatRange(12, 15);
    [SerializeField] Animator _animator;
    [SerializeField] Speaker _speaker;
    [SerializeField] ClueSpeechBubble _clue;
    [SerializeField] LND_RandomDialogueServer _randomDialogueServer;
    [SerializeField] BaseDialogue[] _dialogues;

    static readonly int kTurnPageStateHash = Animator.StringToHash("TurnPage");

    public override void Init(LND_DialogueManager dialogueManager)
    {
      _randomDialogueServer.AddUsualDialogues(_dialogues);
      dialogueManager.clue.left = _clue;
      dialogueManager.player.AddSpeaker(_speaker);
      gameObject.SetActive(true);
      StartCoroutine(AnimEvent_TurnPage());
    }
    /// <summary>
    /// Runs once: it turns the page a single time after a random delay (12–15 s by default).
    /// </summary>
    System.Collections.IEnumerator AnimEvent_TurnPage()
    {
      yield return new WaitForSeconds(_turnPageDelay.Random());
      _animator.Play(kTurnPageStateHash);
    }
  }

  #endregion
  #region ===== NFL_WolfSaw =====

  public class NFL_WolfSaw : NFL_BaseWolf
  {
    [SerializeField] GameObject _root;
    [SerializeField] Speaker _speaker;
    [SerializeField] ClueSpeechBubble _clue;
    [SerializeField] KickableMaster[] _kickableSnowdrifts;

    public override void Init(LND_DialogueManager dialogueManager)
    {
      dialogueManager.player.AddSpeaker(_speaker);
      dialogueManager.clue.left = _clue;
      // Every snowdrift kickable is locked while this wolf is the chosen one.
      LockKickableSnowdrifts();
      _root.SetActive(true);
    }
    void LockKickableSnowdrifts()
    {
      var kickablesCount = _kickableSnowdrifts.Length;
      for (var i = 0; i < kickablesCount; i++) _kickableSnowdrifts[i].Lock();
    }
  }

  #endregion
}
