namespace WunderCameraInternal
{
	/// <summary>
	/// The default camera bounds, made of the default bound group.
	/// </summary>
	public static partial class Defaults
	{
		public static WunderCameraBounds defaultBounds
		{
			get
			{
				return WunderCameraBounds.Create(defaultBoundGroup.narrow, defaultBoundGroup.wide, defaultBoundGroup.ultra);
			}
		}
	}
}
