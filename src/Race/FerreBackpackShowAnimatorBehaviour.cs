/*
 * Supplies the show state chosen in the inspector to the base behaviour, which reports it to
 * FerretBackpack's show-state callback.
 */
using UnityEngine;

namespace Race
{
    public class FerreBackpackShowAnimatorBehaviour : FerreBackpackBaseAnimatorBehaviour<FerretBackpack.ShowState>
    {
        // Inspector

        [SerializeField]
        private FerretBackpack.ShowState _state = FerretBackpack.ShowState.Hidden;

        // Properties

        protected override FerretBackpack.ShowState state => _state;
    }
}
