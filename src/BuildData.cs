/*
 * Survives scene loads and gives the build's date strings, read once at init from a JSON text
 * asset named BuildData in Resources. When the asset is absent, both strings are "unknown". now
 * gives the current local time as ten digits: two each for year, month, day, hour (24-hour) and
 * minute.
 */
using System;
using System.Globalization;
using DALRITRO.Utilities;
using UnityEngine;

public class BuildData : UnityAutoSingleton<BuildData, UnityAutoSingleton.ImmortalAspect>
{
	public BuildData.Data data
	{
		get
		{
			return this._data;
		}
	}

	public static string now
	{
		get
		{
			return DateTime.Now.ToString("yyMMddHHmm", CultureInfo.InvariantCulture);
		}
	}

	protected override void InitInternal()
	{
		base.InitInternal();
		TextAsset textAsset = Resources.Load<TextAsset>("BuildData");
		if (textAsset)
		{
			// Fields absent from the JSON stay null rather than taking the Default values.
			this._data = BuildData.Data.Deserialize(textAsset.text);
		}
		else
		{
			this._data = BuildData.Data.Default;
		}
	}

	private BuildData.Data _data;

	[Serializable]
	public struct Data
	{
		public string Serialize()
		{
			// Pretty-printed JSON, the form Deserialize reads back.
			return JsonUtility.ToJson(this, true);
		}

		public static BuildData.Data Deserialize(string json)
		{
			return JsonUtility.FromJson<BuildData.Data>(json);
		}

		public string shortDateTime;

		public string fullDateTime;

		public static readonly BuildData.Data Default = new BuildData.Data
		{
			shortDateTime = "unknown",
			fullDateTime = "unknown"
		};
	}
}
