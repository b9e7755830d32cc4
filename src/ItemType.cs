/// <summary>
/// Item kinds. Shop tabs are indexed by these values, so Tool, Gear and Look stay 0, 1 and 2.
/// </summary>
public enum ItemType
{
	Tool = 0,
	Gear = 1,
	Look = 2,
	Custom = 3,
}
