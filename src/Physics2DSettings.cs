using UnityEngine;

/// <summary>
/// A scene's own 2D physics values: Capture keeps the values in force, Apply sets this asset's,
/// Restore brings back the captured ones.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Physics2DSettings")]
public class Physics2DSettings : ScriptableObject
{
	[SerializeField]
	private Vector2 _gravity = new Vector2(0f, -9.81f);

	private Vector2 _capturedGravity;

	public void Capture()
	{
		_capturedGravity = Physics2D.gravity;
	}

	public void Apply()
	{
		Physics2D.gravity = _gravity;
	}

	public void Restore()
	{
		Physics2D.gravity = _capturedGravity;
	}
}
