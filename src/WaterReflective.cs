/*
 * Every frame, in the editor too, writes the world-space top of the renderer's bounds into
 * _ReflectionEdge on the shared material, so every renderer using that material sees the value.
 */
using DALRITRO;
using UnityEngine;

/// <inheritdoc cref="MeshRendererExposer"/>
[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class WaterReflective : MeshRendererExposer {
	private const string reflectionEdgeProp = "_ReflectionEdge";

	private Material material;
    
	// Ids
	private int reflectionEdgePropID = -1;

	private void Awake() {
		reflectionEdgePropID = Shader.PropertyToID(reflectionEdgeProp);
        
		_renderer = GetComponent<MeshRenderer>();
		material = _renderer.sharedMaterial;
	}

	private void Update() {
		PassReflectionEdgeProp();
	}

	private void PassReflectionEdgeProp() {
		var edge = _renderer.bounds.max.y;
		material.SetFloat(reflectionEdgePropID, edge);
	}
}
