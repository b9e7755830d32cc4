/*
 * Base for tips drawn by a SpriteRenderer; the renderer is fetched on first need and reused.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public abstract class BaseSpriteRendererTip : BaseTip
{
	protected SpriteRenderer _spriteRenderer;

	protected override void CaptureRenderer()
	{
		if(null == _spriteRenderer)
		{
			_spriteRenderer = GetComponent<SpriteRenderer>();
		}
	}
}
