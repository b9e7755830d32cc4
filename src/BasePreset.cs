using System;
using UnityEngine;

/// <summary>
/// Preset asset whose serialized fields are copied into runtime fields by CopySerialized, when
/// the asset loads and whenever it is edited. A copy that cannot be made yet (CopySerialized gives
/// false) leaves the preset not deserialized until AfterDeserialize is run again.
/// </summary>
public abstract class BasePreset : ScriptableObject
{
	/// <summary>
	/// Raised each time a copy succeeds.
	/// </summary>
	public event Action onDeserialized;

	private bool _isDeserialized;

	public bool isDeserialized
	{
		get { return _isDeserialized; }
	}

	protected abstract bool CopySerialized();

	protected virtual void OnEnable()
	{
		this.AfterDeserialize();
	}

	protected virtual void OnValidate()
	{
		this.AfterDeserialize();
	}

	protected void AfterDeserialize()
	{
		_isDeserialized = this.CopySerialized();

		if (_isDeserialized && null != onDeserialized)
		{
			onDeserialized();
		}
	}
}
