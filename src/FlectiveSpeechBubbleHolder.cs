/*
 * Inspector-assigned pairing of a speech bubble with the positioner that places it, exposed
 * read-only.
 */
using UnityEngine;


public class FlectiveSpeechBubbleHolder : MonoBehaviour
{
	[SerializeField]
	protected BaseFlectiveSpeechBubble _speechBubble;

	[SerializeField]
	protected BaseSpeechBubblePositioner _positioner;


	public BaseFlectiveSpeechBubble speechBubble
	{
		get { return _speechBubble; }
	}

	public BaseSpeechBubblePositioner positioner
	{
		get { return _positioner; }
	}
}
