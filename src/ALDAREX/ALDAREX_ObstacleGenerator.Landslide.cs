namespace ALDAREX
{
	/// <summary>
	/// The landslide half of the final boss's obstacle generator: kept apart from
	/// ALDAREX_ObstacleGenerator.cs, which the other half of the game builds without the landslide.
	/// </summary>
	public partial class ALDAREX_ObstacleGenerator
	{
		/// <summary>
		/// Places the landslide at the generator's current generation moment.
		/// </summary>
		public void SpawnLandslide()
		{
			Spawn(FindID<ALDAREX_LandslideObstacle>(), _prevMoment);
		}
	}
}
