/*
 * Replaces chosen colour channels of the attached SpriteRenderer with random values. This happens
 * on Start, in edit mode too, or on demand from the inspector button.
 */
using System;
using BitStrap;
using UnityEngine;
using DALRITRO.Utilities;

namespace Vegetation
{

	[ExecuteInEditMode]
	public class CrownPartRandomizer : MonoBehaviour
	{
		[Flags]
		private enum Channels
		{
			R = 1 << 0,
			G = 1 << 1,
			B = 1 << 2,
			A = 1 << 3
		}

		private const Channels kAll = Channels.R | Channels.G | Channels.B | Channels.A;
		/// <summary>
		/// This is R, G and B together, so by default alpha is left as it was.
		/// </summary>
		private const Channels kExceptAlpha = kAll & (~Channels.A);

		#pragma warning disable 649
		[SerializeField]
		[EnumFlag]
		private Channels _channels = kExceptAlpha;
		#pragma warning restore 649
		
		private void Start()
		{
			RandomizeColor();
		}

		[Button]
		private void RandomizeColor()
		{
			// Without a SpriteRenderer nothing happens. Channels outside the mask keep their
			// current value, so with the default mask only r, g and b change.
			var spriteRenderer = GetComponent<SpriteRenderer>();

			if (null != spriteRenderer)
			{
				var color = spriteRenderer.color;

				if ((_channels & Channels.R) == Channels.R)
					color.r = RandomUtility.fromZeroToOne;

				if ((_channels & Channels.G) == Channels.G)
					color.g = RandomUtility.fromZeroToOne;

				if ((_channels & Channels.B) == Channels.B)
					color.b = RandomUtility.fromZeroToOne;

				if ((_channels & Channels.A) == Channels.A)
					color.a = RandomUtility.fromZeroToOne;

				spriteRenderer.color = color;
			}
		}
	}

}
