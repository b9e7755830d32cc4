/*
 * Supplies the open state chosen in the inspector to the base behaviour, which reports it to
 * FerretBackpack's open-state callback.
 */
using UnityEngine;

namespace Race
{
    public class FerreBackpackOpenAnimatorBehaviour : FerreBackpackBaseAnimatorBehaviour<FerretBackpack.OpenState>
    {
        // Inspector

        [SerializeField]
        private FerretBackpack.OpenState _state = FerretBackpack.OpenState.Closed;

        // Properties

        protected override FerretBackpack.OpenState state => _state;
    }
}
