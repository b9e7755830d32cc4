/// <summary>
/// Shared states of the bear boss: its behaviour state, its machine's speed mode, the points it
/// drives to relative to the vehicle and the dipper positions.
/// </summary>
public static class GFB_BearBossHelper
{
    public enum State
    {
        Passive,
        Active,
        Approaching,
        AwaitingAttack,
        AwaitingTouchdown,
        Retreating,
        Retreated
    }

    public enum Mode
    {
        None,
        Normal,
        Fast
    }

    public enum Point
    {
        None,
        Close,
        Distant,
        Offscreen
    }

    public enum Dipper
    {
        Up,
        Middle,
        Down
    }
}
