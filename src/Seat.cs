/*
 * Ties one player's driver to a vehicle seat. Init stores the driver and connects the seat's joint
 * to the driver's rigidbody, which physically holds the driver at the seat.
 */
using System;
using UnityEngine;

[Serializable]
public class Seat
{
    [SerializeField] private PlayerName _name = default;

    [SerializeField] private Transform _placeholder = default;

    [SerializeField] private Rigidbody2D _rigidbody = default;

    [SerializeField] private Joint2D _joint = default;


    private BaseDriverController _driver;


    public PlayerName name => _name;

    public Transform placeholder => _placeholder;

    public Rigidbody2D rigidbody => _rigidbody;

    public Joint2D joint => _joint;

    public BaseDriverController driver => _driver;


    public void Init(BaseDriverController driver)
    {
        _driver = driver;
        // Throws if driver is null, because its rigidbody is read here.
        joint.connectedBody = driver.rigidBody;
    }
}
