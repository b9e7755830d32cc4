/*
 * Describes one pattern as an asset: the constellation it belongs to and the ordered element list
 * that KCE_Pattern compares crystals against. count is that list's Count, which KCE_Pattern uses
 * as the exact sequence length a match needs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Challenges/KCE/KCE_PatternPreset")]
public class KCE_PatternPreset : ScriptableObject
{
    [Serializable]
    public class PatternElementList : CustomPropertyList<KCE_Pattern.Elements>
    { }

    [SerializeField]
    private KCE_Constellations.Constellation _constellation;
    [SerializeField]
    private PatternElementList _elements;

    public IList<KCE_Pattern.Elements> elements
    { get { return _elements; } }

    public int count
    { get { return _elements.Count; } }

    public KCE_Constellations.Constellation constellation
    { get { return _constellation; } }
}
