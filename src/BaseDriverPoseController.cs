/*
 * Base for pose controllers that work through animator state behaviours. Init runs only once; it
 * caches the driver's animator and wires up the behaviours. Each later OnEnable wires them again,
 * and the flag stops OnEnable from doing this before an animator has been cached.
 */
using UnityEngine;

public abstract class BaseDriverPoseController : MonoBehaviour
{
    // cache

    protected Animator _animator;

    // states

    private bool _isInited;

    // properties

    public abstract bool isSnowfaceAllowed { get; }

    // monos

    protected virtual void OnEnable()
    {
        if (_isInited)
            InitStateBehaviours();
    }

    // methods

    public void Init(BaseDriverController driver)
    {
        if (_isInited)
            return;

        _isInited = true;

        _animator = driver.animator;

        InitStateBehaviours();
    }

    public abstract void ReceiveSnowface();
    public abstract void CancelPose(bool isFast = false);

    // privates

    protected abstract void InitStateBehaviours();
}
