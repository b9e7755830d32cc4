/*
 * A piranha on the landing that hops away whenever the player enters its trigger and, once kicked,
 * drops the gum. Awake initializes the gum and shows the piranha only while the gum is still
 * hidden. Its position lives in the slot's session landing data: after a Race scene, or when
 * nothing is saved, a random x between the left and right points is chosen; otherwise the saved x
 * is reused. Each hop saves its destination. A kick stops hopping, raises the sorting order, locks
 * the kickable and launches the gum at the body's x.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using SC.Workaround;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

namespace DALRITRO.Landings {
public class FBL_Piranha : MonoBehaviour {
    readonly int kIsBeingKickedTriggerHash = Animator.StringToHash("IsBeingKicked");
    readonly int[] kJumpTriggerHashes = {
        Animator.StringToHash("IsJumping0"),
        Animator.StringToHash("IsJumping1"),
        Animator.StringToHash("IsJumping2"),
        Animator.StringToHash("IsJumping3"),
    };
    
    [SerializeField] Animator _animator;
    [SerializeField] Collider2D _trigger;
    [SerializeField] SortingGroup _sortingGroup;
    [SerializeField] KickableMaster _kickable;
    [SerializeField] Transform _leftPoint, _rightPoint;
    [SerializeField] Transform _body;
    [SerializeField] FBL_Gum _gum;
    [SerializeField] FloatRange _jumpLength = new FloatRange(0.1f, 0.15f);
    [SerializeField] FloatRange _jumpDuration = new FloatRange(0.7f, 1f);
    [SerializeField] int _regularSortingOrder = 121;
    [SerializeField] int _onKickSortingOrder = 141;
    [SerializeField] Transform[] _flipTransforms;

    Tween _tween;
    Transform _transform;
    SlotBiomeData.SessionBiomeData.FB.Landing _save;
    
    protected void Awake() { Init(); }
    void Init() {
        // The gum must initialize first because its state property reads save data captured in its
        // own Init.
        _gum.Init();
        FBL_Gum.State state = _gum.state;
        // A hidden gum means it has not yet been dropped, so the piranha is shown; otherwise it
        // stays inactive.
        if (state == FBL_Gum.State.Hidden) {
            CaptureReferences();
            Show();
        } else {
            Hide();
        }
    }
    void CaptureReferences() {
        _transform = transform;
        _save = SaveManager.I.activeSlot.sessionBiomeData.fb.landing;
    }
    void Show() {
        Spawn();
        SetSortingOrder(_regularSortingOrder);
        gameObject.SetActive(true);
    }
    void Hide() {
        gameObject.SetActive(false);
    }
    void Spawn() {
        SceneType prevSceneType = SceneLoadManager.I.previousSceneType;
        bool pickRandom = prevSceneType == SceneType.Race || !_save.hasPrevPiranhaX;
        float x = 0f;
        if (pickRandom) {
            float min = _leftPoint.localPosition.x;
            float max = _rightPoint.localPosition.x;
            x = Random.Range(min, max);
            SaveX(x);
        } else {
            x = _save.prevPiranhaX;
        }
        _transform.ReplaceLocalX(x);
    }
    void SaveX(float x) {
        _save.prevPiranhaX = x;
        _save.hasPrevPiranhaX = true;
    }
    void SetSortingOrder(int order) {
        _sortingGroup.sortingOrder = order;
        SortingGroupUtility.Rebind(_sortingGroup);
    }
    void Jump(Transform player) {
        // Trigger entries while a hop tween is still running are ignored.
        if (_tween != null && _tween.IsPlaying()) return;
        _trigger.enabled = false;
        float length = _jumpLength.Random();
        float x = _transform.localPosition.x;
        // It hops away from the player. For example, at local x 0.5 with a length of 0.12 and the
        // player to its right, the target becomes 0.38.
        if (player.position.x > _transform.position.x) {
            _transform.FlipLeft();
            x -= length;
        } else {
            _transform.FlipRight();
            x += length;
        }
        // The destination is saved before the tween starts, so leaving the scene mid-hop restores
        // the piranha at its target.
        SaveX(x);
        float duration = _jumpDuration.Random();
        _tween = _transform
            .DOLocalMoveX(x, duration)
            .OnComplete(OnJumpComplete);
        int hash = IListUtility.Random(kJumpTriggerHashes);
        _animator.SetTrigger(hash);
    }
    void OnJumpComplete() {
        // The trigger is re-enabled only once the hop has finished.
        _trigger.enabled = true;
    }
    public void OnKickEvent(IKicker kicker) {
        KickDirection direction = kicker.lastKick.direction;
        switch (direction) {
            case KickDirection.Left: FlipTransformsLeft(); break;
            case KickDirection.Right: FlipTransformsRight(); break;
        }
        // A higher sorting order draws it above its regular layer while it is being kicked.
        SetSortingOrder(_onKickSortingOrder);
        _tween.KillSafe();
        // With the tween killed and the trigger off, the player can no longer make it hop.
        _trigger.enabled = false;
        _kickable.Lock();
        // The gum appears at the body's world x. The call has no effect if the gum has already
        // left the Hidden state.
        _gum.Jump(_body.position.x);
        _animator.SetTrigger(kIsBeingKickedTriggerHash);
    }
    void FlipTransformsLeft() {
        for (int i = 0, count = _flipTransforms.Length; i < count; i++) {
            _flipTransforms[i].FlipLeft();
        }
    }
    void FlipTransformsRight() {
        for (int i = 0, count = _flipTransforms.Length; i < count; i++) {
            _flipTransforms[i].FlipRight();
        }
    }
    protected void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            Jump(collision.transform);
        }
    }
}
}
