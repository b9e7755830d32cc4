using System;
using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// T is the previous save version's container, used for migration. S is the storage that is
/// encrypted into the payload.
/// </summary>
[Serializable]
public abstract class SaveStorageContainer<T, S> : BaseRealSaveStorageContainer where T : BaseSaveStorageContainer, new() where S : BaseSaveStorage, new()
{
	[Serializable]
	protected abstract class BasePayload
	{
		public string safeStorage;	// Encrypted json representation of Storage
	}

	[NonSerialized]
	protected S					_storage;

	public S storage
	{
		get {return _storage;}
	}

	protected abstract BasePayload	payload { get; }
	protected abstract int			version { get; }

	protected SaveStorageContainer()
	{
		_storage = new S();
	}

	protected abstract void Update(T prevVersion);

	/// <summary>
	/// The version is stamped before serializing, so a later load can tell which migration path
	/// applies.
	/// </summary>
	public override void Save()
	{
		_meta.version			= version;

		var pyld				= payload;
		// Encrypted storage lives in the payload only long enough to be written into the json.
		pyld.safeStorage		= SerializeStorageEncrypted();

		var json				= Serialize(true);

		SaveHelper.Save("Progress.json", json);

		// Secure transient data, rebuild on deserialization instead of json file
		pyld.safeStorage		= null;
	}

	public override bool Deserialize(string json)
	{
		DeserializePayload(json);

		// An older file is read again as the previous version's type and migrated. A newer file is
		// rejected.
		if(_meta.version < version)
		{
			var prevVersion		= new T();
			prevVersion.Deserialize(json);
			Update(prevVersion);
		}
		else if(_meta.version > version)
		{
			// Force sets all data to null, clean slate
			return false;
		}
		
		return true;
	}

	private void DeserializePayload(string json)
	{
		JsonUtility.FromJsonOverwrite(json, this);
		
		// Rebuild transient data saved previously
		DeserializeStorage();
	}

	private void DeserializeStorage()
	{
		var pyld						= payload;
		_storage 						= DeserializeEncryptedStorage(pyld);
		// Discard from memory after deserializing
		pyld.safeStorage				= null;

		// A missing or undecryptable payload falls back to empty storage, so storage is never null
		// after a load.
		if(_storage == null)
		{
			_storage 						= new S();
		}

		_storage.Init();
	}

	// Step one, decrypt string and place into stub storage
	private static S DeserializeEncryptedStorage(BasePayload payload)
	{
		S      result   = default;

		var    pass     = string.Empty;
		var    store    = payload.safeStorage;

		// Returns the default for S when the payload is blank or decrypts to nothing. Parse errors
		// leave a partly filled instance.
		bool   success  = false == StringUtility.IsNullOrWhiteSpace(store);
		if(success)
		{
			pass      = Encryption.SimpleDecryptWithPassword(store, key, 0);
			success  &= false == string.IsNullOrEmpty(pass);
			if(success)
			{
				result = new S();

				try
				{
					JsonUtility.FromJsonOverwrite(pass, result);
				}
				catch
				{
					// Preemptive catch while decryption tools are improved
				}
			}
		}

		return result;
	}

	// Step one, centralize encrypted serialization
	private string SerializeStorageEncrypted()
	{
		return Encryption.SimpleEncryptWithPassword(JsonUtility.ToJson(_storage, false), key);
	}
}
