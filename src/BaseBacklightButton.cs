/// <summary>
/// Presses the button when it is active and use is set, returning true to mark the input consumed.
/// </summary>
public abstract class BaseBacklightButton :
    BaseBacklight
{
    public abstract void Press();

    public override bool UpdateInput(InputPlayer inputPlayer)
    {
        if (isActive && inputPlayer.use)
        {
            Press();
            return true;
        }
        return false;
    }
}
