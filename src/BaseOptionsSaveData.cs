/*
 * Gives JSON save records a version stamp. Deserialize overwrites this object from the JSON. An
 * older file version rebuilds the previous format as T and hands it to Update, and a newer one
 * returns false.
 */
using UnityEngine;

[System.Serializable]
public abstract class BaseOptionsSaveData
{
	[System.Serializable]
	protected struct Meta
	{
		public int version;
	}

	[SerializeField]
	protected Meta _meta;

	public abstract bool Deserialize(string json);
}

[System.Serializable]
public abstract class OptionsSaveData<T> : BaseOptionsSaveData
	where T : BaseOptionsSaveData, new()
{
	protected abstract int version { get; }

	protected abstract void Update(T prevVersion);

	public override bool Deserialize(string json)
	{
		JsonUtility.FromJsonOverwrite(json, this);

		// _meta.version is read from the file. For example, file 0 against version 1 takes the
		// upgrade path, while file 2 against 1 returns false after the fields were already
		// overwritten.
		if (_meta.version < version)
		{
			var prevVersion = new T();
			prevVersion.Deserialize(json);
			Update(prevVersion);
		}
		else if (_meta.version > version)
		{
			return false;
		}

		return true;
	}
}
