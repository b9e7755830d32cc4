/// <summary>
/// Maps tip players to input players and decides whether a tip shows in a given co-op state.
/// </summary>
public static class TipHelper {

    public static InputPlayer.Name? Convert(TipPlayerName name)
    {
        switch (name) {
            case TipPlayerName.Primary:
                return InputPlayer.Name.Primary;

            case TipPlayerName.Secondary:
                return InputPlayer.Name.Secondary;

            case TipPlayerName.Neutral:
            default:
                return null;
        }
    }

    public static bool Compare(TipPlayerName name, CoopState state)
    {
        // Primary tips show in the Primary or None state, and Secondary tips only in Secondary. A
        // Neutral tip always gets false.
        return
            name == TipPlayerName.Primary && (state == CoopState.Primary || state == CoopState.None) ||
            name == TipPlayerName.Secondary && state == CoopState.Secondary;
    }

} // TipHelper
