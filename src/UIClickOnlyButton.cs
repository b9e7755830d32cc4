/// <summary>
/// Consumes no input in UpdateInput, leaving the button to pointer clicks alone.
/// </summary>
public class UIClickOnlyButton : UIBacklightButton
{
    public override bool UpdateInput(InputPlayer inputPlayer)
    {
        return false;
    }
}
