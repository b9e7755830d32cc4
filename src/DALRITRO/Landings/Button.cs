namespace DALRITRO.Landings
{
	/// <summary>
	/// Input action ids of the gamepad's Select and Start buttons, read by id (cast to int); the
	/// ids sit apart from every other action id.
	/// </summary>
	public enum Button
	{
		Select = 40,
		Start = 41,
	}
}
