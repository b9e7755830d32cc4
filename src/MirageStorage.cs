using System;

/// <summary>
/// Save data of the mirages, stored in each save slot: one flag per mirage, set once it has been
/// seen.
/// </summary>
[Serializable]
public class MirageStorage
{
	public bool giant;
	public bool mountain;
	public bool deer;
	public bool whale;
	public bool giantEyes;
	public bool heart;
	public bool puya;
	public bool crow;
}
