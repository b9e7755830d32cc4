/*
 * Lets a save container rebuild itself from JSON and report whether it accepted the data.
 */
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BaseSaveStorageContainer
{
	public abstract bool Deserialize(string json);
}
