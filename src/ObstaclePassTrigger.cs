/*
 * Pass trigger built from separate enter and exit parts: state is true only when both part
 * colliders are enabled, setting it switches both, and Init passes the owner on to both.
 */
using UnityEngine;

public class ObstaclePassTrigger : BaseObstaclePassTrigger
{
    [SerializeField] private ObstaclePassTriggerEnter _enter;
    [SerializeField] private ObstaclePassTriggerExit _exit;
    public override bool state
    {
        get { return _enter.state && _exit.state; }
        set 
        {
            _enter.state = value;
            _exit.state = value;
        }
    }
    public override ObstaclePassTriggerEnter enter
    {
        get { return _enter; }
    }
    public override ObstaclePassTriggerExit exit
    {
        get { return _exit; }
    }
    public override void Init(BaseObstacle owner) 
    {
        base.Init(owner);
        // The parts receive _owner after base.Init has set it, so base.Init has to run first.
        _enter.Init(_owner);
        _exit.Init(_owner);
    }
}
