using System;
using UnityEngine;

/// <summary>
/// Shared dune colours: the dark and light side gradients and the tints mixed into them. Dunes
/// listen to onChange to recolour when the asset is edited.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Environment/SandDunesColorData")]
public class SandDunesColorData : ScriptableObject
{
	public Gradient dark = new Gradient();
	public Color darkTint = Color.white;

	public Gradient light = new Gradient();
	public Color lightTint = Color.white;

	public event Action onChange;

	private void OnValidate()
	{
		onChange?.Invoke();
	}
}
