/*
 * Builds a lookup from laser color to its color values out of a list edited in the inspector.
 * Populate copies each serialized pair into the base container's _container dictionary.
 */
using System;
using Challenges.KCE;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Challenges/KCE/KCE_LaserColorsPreset")]
public class KCE_LaserColorsPreset : BaseKeyValueContainer<KCE_Color, ColorValues>
{
    [Serializable]
    public class LaserColorList : CustomPropertyArray<LaserColor>
    { }

    [Serializable]
    public class LaserColor
    {
        public KCE_Color color;
        public ColorValues values;
    }

    [SerializeField]
    private LaserColorList _laserColors = new LaserColorList();

    protected override void Populate()
    {
        int count = _laserColors.list.Length;
        // The dictionary's capacity is set to the list length, so a full list fills it without
        // regrowing.
        _container = new System.Collections.Generic.Dictionary<KCE_Color, ColorValues>(count);

        for (int i = 0; i < count; i++)
        {
            var keyValue = _laserColors.list[i];

            KCE_Color key = keyValue.color;
            ColorValues value = keyValue.values;

            // Indexer assignment is used instead of Add, so if two entries share a color the later
            // one in the list silently replaces the earlier one instead of throwing.
            _container[key] = value;
        }
    }
}
