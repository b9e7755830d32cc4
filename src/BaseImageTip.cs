/*
 * Base for tips drawn with a UI Image, fetching the Image lazily once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public abstract class BaseImageTip : BaseTip
{
	protected Image _image;

	protected override void CaptureRenderer()
	{
		if(null == _image)
		{
			_image = GetComponent<Image>();
		}
	}
}
