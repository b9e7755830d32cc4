/*
 * Bell item that, on use in the Open or Receive view, plays a sound and expands a fading ring
 * created from a prefab under the same parent.
 */
using UnityEngine;

public class BellArt : Art
{
	public override ArtName artName { get { return ArtName.Bell; } }

	[SerializeField]
	private UIAudioClip _bellSound;
	[SerializeField]
	private ExpandableRing _ringPrefab;

	private ExpandableRing _ring;

	public override void Init(ArtView view, InputZoneManager zoneManager)
	{
		base.Init(view, zoneManager);
		InstantiateRings();
	}

	protected override void UseInternal()
	{
		// The ring is created lazily and reused on later calls. In JamSession view neither the
		// sound nor the ring plays.
		InstantiateRings();

		switch (_artView)
		{
			case ArtView.Open:
			case ArtView.Receive:
				_bellSound.Play();
				
				var startSize = new Vector2(50f, 50f);
				var endSize = new Vector2(300f, 300f);
				_ring.ExpandWithFadeOut(startSize, endSize, 3f, 0.2f, true);
				break;
		}
	}

	private void InstantiateRings()
	{
		if (null == _ring)
			_ring = Instantiate(_ringPrefab, transform.parent, false);
	}
}
