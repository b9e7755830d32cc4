/*
 * On the first trigger contact with an unreached checkpoint, marks it reached and raises
 * onCheckPointReached, so each checkpoint is reported once while its flag stays set.
 * DisableAllCheckPoints ends all reports from this hunter, and nothing here turns them back on.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(BoxCollider2D))]
public class REV_ChuChekPointHunter : MonoBehaviour {

    public static event Action<REV_ChuCheckPoint> onCheckPointReached;

    bool _isDisabled = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (_isDisabled) return;

        REV_ChuCheckPoint cp = collision.GetComponent<REV_ChuCheckPoint>();

        if (cp && !cp.isReached)
        {
            cp.isReached = true;
            onCheckPointReached.InvokeSafe(cp);
        }
    }

    public void DisableAllCheckPoints()
    {
        _isDisabled = true;
    }
}
