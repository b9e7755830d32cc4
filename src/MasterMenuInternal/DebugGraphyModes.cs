/*
 * Debug display modes with explicit values: a three-mode enum and a two-mode enum, with Off as 0
 * in both.
 */
namespace MasterMenuInternal {
    public enum DebugGraphyThreeModes {
        Off  = 0,
        Text = 1,
        Full = 2
    }

    public enum DebugGraphyTwoModes {
        Off = 0,
        On  = 1
    }
}
