/// <summary>
/// Input action ids of the landing scenes, passed as they are to InputPlayer's button reads.
/// </summary>
public static class ActionNameStableEnum
{
	public const int Bro_Kick = 40;
}
