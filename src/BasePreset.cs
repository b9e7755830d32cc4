using UnityEngine;

/// <summary>
/// Preset asset whose serialized fields are copied into runtime fields by CopySerialized, when
/// the asset loads and whenever it is edited.
/// </summary>
public abstract class BasePreset : ScriptableObject
{
	protected abstract bool CopySerialized();

	protected virtual void OnEnable()
	{
		this.CopySerialized();
	}

	protected virtual void OnValidate()
	{
		this.CopySerialized();
	}
}
