/*
 * Draws a strikethrough over a CrispText by placing one pooled crossing RectTransform on each
 * rendered line. Apply forces a canvas update so the text generator's layout is current. It then
 * measures each line from the left edge of its first glyph quad to the right edge of its last one,
 * converts from pixels to the text's local units and then to world space, and sizes the crossing
 * with extra width. The pool only grows, and Clear just deactivates crossings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_TaskStrikethroughText : MonoBehaviour
    {
        /// <summary>
        /// Each glyph is a quad of four vertices; vertex 0 lies on its left side and vertex 2 on
        /// its right side.
        /// </summary>
        private const int kGlyphMeshVertCount = 4;
        /// <summary>
        /// The crossing sits 0.6 of the line height below the line top. For example, topY 40 and
        /// height 20 give y = 28.
        /// </summary>
        private const float kLineHeightMultiplier = 0.6f;
        /// <summary>
        /// Extra width added to the crossing. Because the crossing is centered, it extends 4 units
        /// past each end.
        /// </summary>
        private const float kCrossingWidthOverflow = 8;

        [SerializeField]
        private RectTransform _crossingPrefab = null;
        [SerializeField]
        private Transform _crossingParent = null;

        private CrispText _text;
        private List<RectTransform> _pool;

        public void Init(CrispText text, int initialPoolSize)
        {
            _text = text;
            _pool = new List<RectTransform>(initialPoolSize);
            InstantiateCrossings(initialPoolSize);
        }

        private void InstantiateCrossings(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RectTransform crossing = Instantiate(_crossingPrefab, _crossingParent);
                _pool.Add(crossing);
            }
        }

        public void Clear()
        {
            for (int i = 0, len = _pool.Count; i < len; i++)
            {
                _pool[i].gameObject.SetActive(false);
            }
        }

        public void Apply()
        {
            Clear();
            // Without this update, the cached generator could still hold the layout of the
            // previous text.
            Canvas.ForceUpdateCanvases();
            TextGenerator gen = _text.cachedTextGenerator;

            int lines = gen.lineCount;
            IList<UILineInfo> lineInfos = gen.lines;
            IList<UIVertex> verts = gen.verts;

            // Grows the pool to cover every line; for example, 3 crossings and 5 lines adds 2
            // more.
            int diff = lines - _pool.Count;
            if (diff > 0)
            {
                InstantiateCrossings(diff);
            }

            for (int i = 0; i < lines; i++)
            {
                RectTransform crossing = _pool[i];
                UILineInfo line = lineInfos[i];
                int lastCharIdx = GetLastCharIndexInLine(i, gen);

                Strikethrough(line, lastCharIdx, verts, crossing);
            }
        }

        private static int GetLastCharIndexInLine(int lineIdx, TextGenerator textGen)
        {
            int lastCharIdx = -1;
            if (lineIdx + 1 < textGen.lineCount)
            {
                // A line ends just before the next line's first character, so any trailing space
                // counts toward its width. The last line ends at the final character.
                lastCharIdx = textGen.lines[lineIdx + 1].startCharIdx - 1;
            }
            else
            {
                lastCharIdx = textGen.characterCount - 1;
            }

            return lastCharIdx;
        }

        private void Strikethrough(UILineInfo line, int lastCharIdx, IList<UIVertex> verts, RectTransform crossing)
        {
            // For a line from character 10 to 17, v1 = 40 (left of the first quad) and v2 = 70
            // (right of the last quad).
            int v1 = line.startCharIdx * kGlyphMeshVertCount;
            int v2 = lastCharIdx * kGlyphMeshVertCount + 2;
            float v1X = verts[v1].position.x;
            float v2X = verts[v2].position.x;
            float widthInPixels = Mathf.Abs(v2X - v1X);

            var crossingPos = new Vector2();
            crossingPos.x = (v1X + v2X) * 0.5f;
            crossingPos.y = line.topY - line.height * kLineHeightMultiplier;
            // Generator positions are in pixels scaled by this factor; dividing brings them into
            // the text rect's local units. For example, 200 px at 2 pixels per unit gives width
            // 100, so the crossing is 108.
            float pixelsPerUnit = _text.pixelsPerUnitForCrispText;
            float width = widthInPixels / pixelsPerUnit;
            crossingPos = crossingPos / pixelsPerUnit;
            Vector2 worldCrossingPos = _text.rectTransform.TransformPoint(crossingPos);

            float crossingWidth = width + kCrossingWidthOverflow;
            // The prefab's height is kept; only the width changes.
            float crossingHeight = crossing.sizeDelta.y;
            crossing.sizeDelta = new Vector2(crossingWidth, crossingHeight);
            crossing.position = worldCrossingPos;
            crossing.gameObject.SetActive(true);
        }
    }
}
