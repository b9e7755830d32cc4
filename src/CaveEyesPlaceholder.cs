/*
 * At Awake, creates the CaveEyes prefab as a child of this object and scales its particles by
 * _size.
 */
using DALRITRO.Utilities.Attributes;
using UnityEngine;

#pragma warning disable 649

public class CaveEyesPlaceholder : MonoBehaviour
{
    [SerializeField] private CaveEyes _prefab;

    [SerializeField] private float _size = 1.0f;

    private void Awake()
    {
        Instantiate(_prefab, transform).Init(_size);
    }
}
