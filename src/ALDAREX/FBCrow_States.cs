/*
 * Two enums: crow attack modes and five attack types named by color.
 */
namespace ALDAREX {
    public enum CrowAttackMode {
        Final,
        Normal,
        Banned,
    }

    public enum CrowAttackType {
        Blue,
        Green,
        Pink,
        Red,
        Yellow,
    }
}
