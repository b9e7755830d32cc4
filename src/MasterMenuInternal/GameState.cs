/*
 * Two-value game state; In is zero and is therefore the default.
 */
namespace MasterMenuInternal {
    public enum GameState {
        In,
        Out
    }
}
