/*
 * Marks a hat path as reachable or unreachable; Reachable is the default.
 */
namespace Quests.HatInternal {
    public enum HatPathType {
        Reachable,
        Unreachable
    }
}
