/*
 * Base for outro stages: Run flags the stage running, passes the optional camera's slave to the
 * switcher given in Init, and shows the object; Finish clears the flag, releasing coroutines that
 * yield wait.
 */
using UnityEngine;

public abstract class OutroBaseStage : MonoBehaviour
{
    [SerializeField]
    [Optional]
    protected WunderCamera _camera;

    private OutroCameraSwitcher _cameraSwitcher;
    private bool                _isRunning;

    
    public Wait wait => _wait;

    private Wait _wait;

    protected OutroBaseStage()
    {
        _wait = new Wait(this);
    }

    public virtual void Init(OutroCameraSwitcher cameraSwitcher)
    {
        _cameraSwitcher = cameraSwitcher;
    }

    public virtual void Run()
    {
        _isRunning = true;
        
        if (_camera != null)
        {
            // Init must come first, or _cameraSwitcher is null here.
            _cameraSwitcher.slave = _camera.slave;
        }
        
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    protected virtual void Finish()
    {
        _isRunning = false;
    }

    public class Wait : CustomYieldInstruction
    {
        private OutroBaseStage _owner;

        public Wait(OutroBaseStage owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Unity polls this each frame; it stays true until Finish runs.
        /// </summary>
        public override bool keepWaiting => _owner._isRunning;
    }
}
