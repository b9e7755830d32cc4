/*
 * Read-only asset pairing an art name and state with the Art prefab to spawn. Values are set in
 * the Unity inspector and exposed only through getters.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "ScriptableObjects/Items/Art/ArtItemPreset")]
public class ArtItemPreset : ScriptableObject
{
    [SerializeField]
    private ArtName _artName;

    [SerializeField]
    private ArtState _state;

    [SerializeField]
    private Art _prefab;

    public ArtName artName
    {
        get
        {
            return _artName;
        }
    }

    public ArtState state
    {
        get
        {
            return _state;
        }
    }

    public Art prefab
    {
        get
        {
            return _prefab;
        }
    }
}
