/*
 * Marks a UI point with an ArtName, which presentation controllers match to find their stop point.
 */
using UnityEngine;

public class ArtifactPresentationPosition : MonoBehaviour
{
    [SerializeField]
    private ArtNameStableEnum _name = default;

    public ArtName name => _name.value;
}
