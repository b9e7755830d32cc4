/*
 * Blinks a character at random. Update adds frame time, and when the total exceeds a wait drawn
 * from _range, the timer resets, a new wait is drawn and the blink trigger fires with probability
 * _blinkProbability.
 */
using UnityEngine;
using DALRITRO.Utilities;

[RequireComponent(typeof(Animator))]
public class REV_Blinker : MonoBehaviour {

     [SerializeField] Animator _animator;
     [SerializeField] FloatRange _range = new FloatRange(10f, 20f);
     [SerializeField] float _blinkProbability = 0.3f;

     float _timer;
     float _blinkTime;

    protected static readonly int kBlinkTriggerHash = Animator.StringToHash("IsBlinking");

    void Awake()
    {
        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
        UpdateBlinkTime();
    }

    void Update()
    {
        // Time.deltaTime follows the time scale, so blinking stops while time is scaled to zero.
        _timer += Time.deltaTime;
        if (_timer > _blinkTime) 
        {
            Blink();
        }
    }

    void Blink()
    {
        _timer = 0;
        UpdateBlinkTime();
        if (RandomUtility.GetLucky(_blinkProbability))
        {
            _animator.SetTrigger(kBlinkTriggerHash);
        }
    }

    void UpdateBlinkTime()
    {
        _blinkTime = _range.Random();
    }


}
