/*
 * Abstract pass trigger that stores its owning obstacle in Init; subclasses supply the on/off
 * state and their enter and exit parts, and forward events to _owner.
 */
using UnityEngine;
public abstract class BaseObstaclePassTrigger : MonoBehaviour
{
    protected BaseObstacle _owner;
    public abstract bool state { get; set; }
    public abstract ObstaclePassTriggerEnter enter { get; }
    public abstract ObstaclePassTriggerExit exit { get; }
    public virtual void Init(BaseObstacle owner)
    {
        _owner = owner;
    }
}
