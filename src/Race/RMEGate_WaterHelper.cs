/*
 * A nested Type enum with two members, Chu and Spoloh.
 */
namespace Race {
    public static class RMEGate_WaterHelper {
        public enum Type {
            Chu, Spoloh
        }
    }
}
