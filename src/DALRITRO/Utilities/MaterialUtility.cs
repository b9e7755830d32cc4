using UnityEngine;

namespace DALRITRO.Utilities
{
	public static class MaterialUtility
	{
		/// <summary>
		/// Makes target look like source: its shader and all its properties are copied over.
		/// </summary>
		public static void CopyPropertiesAndShaderFromMaterial(Material target, Material source)
		{
			target.CopyPropertiesAndShaderFromMaterial(source);
		}
	}
}
