/*
 * Gives each direct child that has a GrassPatch a sprite picked at random from a list, when the
 * inspector button is pressed. It sets the sprite property, so each patch rebuilds its mesh.
 */
using BitStrap;
using UnityEngine;

namespace Vegetation
{
	public class GrassRandomizer : MonoBehaviour 
	{
		#pragma warning disable 649
		[SerializeField] private Sprite[] _grassSprites;
		#pragma warning restore 649

		[Button]
		private void Randomize()
		{
			// Set sprites
			var transform = this.transform;
			var childCount = transform.childCount;

			if(childCount == 0)
			{
				return;
			}

			var currIndex = 0;
			var prevIndex = 0;
			var spritesCount = _grassSprites.Length;

			if(spritesCount == 0)
			{
				return;
			}

			for(int i = 0; i < childCount; i++)
			{
				var child = transform.GetChild(i);
				var grassPatch = child.GetComponent<Vegetation.GrassPatch>();

				if(null != grassPatch)
				{
					// The index picked here is passed back as currIndex into the next call.
					// Children without a GrassPatch leave it unchanged.
					currIndex = DALRITRO.Utilities.RandomUtility.RandomExcept(
						prevIndex,
						spritesCount,
						currIndex);

					var grassSprite = _grassSprites[currIndex];
					grassPatch.sprite = grassSprite;
				}
			}
		}
	}

}
