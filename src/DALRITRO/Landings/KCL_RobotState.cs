/*
 * Six robot states, with Idle as the default 0 and Wait last at 5.
 */
namespace DALRITRO.Landings
{
    public enum KCL_RobotState
    {
        Idle,
        Broom,
        Charge,
        Random,
        Last,
        Wait,
    }
}
