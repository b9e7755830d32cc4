/*
 * Pushes one shade strength into the _ShadeForce float of every listed material, in edit mode as
 * well as play mode. It does so only on frames where the serialized value has changed.
 */
using UnityEngine;

using DALRITRO.Utilities;


namespace DDB
{
//===================================================================================================================//
[ExecuteInEditMode]
public class DDB_ClashShading : MonoBehaviour
{
// constants                                                                                                        //
private static readonly int kShadeForcePropID = Shader.PropertyToID("_ShadeForce");

// inspector serialized fields                                                                                      //
[SerializeField] private Material[] _shadedMaterials = null;
[SerializeField, NormalizedRange] private float _shadeForce = 0f;

// (publi/private) fields                                                                                           //
private float _prevShadeForce = -1f;

// MonoBehaviour's                                                                                                  //
private void Update()
{
	if (_prevShadeForce != _shadeForce)
	{
		_prevShadeForce = _shadeForce;
		Apply();
	}
}

// functionality                                                                                                    //
private void Apply()
{
	for (int i = 0, count = _shadedMaterials.Length; i < count; ++i)
	{
		_shadedMaterials[i].SetFloat(kShadeForcePropID, _shadeForce);
	}
}


//===================================================================================================================//
}
}
