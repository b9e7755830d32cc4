/*
 * Schedules coloured hints from a melody on the audio DSP clock, animates pooled hint objects
 * upward through a trigger frame, and judges each xylophone press against the hints inside that
 * frame. ScheduleMelody fills _hintsQueue in melody order. Each frame, Update checks only the head
 * entry; when it is due, Update shows a hint for it and, unless the melody is single, re-enqueues
 * it one melody length later. The frame trigger's enter and exit events keep a per-colour queue of
 * hints inside the frame: CheckNote consumes from it, and an exit counts as a miss. Init must run
 * before ScheduleMelody, because melody values are mapped through the shuffled colour list.
 */
using DALRITRO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

using DALRITRO.Utilities;

public class GFRE_HintsManager : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// One ease is shared by the anchor, frame and glow fades in both ShowFadeables and
    /// HideFadeables.
    /// </summary>
    private const Ease kHintFrameShowHideEase = Ease.InOutCirc;
    private const Ease kShowNewHintMoveEase = Ease.Linear;

    private const float kHintFrameShowHideDuration = 0.5f;
    /// <summary>
    /// Used both as the pool's initial size and as the initial capacity of the schedule queue.
    /// </summary>
    private const int kHintsPedictedCapacity = 10;
    private static readonly int kGlowBlinkTriggerHash = Animator.StringToHash("StartBlinking");

    [Header("References")]
    [SerializeField]
    private GFRE_FrameTriggerController _frameTrigger;
    [SerializeField]
    private GFRE_FailController _failController;
    [SerializeField]
    private Animator _frameGlowAnimator;
    [SerializeField]
    private GameObject _hintPrefab;

    [Header("Hint Settings")]
    [SerializeField]
    private float _hintEndHeight = 1.5f;
    [SerializeField]
    [Tooltip("In local screen units per second")]
    private float _hintSpeed = 0.8f;

    [Header("Fadeables")]
    [SerializeField]
    private SpriteRenderer _anker;
    [SerializeField]
    private SpriteRenderer _frame;
    [SerializeField]
    private SpriteRenderer _glow;

    /// <summary>
    /// Per-colour FIFO of hints currently inside the frame trigger. OnHintEnter fills it; a correct
    /// press or OnHintExit drains it. InitFrameHints creates queues for enum values 0 to 3, so
    /// indexing by those colours never misses a key.
    /// </summary>
    private Dictionary<GFRE.NoteColor, Queue<GFRE_Hint>> _frameHints = new Dictionary<GFRE.NoteColor, Queue<GFRE_Hint>>(Comparers.GFRE_NoteColorComparer);
    /// <summary>
    /// Pending hints. Update only ever inspects the head, so it shows at most one hint per frame,
    /// and entries must stay in time order.
    /// </summary>
    private Queue<HintData> _hintsQueue = new Queue<HintData>(kHintsPedictedCapacity);
    private List<GFRE.NoteColor> _shuffledColorOrder;

    private SimpleGameObjectPool _hintPool;

    /// <summary>
    /// Length of one pass of the melody in DSP seconds, which is beats times beatDuration. For
    /// example, 8 beats at 0.5 s give 4 s, which is the offset added to each looped entry.
    /// </summary>
    private double _melodyDuration;
    private double _pauseStartTime;
    private double _pauseLenght;

    /// <summary>
    /// Seconds a hint needs to travel from this transform's origin to the top edge of the frame
    /// trigger; see CalculateTimes.
    /// </summary>
    private float _hintTimeToFrame;
    private float _hintTransitionDuration;
    /// <summary>
    /// These initial values are replaced in Awake by the alphas the sprites actually have.
    /// </summary>
    private float _defaultAnkerAlpha = 0.65f;
    private float _defaultGlowAlpha = 1f;
    private float _defaultFrameAlpha = 1f;

    /// <summary>
    /// Number of queue entries right after scheduling. Once _correctHints reaches this count,
    /// xylophone input is turned off.
    /// </summary>
    private int _hintsCount;
    private int _correctHints;
    private bool _isPaused;
    private bool _isSingle;
    private bool _isActive;

    #endregion Fields

    #region HintData Class

    public class HintData
    {
        public GFRE.NoteColor color;
        public double scheduledTime;

        public HintData(GFRE.NoteColor color, double scheduledTime)
        {
            this.color = color;
            this.scheduledTime = scheduledTime;
        }
    }

    #endregion HintData Class

    #region Unity Methods

    /// <summary>
    /// The pool and the per-colour queues are built before Subscribe, so trigger events never find
    /// them missing.
    /// </summary>
    private void Awake()
    {
        CreateHintPool();
        InitFrameHints();
        CalculateTimes();
        Subscribe();
        HideFadeables(0f);
        CaptureDefaultFadeablesAlpha();
        EnableFrameGlowBlink();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    #endregion Unity Methods

    #region Subs/Unsubs

    protected void Subscribe()
    {
        MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;

        _frameTrigger.onEnter += OnHintEnter;
        _frameTrigger.onExit += OnHintExit;
    }

    protected void Unsubscribe()
    {
        // When MasterMenu.isDestroyed reports true, the code skips touching MasterMenu.I during
        // teardown.
        if (!MasterMenu.isDestroyed)
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;

        if (null != _frameTrigger)
        {
            _frameTrigger.onEnter -= OnHintEnter;
            _frameTrigger.onExit -= OnHintExit;
        }
    }

    #endregion Subs/Unsubs

    #region Init/Start/Stop Methods

    private void CreateHintPool()
    {
        _hintPool = new SimpleGameObjectPool(kHintsPedictedCapacity, _hintPrefab, transform);
    }

    private void CaptureDefaultFadeablesAlpha()
    {
        _defaultAnkerAlpha = _anker.color.a;
        _defaultGlowAlpha = _glow.color.a;
        _defaultFrameAlpha = _frame.color.a;
    }

    private void InitFrameHints()
    {
        // Builds the per-colour queues by casting the indices 0 to 3 to NoteColor.
        for (int i = 0, n = 4; i < n; ++i)
        {
            GFRE.NoteColor noteColor = (GFRE.NoteColor)i;
            _frameHints[noteColor] = new Queue<GFRE_Hint>();
        }
    }

    private void EnableFrameGlowBlink()
    {
        _frameGlowAnimator.SetTrigger(kGlowBlinkTriggerHash);
    }

    /// <summary>
    /// Opening the menu records the DSP time and freezes scheduling. Closing it measures the pause
    /// and shifts every pending entry by that amount.
    /// </summary>
    protected void OnMasterMenuStateChanged(MasterMenuState state)
    {
        switch (state)
        {
            case MasterMenuState.Open:
                _pauseStartTime = AudioSettings.dspTime;
                _isPaused = true;
                break;

            case MasterMenuState.Closed:
                // For example, if the menu opened at DSP 10.0 and closed at 13.5, then 3.5 s is
                // added to each pending scheduledTime.
                _pauseLenght = AudioSettings.dspTime - _pauseStartTime;
                RescheduleHintsTime();
                _isPaused = false;
                break;
        }
    }

    /// <summary>
    /// Only entries still waiting in _hintsQueue are shifted. Hints already moving keep their
    /// tweens.
    /// </summary>
    private void RescheduleHintsTime()
    {
        foreach (var hintData in _hintsQueue)
            hintData.scheduledTime += _pauseLenght;
    }

    #endregion Init/Start/Stop Methods

    #region Logic Methods

    /// <summary>
    /// The manager goes inactive once the queue empties, either after Stop or after a single-run
    /// melody ends. In looping mode, an entry due at 2.0 in a 4 s melody is shown and then
    /// re-enqueued for 6.0.
    /// </summary>
    private void Update()
    {
        if (_isActive && _hintsQueue.Count == 0)
        {
            _isActive = false;
        }

        if (!_isActive || _isPaused)
            return;

        var hintData = _hintsQueue.Peek();

        if (hintData.scheduledTime <= AudioSettings.dspTime)
        {
            _hintsQueue.Dequeue();

            if (!_isSingle)
            {
                hintData.scheduledTime += _melodyDuration;
                _hintsQueue.Enqueue(hintData);
            }

            ShowNewHint(hintData);
        }
    }

    /// <summary>
    /// The entry at index k is the colour used for melody value k + 1.
    /// </summary>
    public void Init(List<GFRE.NoteColor> shuffledColorOrder)
    {
        _shuffledColorOrder = shuffledColorOrder;
    }

    public void Stop()
    {
        _hintsQueue.Clear();
    }

    /// <summary>
    /// A press succeeds when a hint of that colour is in the frame, and the oldest such hint is
    /// consumed. On a miss, the colour passed to the fail controller is the first key in dictionary
    /// order that has a hint in the frame. If there is none, it is the next scheduled colour, and
    /// failing that, a random colour other than the one pressed.
    /// </summary>
    public bool CheckNote(GFRE.NoteColor noteColor)
    {
        bool success = _frameHints[noteColor].Count > 0;

        if (success)
        {
            HideCorrectHint(noteColor);
            CheckMelodyBitsSuccess();
            return success;
        }

        GFRE.NoteColor n = EnumUtility.RandomExcept(noteColor);

        var keys = _frameHints.Keys.Where(k => _frameHints[k].Count > 0).ToList();

        if (keys.Count > 0)
        {
            // Takes the first colour that has a hint inside the frame.
            n = keys[0];
        }
        else if (_hintsQueue.Count > 0)
        {
            n = _hintsQueue.Peek().color;
        }

        _failController.SetFailed(n);

        return success;
    }

    /// <summary>
    /// The equality holds only once, when the hits first reach the scheduled count. In looping mode
    /// the hit count keeps growing past it.
    /// </summary>
    private void CheckMelodyBitsSuccess()
    {
        _correctHints++;

        if (_hintsCount == _correctHints)
        {
            GFRE_Manager.I.SetXyloInputState(false);
        }
    }

    /// <summary>
    /// Returns _hintTimeToFrame, in seconds.
    /// </summary>
    public double GetRequiredTime()
    {
        return _hintTimeToFrame;
    }

    /// <summary>
    /// Values of zero or less are rests that use up a beat but add no hint. A value v uses colour
    /// _shuffledColorOrder[v - 1]. For example, melody {1, 0, 2} with start 10 and beat 0.5
    /// schedules order[0] at 10.0 and order[1] at 11.0, with a melody length of 1.5.
    /// </summary>
    public void ScheduleMelody(int[] melody, double startTime, double beatDuration, bool single = false)
    {
        _isActive = true;
        _isSingle = single;

        _melodyDuration = melody.Length * beatDuration;

        for (int i = 0; i < melody.Length; ++i)
        {
            int value = melody[i];

            if (value <= 0)
                continue;

            int noteColorIndex = value - 1;

            double time = startTime + i * beatDuration;

            ScheduleHint(_shuffledColorOrder[noteColorIndex], time);
        }

        // Counts every entry in the queue at this point, including any that were left over from an
        // earlier melody that was not stopped.
        _hintsCount = _hintsQueue.Count;
        _correctHints = 0;

        SheduleEnableXyloInput(startTime);
    }

    /// <summary>
    /// The delay is the number of DSP seconds from now until startTime, converted to float when
    /// this method is called.
    /// </summary>
    private void SheduleEnableXyloInput(double startTime)
    {
        float delay = (float)(startTime - AudioSettings.dspTime);

        this.Invoke(() => GFRE_Manager.I.SetXyloInputState(true), delay);
    }

    #endregion Logic Methods

    #region Show/Hide

    /// <summary>
    /// Fades back to the alphas captured in Awake. The glow animator is re-enabled only after the
    /// glow fade-in completes.
    /// </summary>
    public void ShowFadeables()
    {
        _anker.DOFade(_defaultAnkerAlpha, kHintFrameShowHideDuration).SetEase(kHintFrameShowHideEase);
        _frame.DOFade(_defaultFrameAlpha, kHintFrameShowHideDuration).SetEase(kHintFrameShowHideEase);
        _glow.DOFade(_defaultGlowAlpha, kHintFrameShowHideDuration).SetEase(kHintFrameShowHideEase).OnComplete(() =>
        {
            _frameGlowAnimator.enabled = true;
        });
    }

    /// <summary>
    /// The glow animator is turned off when the glow fade starts, and ShowFadeables turns it back
    /// on.
    /// </summary>
    public void HideFadeables(float duration = kHintFrameShowHideDuration)
    {
        _anker.DOFade(0f, duration).SetEase(kHintFrameShowHideEase);
        _frame.DOFade(0f, duration).SetEase(kHintFrameShowHideEase);
        _glow.DOFade(0f, duration).SetEase(kHintFrameShowHideEase).OnStart(() =>
        {
            _frameGlowAnimator.enabled = false;
        });
    }

    #endregion Show/Hide

    #region Animations

    /// <summary>
    /// Takes a hint from the pool, recolours it, and moves it _hintEndHeight above its current
    /// local position at a constant speed over _hintTransitionDuration. It then returns the hint to
    /// the pool. The tween is stored so that HideCorrectHint can stop it early.
    /// </summary>
    private void ShowNewHint(HintData hintData)
    {
        GameObject hint = _hintPool.Pop();
        GFRE_Hint hintComponent = hint.GetComponent<GFRE_Hint>();

        Transform hinttr = hint.transform;

        hintComponent.Refresh(hintData.color);

        Vector3 endPos = hinttr.localPosition + new Vector3(0f, _hintEndHeight, 0f);
        hintComponent.moveTween = hinttr.DOLocalMove(endPos, _hintTransitionDuration)
                .SetEase(kShowNewHintMoveEase)
                .SetUpdate(false)
                .OnComplete(() =>
                {
                    _hintPool.Push(hint);
                })
                ;
    }

    /// <summary>
    /// Takes the oldest hint of that colour out of the frame queue, stops its movement, and fades
    /// it. It returns the hint to the pool only after the delay reported by PlayParticles.
    /// </summary>
    private void HideCorrectHint(GFRE.NoteColor noteColor)
    {
        GFRE_Hint hint = _frameHints[noteColor].Dequeue();

        GameObject go = hint.gameObject;
        
        hint.moveTween.KillSafe();
        hint.FadeSprites();

        float delay = hint.PlayParticles();
        StartCoroutine(DelayedPush(go, _hintPool, delay));
    }

    private IEnumerator DelayedPush(GameObject pooledObject, SimpleGameObjectPool pool, float delay)
    {
        yield return new WaitForSeconds(delay);
        pool.Push(pooledObject);
    }

    private void ShakeMissedHint(GFRE_Hint hint)
    {
        TweenUtility.MakeOscillationSequence(hint.transform, new Vector3(0, 0, 16), 4, 0.4f);
    }

    #endregion Animations

    #region Helpers

    /// <summary>
    /// Time to frame is (local y of the trigger + half the collider height) / speed. For a trigger
    /// at y 1.0 with a height of 0.4, that is (1.0 + 0.2) / 0.8 = 1.5 s. The transition duration is
    /// _hintEndHeight / speed, so 1.5 / 0.8 = 1.875 s.
    /// </summary>
    private void CalculateTimes()
    {
        float FTSize = _frameTrigger.GetComponent<BoxCollider2D>().size.y * 0.5f;
        Vector3 pos = _frameTrigger.transform.position;

        float yFrameTriggerPos = transform.InverseTransformPoint(pos).y;
        _hintTimeToFrame = (yFrameTriggerPos + FTSize) / _hintSpeed;

        _hintTransitionDuration = _hintEndHeight / _hintSpeed;
    }

    private void ScheduleHint(GFRE.NoteColor color, double time)
    {
        _hintsQueue.Enqueue(new HintData(color, time));
    }

    #endregion Helpers

    #region Events

    private void OnHintEnter(GFRE_Hint hint)
    {
        GFRE.NoteColor noteColor = hint.noteColor;
        _frameHints[noteColor].Enqueue(hint);
    }

    /// <summary>
    /// The hint is dequeued only if it is the head of its colour's queue; otherwise the queue is
    /// left unchanged. Every exit still shakes the hint and reports a failure for its colour.
    /// </summary>
    private void OnHintExit(GFRE_Hint hint)
    {
        GFRE.NoteColor noteColor = hint.noteColor;

        var queue = _frameHints[noteColor];

        if (queue.Count > 0 && queue.Peek() == hint)
            queue.Dequeue();

        ShakeMissedHint(hint);

        _failController.SetFailed(noteColor);
    }

    #endregion Events
}
