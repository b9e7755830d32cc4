/*
 * Holds shake settings for a bag UI effect as a ScriptableObject: a duration plus one linear and
 * one angular set of strength, vibrato, randomness and fade-out values. After Unity deserializes
 * the asset, the serialized fields are copied into public runtime fields, and other code reads
 * those.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/UI/BagShakePreset", fileName = "BagShakePreset")]
public class BagShakePreset : ScriptableObject, ISerializationCallbackReceiver {
	private static readonly Data DefaultLinear = new Data {
		strength = new Vector3(1f, 4f, 0f),
		vibrato = 20,
		randomness = 90f,
		fadeOut = false
	};

	private static readonly Data DefaultAngular = new Data {
		strength = new Vector3(0f, 0f, 15f),
		vibrato = 10,
		randomness = 90f,
		fadeOut = true
	};

	[SerializeField] private float _duration = 1f;
	[SerializeField] private Data _linear = DefaultLinear;
	[SerializeField] private Data _angular = DefaultAngular;
	[NonSerialized] public float duration;
	[NonSerialized] public Data linear;
	[NonSerialized] public Data angular;

	public void OnAfterDeserialize() {
		CopySerialized();
	}

	public void OnBeforeSerialize() {}

	/// <summary>
	/// Data is a struct, so each assignment copies it; changes made to the public fields at runtime
	/// never reach the serialized values and are overwritten on the next deserialization.
	/// </summary>
	private void CopySerialized() {
		duration = _duration;
		linear = _linear;
		angular = _angular;
	}

	[Serializable]
	public struct Data {
		public Vector3 strength;
		public int vibrato;
		public float randomness;
		public bool fadeOut;
	}
}
