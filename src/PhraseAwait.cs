/*
 * Readiness gate for dialogue phrases; subclasses return to their defaults each time the asset is
 * deserialized.
 */
using UnityEngine;

public abstract class PhraseAwait : ScriptableObject, ISerializationCallbackReceiver
{
	public abstract bool IsReady();

	public abstract void MarkAsReady();

	public abstract void SetDefaults();

	public void OnAfterDeserialize()
	{
		this.SetDefaults();
	}

	public void OnBeforeSerialize()
	{
	}
}
