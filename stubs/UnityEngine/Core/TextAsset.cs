// Stand-in for the engine's TextAsset: text content registered by the host (see Resources.Register).
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string content;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			this.content = text ?? string.Empty;
		}

		public string text
		{
			get { return this.content; }
		}

		public byte[] bytes
		{
			get { return Encoding.UTF8.GetBytes(this.content); }
		}

		public override string ToString()
		{
			return this.content;
		}
	}
}
