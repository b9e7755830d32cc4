/*
 * Serializable holder of a glow color and a pixel color, set in the inspector and exposed through
 * read-only properties.
 */
using System;
using UnityEngine;

namespace Challenges.KCE
{
    // Класс для хранения цветовых параметров
    [Serializable]
    public class ColorValues
    {
        [SerializeField] private Color _glowColor;
        [SerializeField] private Color _pixelColor;

        public Color glowColor { get { return _glowColor; } }
        public Color pixelColor { get { return _pixelColor; } }
    }
}
