/*
 * Sprite pools the tile helpers draw from, including wall shadows indexed by mask.
 */
using UnityEngine;

public class STRE_TileCollection : MonoBehaviour
{
    public RawSpriteContainer ceils;
    public RawSpriteContainer fullCeils;
    public RawSpriteContainer walls;
    public RawSpriteContainer floors;
    public RawSpriteContainer wallShadows;
}
