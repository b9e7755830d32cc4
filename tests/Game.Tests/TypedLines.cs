using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace Game.Tests
{
	/// <summary>Standard input as a test types it: ReadLine waits for the next typed line. Type returns once the start's
	/// reader has queued the line (it asks for the next one), so the line is pressed in the next frame however late the
	/// reader thread runs.</summary>
	internal sealed class TypedLines : TextReader
	{
		public readonly BlockingCollection<string> lines = new BlockingCollection<string>();
		private int asked;
		private int typed;

		public override string ReadLine()
		{
			Interlocked.Increment(ref this.asked);
			string line;
			return this.lines.TryTake(out line, -1) ? line : null;
		}

		public void Type(string line)
		{
			this.lines.Add(line);
			this.typed++;
			SpinWait.SpinUntil(() => Volatile.Read(ref this.asked) > this.typed, 10000);
		}
	}
}
