/*
 * Container for version -1 whose Deserialize reports success without reading the JSON.
 */
namespace SaveVersioning.v0
{
	public class NullSaveStorageContainer : BaseSaveStorageContainer
	{
		public const int kVersion = -1;

		public override bool Deserialize(string json) { return true; }
	}
}
