/*
 * Gives a UI graphic its own copy of its material. Every frame, after updates have moved the
 * object, it writes the object's world position into that copy's _Offset.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class SkullOffsetHelper : MonoBehaviour {
	private static readonly int kOffsetPropID = Shader.PropertyToID("_Offset");

	private Material _material;
	private Transform _transform;

	private void Awake() {
		var graphic = GetComponent<Graphic>();

		var material = graphic.material;
		_material = new Material(material);
		graphic.material = _material;

		_transform = transform;
	}

	private void LateUpdate() {
		_material.SetVector(kOffsetPropID, _transform.position);
	}
}
