/// <summary>
/// Race dialogue player whose insufficient-state logging only forwards to the base.
/// </summary>
public class RaceDialoguePlayer : BaseDialoguePlayer
{
  protected override void LogInsufficientState(BaseDialogue dialogue)
  {
    base.LogInsufficientState(dialogue);
  }
}
