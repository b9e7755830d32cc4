/// <summary>
/// Base for dialogue events whose id is always 0.
/// </summary>
public abstract class UnnamedDialogueEvent : BaseDialogueEvent
{
	public override int id
	{
		get
		{
			return 0;
		}
	}
}
