/*
 * Holds the sprite choices for surface planks; each read of sprite picks one at random, or returns
 * null when the array is empty.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Ground/" + nameof(SWR_SurfacePlankPreset), fileName = nameof(SWR_SurfacePlankPreset))]
public class SWR_SurfacePlankPreset : ScriptableObject
{
    [SerializeField]
    private Sprite[] _sprites = new Sprite[] {};

    public Sprite sprite
    {
        get
        {
            return _sprites.Length > 0 ? _sprites.Random() : null;
        }
    }
}
