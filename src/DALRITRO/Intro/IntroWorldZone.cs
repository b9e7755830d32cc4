/*
 * The world input zone for the intro: on each input update, it opens the master menu without a
 * reset when the primary player's masterMenu input is set.
 */
using DALRITRO.Utilities;

namespace DALRITRO.Intro
{
    public class IntroWorldZone : InputZone
    {
        public sealed override ZoneName zoneName { get { return ZoneName.World; } }

        public override void UpdateInput()
        {
            if (UnityAutoSingleton<InputManager>.I.primaryPlayer.masterMenu)
                UnityAutoSingleton<MasterMenu>.I.Show(MasterMenuResetMode.None);
        }
    }
}
