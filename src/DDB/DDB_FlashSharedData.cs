/*
 * A shared asset that relays flash hits: each call to Hit notifies every component subscribed to
 * onHit through it.
 */
namespace DDB {
    using System;
    using DALRITRO.Utilities;
    using UnityEngine;

    [CreateAssetMenu( menuName = "ScriptableObjects/Race/Special/DDB_FlashSharedData", fileName = "DDB_FlashSharedData" )]
    public class DDB_FlashSharedData : ScriptableObject {

        public event Action onHit;

        public void Hit() {
            DelegateUtility.InvokeSafe( onHit );
        }
    }

}
