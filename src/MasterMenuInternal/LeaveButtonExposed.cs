namespace MasterMenuInternal
{
	/// <summary>
	/// The leave button as the in-game table holds it: the table raises onLeave once the player has
	/// confirmed.
	/// </summary>
	public class LeaveButtonExposed : LeaveButton
	{
		public void RaiseOnLeave()
		{
			InvokeOnLeave();
		}
	}
}
