namespace MasterMenuInternal
{
	/// <summary>
	/// Table of the custom effects, listed in its own zone; not one of the options slider's group.
	/// </summary>
	public class OptionsCustomEffectsTable : MasterMenuGeneralTable
	{
		public override Name name { get { return Name.OptionsCustomEffects; } }
	}
}
