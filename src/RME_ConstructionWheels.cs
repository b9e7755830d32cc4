/*
 * Spins three wheel transforms about their z axis while the yoke moves. The two lower wheels turn
 * opposite to the upper one, and every direction is swapped between Left and Right.
 */
using UnityEngine;

public class RME_ConstructionWheels : MonoBehaviour
{
    private const float kSpeed = 50f;

    [SerializeField] private Transform _leftWheel;
    [SerializeField] private Transform _rightWheel;
    [SerializeField] private Transform _upperWheel;

    private readonly Vector3 kForward = Vector3.forward * kSpeed;
    private readonly Vector3 kBack = Vector3.back * kSpeed;

    public void Left()
    {
        // Scaling by deltaTime makes kSpeed 50 degrees per second; at 60 frames per second each
        // call turns a wheel about 0.83 degrees.
        var deltaTime = Time.deltaTime;
        var forwardPoint = deltaTime * kForward;
        var backPoint = deltaTime * kBack;

        _leftWheel.Rotate(forwardPoint);
        _rightWheel.Rotate(forwardPoint);
        _upperWheel.Rotate(backPoint);
    }

    public void Right()
    {
        var deltaTime = Time.deltaTime;
        var forwardPoint = deltaTime * kForward;
        var backPoint = deltaTime * kBack;

        _leftWheel.Rotate(backPoint);
        _rightWheel.Rotate(backPoint);
        _upperWheel.Rotate(forwardPoint);
    }
}
