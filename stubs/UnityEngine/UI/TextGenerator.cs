// Stand-in for the engine's TextGenerator: lays text out for real, wrapping words at the rect width, with fixed glyph metrics (advance half the font size, line height the font size).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Lacks Unity's leading field.
	/// </summary>
	public struct UILineInfo
	{
		public int startCharIdx;
		public int height;
		public float topY;
	}

	public sealed class TextGenerator
	{
		private readonly List<UILineInfo> lineList = new List<UILineInfo>();
		private readonly List<UIVertex> vertList = new List<UIVertex>();

		public IList<UILineInfo> lines
		{
			get { return this.lineList; }
		}

		public IList<UIVertex> verts
		{
			get { return this.vertList; }
		}

		public int lineCount
		{
			get { return this.lineList.Count; }
		}

		// One character per glyph quad (four vertices each).
		public int characterCount
		{
			get { return this.vertList.Count / 4; }
		}

		/// <summary>
		/// Unity's Populate takes a string and a TextGenerationSettings and returns a bool. This
		/// one takes the size, anchor and rect directly and returns nothing.
		/// </summary>
		internal void Populate(string text, int fontSize, TextAnchor anchor, Rect rect)
		{
			this.lineList.Clear();
			this.vertList.Clear();
			text = text ?? string.Empty;
			float advance = fontSize * 0.5f;
			float lineHeight = fontSize;

			// Break into lines: at newlines, and before a word that would pass the rect's width.
			List<int> starts = new List<int> { 0 };
			float x = 0f;
			int wordStart = 0;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\n')
				{
					starts.Add(i + 1);
					x = 0f;
					wordStart = i + 1;
					continue;
				}
				if (c == ' ')
				{
					wordStart = i + 1;
				}
				x += advance;
				if (x > rect.width && rect.width > 0f && c != ' ')
				{
					int lineStart = starts[starts.Count - 1];
					int breakAt = wordStart > lineStart ? wordStart : i;
					if (breakAt > lineStart)
					{
						starts.Add(breakAt);
						x = (i - breakAt + 1) * advance;
					}
				}
			}

			int column = (int)anchor % 3;
			int row = (int)anchor / 3;
			float blockHeight = starts.Count * lineHeight;
			float top = row == 0 ? rect.yMax : row == 1 ? rect.center.y + blockHeight * 0.5f : rect.yMin + blockHeight;

			for (int line = 0; line < starts.Count; line++)
			{
				int start = starts[line];
				int end = line + 1 < starts.Count ? starts[line + 1] : text.Length;
				float lineTop = top - line * lineHeight;
				UILineInfo info = new UILineInfo();
				info.startCharIdx = start;
				info.height = (int)lineHeight;
				info.topY = lineTop;
				this.lineList.Add(info);

				int visible = end - start;
				if (visible > 0 && line + 1 < starts.Count && text[end - 1] == '\n')
				{
					visible--;
				}
				float width = visible * advance;
				float left = column == 0 ? rect.xMin : column == 1 ? rect.center.x - width * 0.5f : rect.xMax - width;
				for (int i = start; i < end; i++)
				{
					float gx = left + (i - start) * advance;
					this.AddQuad(gx, lineTop, gx + advance, lineTop - fontSize);
				}
			}
		}

		// Top-left, top-right, bottom-right, bottom-left.
		private void AddQuad(float left, float top, float right, float bottom)
		{
			UIVertex v = UIVertex.simpleVert;
			v.position = new Vector3(left, top, 0f);
			this.vertList.Add(v);
			v.position = new Vector3(right, top, 0f);
			this.vertList.Add(v);
			v.position = new Vector3(right, bottom, 0f);
			this.vertList.Add(v);
			v.position = new Vector3(left, bottom, 0f);
			this.vertList.Add(v);
		}
	}
}
