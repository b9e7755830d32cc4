/*
 * An asset from the Race menu that holds four prefabs behind read-only getters: a controller and a
 * speech bubble holder for each rider.
 */
using UnityEngine;

/// <summary>
/// The prefabs of both riders and of the speech bubble holders that follow them.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Race/" + nameof(DriverContainer), fileName = nameof(DriverContainer))]
public class DriverContainer : ScriptableObject
{
	[SerializeField]
	private ChuDriverController _chuDriverPrefab;
	/// <summary>
	/// Both holder fields share the type FlectiveSpeechBubbleHolder, so either one accepts either
	/// holder prefab. Each is kept next to its rider's controller.
	/// </summary>
	[SerializeField]
	private FlectiveSpeechBubbleHolder _chuSpeechBubbleHolderPrefab;
	[SerializeField]
	private BroDriverController _broDriverPrefab;
	[SerializeField]
	private FlectiveSpeechBubbleHolder _broSpeechBubbleHolderPrefab;

	public ChuDriverController chuDriverPrefab
	{
		get { return _chuDriverPrefab; }
	}

	public FlectiveSpeechBubbleHolder chuSpeechBubbleHolderPrefab
	{
		get { return _chuSpeechBubbleHolderPrefab; }
	}

	public BroDriverController broDriverPrefab
	{
		get { return _broDriverPrefab; }
	}

	public FlectiveSpeechBubbleHolder broSpeechBubbleHolderPrefab
	{
		get { return _broSpeechBubbleHolderPrefab; }
	}
}
