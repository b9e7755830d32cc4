/*
 * A fence stake that reacts only to its first trigger hit. With the preset's throw chance, it
 * flies off, takes its attached lath with it and may play a hit sound. OnPop re-arms the trigger
 * component and the hit flag, and OnPush forgets the lath. Restore also returns the trigger child
 * to its default local pose.
 */
using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public class FenceStake : FencePart<FenceStake>
{
    #region Body
    #region Fields
    [SerializeField] 
    private FenceStakeVehicleTrigger _trigger = null;
    [SerializeField]
    private BaseAudioClipPlayer _hitAudioPlayer = null;

    protected Transform _triggerTransform = null;

    private FenceLath _lath = null;
    private Vector2 _point = Vector2.zero;
    private bool _wasHit = false;

    private static readonly Vector3 kDefaultTriggerPosition = Vector3.zero;
    private static readonly Quaternion kDefaultTriggerRotation = Quaternion.identity;
    #endregion


    #region Properties
    public Vector2 point
    {
        get { return _point; }
    }
    #endregion

    #endregion


    #region Methods    
    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _trigger.Init(OnHit);
        _triggerTransform = _trigger.transform;
    }


    public override void OnPop() 
    {
        base.OnPop();
        _trigger.enabled = true;
        _wasHit = false;
        _gameObject.SetActive(true);
    }

    public override void OnPush() 
    {
        base.OnPush();
        _lath = null;
    }

    public void OnSpawn(Vector2 point, float angle)
    {
        _point = point;
        _transform.position = point;
        _transform.eulerAngles = new Vector3(0, 0, angle);
    }

    public void AttachLath(FenceLath lath)
    {
        _lath = lath;
    }

    protected override void Restore()
    {
        base.Restore();
        _triggerTransform.localPosition = kDefaultTriggerPosition;
        _triggerTransform.localRotation = kDefaultTriggerRotation;
    }

	private void OnHit()
	{
        // The _wasHit flag makes any further contact do nothing until the next OnPop resets it.
        if (_wasHit)
            return;
        _wasHit = true;
        _trigger.enabled = false;

        // A missed roll still marks the stake as hit, so that spawn gets no second chance to throw
        // it.
        if (RandomUtility.GetLucky(_preset.partThrowProbability))
            Throw();
	}

    private void Throw()
    {
        Crash();

        // Stakes that start no lath hold none, so their throw moves only the stake itself.
        if (_lath)
        {
            _lath.Crash();
            _lath = null;
        }

        if (RandomUtility.GetLucky(_preset.stakeHitAudioProbability))
            _hitAudioPlayer.Play();
	}
    #endregion
}

}
