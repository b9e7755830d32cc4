/*
 * Shared constants for chameleon point ids and outfit counts.
 */
namespace DALRITRO.Landings
{
	public class DDL_Consts
	{
		public const int kChameleonNonePointId = -1;

		public const int kDefaultOutfitCount = 0;

		public const int kUnlockChameleonOutfitCount = 2;
	}
}
