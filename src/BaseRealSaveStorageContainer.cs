/*
 * Saves progress as JSON in Progress.json. Load overwrites this object's serialized fields from
 * the stored text and then passes the same text to the subclass's Deserialize. ReadDisk returns
 * the raw file bytes, and ReadMemory returns the UTF-8 bytes of the current state. Read errors are
 * swallowed and surface as null.
 */
using System;
using System.Text;
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BaseRealSaveStorageContainer : BaseSaveStorageContainer
{
	[SerializeField]
	protected Meta		_meta;

	public abstract void Save();
	
	public bool Load()
	{
		string json = null;
		try
		{
			json = SaveHelper.Load("Progress.json");
			JsonUtility.FromJsonOverwrite(json, this);
		}
		catch
		{
			// ignore
		}
		
		// Runs even when loading threw, in which case json is null.
		return Deserialize(json);
	}

	public byte[] ReadDisk()
	{
		byte[] result = null;
		
		try
		{
			var path	= SaveHelper.GetSaveFilePath("Progress.json", SaveHelper.Type.Auto);
			result		= System.IO.File.ReadAllBytes(path);
		}
		catch
		{
			// ignore
		}

		return result;
	}

	public byte[] ReadMemory()
	{
		byte[] result	= null;
		try
		{
			var json	= Serialize();
			result		= Encoding.UTF8.GetBytes(json);
		}
		catch
		{
			// ignore
		}

		return result;
	}

	protected string Serialize(bool prettify = true)
	{
		return JsonUtility.ToJson(this, prettify);
	}

	/// <summary>
	/// Builds a fixed 32-character key from the seed characters at positions 7, 14, 21 and onward,
	/// wrapped by the seed length.
	/// </summary>
	protected static string key
	{
		get
		{
			const int blocks	= 32;
			const int delta		= 7;
			const string kId	= "SAVE_KEY_SEED_PLACEHOLDER";
			int mod				= kId.Length;

			StringBuilder id = new StringBuilder(blocks);

			for(int i = 0, j = delta; i < blocks; ++i, j += delta)
			{
				id.Append(kId[j % mod]);
			}

			return id.ToString();
		}
	}
}
