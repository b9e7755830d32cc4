namespace MasterMenuInternal
{
	/// <summary>
	/// Base of the developer tables; they slide with the debug slider.
	/// </summary>
	public abstract class BaseDebugTable : MasterMenuRawTable
	{
		public override MasterMenuTableRawSlider tableSlider
		{
			get { return _owner.debugTableSlider; }
		}
	}
}
