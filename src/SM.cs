/// <summary>
/// Short name for the save manager: SM.I is SaveManager.I.
/// </summary>
public static class SM
{
	public static SaveManager I
	{
		get { return SaveManager.I; }
	}
}
