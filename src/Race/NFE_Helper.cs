/*
 * A nested three-step State enum: First, Second, then Finished.
 */
namespace Race {
    public static class NFE_Helper {
        public enum State {
            First, Second, Finished
        }
    }
}
