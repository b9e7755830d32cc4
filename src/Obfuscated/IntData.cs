namespace Obfuscated
{
	/// <summary>
	/// An int kept scrambled in memory (see Obfuscated.Class.Data); converts to and from int, so
	/// arithmetic on it reads, computes and stores a new scrambled value.
	/// </summary>
	public class IntData : Obfuscated.Class.Data<int>
	{
		public IntData(int value) : base(value)
		{
		}

		public static implicit operator IntData(int value)
		{
			return new IntData(value);
		}
	}
}
