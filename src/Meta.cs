using System;

/// <summary>
/// Version stamp written with the save file.
/// </summary>
[Serializable]
public struct Meta
{
	public int version;
}
