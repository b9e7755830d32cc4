/*
 * An artifact's extra effect, tagged with an ArtName. Run, also a runtime inspector button, runs
 * each of its EffectVolumes in array order.
 */
using UnityEngine;
using BitStrap;

public class ArtifactPresentationEffect : MonoBehaviour
{
    [SerializeField]
    private ArtNameStableEnum _name = default;
	[SerializeField]
	private EffectVolume[] _volumes = default;

	public ArtName name => _name.value;

	[Button(ExecutionMode.Runtime)]
	public void Run()
	{
		foreach(var volume in _volumes)
		{
			volume.Run();
		}
	}
}
