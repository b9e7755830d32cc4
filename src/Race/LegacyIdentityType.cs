/*
 * Tags an identity as a bridge start or a bridge end; BridgeStart is the default.
 */
namespace Race {
    public enum LegacyIdentityType {
        BridgeStart,
        BridgeEnd
    }
}
