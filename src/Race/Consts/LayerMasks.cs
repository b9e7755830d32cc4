using SmartTagsAndLayers;

namespace Race.Consts
{
	/// <summary>
	/// Layer masks the race code probes surfaces with. Looked up on each access, so layer names set
	/// after start-up are honoured.
	/// </summary>
	public static class LayerMasks
	{
		/// <summary>
		/// The ground the vehicle drives on: the main ground and its extra layer.
		/// </summary>
		public static int AllGroundSurface
		{
			get { return Layers.Ground.Mask | Layers.GroundExtra.Mask; }
		}

		/// <summary>
		/// Every surface things can stand on: the ground layers plus movable surfaces.
		/// </summary>
		public static int AllSurface
		{
			get { return AllGroundSurface | Layers.Movable.Mask; }
		}
	}
}
