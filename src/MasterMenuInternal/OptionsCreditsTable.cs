namespace MasterMenuInternal
{
	/// <summary>
	/// Options table of the credits, whose lines and social buttons its zone routes.
	/// </summary>
	public class OptionsCreditsTable : BaseOptionsTable
	{
		public override Name name { get { return Name.OptionsCredits; } }
	}
}
