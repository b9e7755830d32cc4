/// <summary>
/// Tag names compared against with CompareTag.
/// </summary>
public static class CompareTagConsts
{
	public const string kVehicleBody = "VehicleBody";
	public const string kCollectableTaker = "CollectableTaker";
}
