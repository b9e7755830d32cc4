/*
 * Holds a melody as comma-separated text and parses it into an integer array each time the asset
 * is enabled.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Challenges/GFE/GFE_MelodyObject")]
public class GFRE_MelodyObject : ScriptableObject
{
    public string melody;
    [HideInInspector]
    public int[] intMelody;

    private void OnEnable()
    {
        Populate();
    }

    private void Populate()
    {
        if (null != melody)
        {
            // Each piece is trimmed and then converted, so "1, 0,2" becomes {1, 0, 2}.
            intMelody = melody.Split(',').Select(n => System.Convert.ToInt32(n.Trim())).ToArray();
        }
    }
}
