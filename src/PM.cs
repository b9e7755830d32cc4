/// <summary>
/// Short name for the pet manager: PM.I is PetManager.I.
/// </summary>
public static class PM
{
	public static PetManager I
	{
		get { return PetManager.I; }
	}
}
