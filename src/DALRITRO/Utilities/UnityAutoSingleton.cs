namespace DALRITRO.Utilities
{
	/// <summary>
	/// The aspects of UnityAutoSingleton&lt;T, L&gt;: whether the instance survives scene loads,
	/// and the Resources path of the prefab it is created from.
	/// </summary>
	public static class UnityAutoSingleton
	{
		public interface IImmortalnessAspect
		{
			bool isImmortal { get; }
		}

		public interface IResourceAspect
		{
			string path { get; }
		}

		public class ImmortalAspect : IImmortalnessAspect
		{
			public bool isImmortal
			{
				get { return true; }
			}
		}

		public class MortalAspect : IImmortalnessAspect
		{
			public bool isImmortal
			{
				get { return false; }
			}
		}
	}
}
