/*
 * Lets a plain GFL_SceneState be assigned wherever the serializable wrapper is expected, building
 * a new wrapper on each conversion.
 */
using System;

namespace DALRITRO.Landings
{
	[Serializable]
	public class GFL_SceneStateStableEnum : StableEnum<GFL_SceneState>
	{
		public static implicit operator GFL_SceneStateStableEnum(GFL_SceneState value)
		{
			var result = new GFL_SceneStateStableEnum
			{
				_value = value
			};
			return result;
		}
	}
}
