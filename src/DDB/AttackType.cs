/*
 * Two attack kinds, Spikes and Flash; Spikes is the zero default.
 */
namespace DDB {
    public enum AttackType {
        Spikes,
        Flash,
    }
}
