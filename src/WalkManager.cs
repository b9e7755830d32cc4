/*
 * Coordinates the walk controllers on one GameObject. Init gathers every BaseWalkController
 * component and gives each one this manager, the animator, the selected input player and an
 * acquire callback. Through that callback a controller asks to take control, and a controller with
 * higher priority cancels the current one. Lock and Unlock are passed to every controller. When
 * _initOnAwake is off, Init has to be called before Lock or Unlock, because _controllers stays
 * null until then.
 */
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;
using UnityEngine;
using UnityEngine.Serialization;

public class WalkManager : MonoBehaviour
{
    #region 변수
    [SerializeField]
    private InputPlayer.Name _inputPlayerName;

    [SerializeField]
    protected FloatVariable _walkSpeed;

    // 캐릭터와 같은 애니메이터 드려야 함. 캐릭터 전용이기 때문에 Optional 없음
    [SerializeField]
    protected Animator _animator;

    [SerializeField]
    protected bool _initOnAwake = true;

    // 스테이지에 따라 없는 경우도 있을 수 있으므로 Optional 사용
    [Optional]
    [FormerlySerializedAs("_leftBorder")]
    public Transform leftBorder;
    [Optional]
    [FormerlySerializedAs("_rightBorder")]
    public Transform rightBorder;

    private bool _isInited;
    private bool _isPlayingWalkAnim;

    private BaseWalkController _acquiredController;
    private BaseWalkController[] _controllers;

    // Constants
    private static readonly int kIsWalkingBoolHash = Animator.StringToHash("IsWalking");
    #endregion

    #region 프로퍼티
    public float walkSpeed => _walkSpeed.value;
    #endregion

    void Awake()
    {
        if (_initOnAwake)
            Init();
    }

    #region 공개 메서드
    public void Init()
    {
        if (_isInited)
            return;

        // The flag is set before InitInternal runs, so a nested call to Init made during
        // controller setup returns early.
        _isInited = true;

        InitInternal();
    }

    public void Lock()
    {
        for (int i = 0, count = _controllers.Length; i < count; i++)
        {
            _controllers[i].Lock();
        }
    }

    public void Unlock()
    {
        for (int i = 0, count = _controllers.Length; i < count; i++)
        {
            _controllers[i].Unlock();
        }
    }

    public void PlayWalkAnimation()
    {
        // The flag makes SetBool run only when the state actually changes, so repeated calls cost
        // nothing.
        if (_isPlayingWalkAnim)
            return;

        _isPlayingWalkAnim = true;
        _animator.SetBool(kIsWalkingBoolHash, true);
    }

    public void StopWalkAnimation()
    {
        if (!_isPlayingWalkAnim)
            return;

        _isPlayingWalkAnim = false;
        _animator.SetBool(kIsWalkingBoolHash, false);
    }
    #endregion

    #region 내부 유틸리티
    // 내부적으로 사용하는 Init 함수라서 인자로 받는 값이 없음.
    protected virtual void InitInternal()
    {
        var inputPlayer = GetInputPlayer();
        // Only controllers on this same GameObject are found, not those on children.
        _controllers = GetComponents<BaseWalkController>();
        for (int i = 0, count = _controllers.Length; i < count; i++)
        {
            _controllers[i].Init(this, _animator, inputPlayer, OnControllerAcquire);
        }
    }

    private InputPlayer GetInputPlayer()
    {
        switch (_inputPlayerName)
        {
            case InputPlayer.Name.Primary: return InputManager.I.primaryPlayer;
            case InputPlayer.Name.Secondary: return InputManager.I.secondaryPlayer;
        }

        // Any other name falls back to the primary player.
        return InputManager.I.primaryPlayer;
    }

    // 프리오리티 처리
    private bool OnControllerAcquire(BaseWalkController controller)
    {
        // Control is granted when there is no current controller, when the same controller asks
        // again, or when the current one is no longer acquired. Otherwise the priorities decide.
        // For example, if the current priority is 2, a request with priority 3 cancels the current
        // controller and takes over, while a request with priority 1 or 2 is refused.
        if (_acquiredController != null &&
            _acquiredController != controller &&
            _acquiredController.isAcquired)
        {
            // 새로들어온 controller의 프리오리티가 이전 컨트롤러보다 높으면
            if (controller.priority > _acquiredController.priority)
            {
                _acquiredController.CancelWalking();
            }
            // 이전 컨트롤러의 프리오리티가 같거나 더 높다면
            else
            {
                // When priorities are equal the existing controller keeps control.
                return false;
            }
        }

        _acquiredController = controller;
        return true;
    }
    #endregion
}
