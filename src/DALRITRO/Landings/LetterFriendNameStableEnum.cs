using System;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Wraps LetterFriendName for serialization; the implicit conversion allows assigning a bare
	/// enum value.
	/// </summary>
	[Serializable]
	public class LetterFriendNameStableEnum : StableEnum<LetterFriendName>
	{
		public static implicit operator LetterFriendNameStableEnum(LetterFriendName value)
		{
			return new LetterFriendNameStableEnum{ _value = value };
		}
	}
}
