using System;

namespace WunderCameraInternal
{
	/// <summary>
	/// The bounds for a narrow, a wide and an ultra wide screen.
	/// </summary>
	[Serializable]
	public struct BoundGroup
	{
		public Bound narrow;
		public Bound wide;
		public Bound ultra;

		public BoundGroup(Bound narrow, Bound wide, Bound ultra)
		{
			this.narrow = narrow;
			this.wide = wide;
			this.ultra = ultra;
		}

		/// <summary>
		/// Back to the default bounds.
		/// </summary>
		public void Reset()
		{
			this = Defaults.defaultBoundGroup;
		}
	}
}
