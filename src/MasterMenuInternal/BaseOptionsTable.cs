namespace MasterMenuInternal
{
	/// <summary>
	/// Base of the options tables, the group the options slider walks through.
	/// </summary>
	public abstract class BaseOptionsTable : MasterMenuRawTable
	{
	}
}
