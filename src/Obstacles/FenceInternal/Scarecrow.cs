/*
 * A pooled scarecrow that is placed on the surface with a tilted body and shows its head and
 * hands, each by its own preset chance. The first time a vehicle body enters its trigger, it plays
 * a lean animation and a squeak. The trigger is turned off on that hit and back on by OnSpawn.
 * OnPush returns the animator to the idle state before hiding the object.
 */
using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public class Scarecrow : Poolable<Scarecrow>
{
    #region Fields
    [SerializeField]
    private Collider2D _trigger = null;

    [SerializeField]
    private Animator _animator = null;

    [SerializeField]
    private GameObject _head = null;

    [SerializeField]
    private GameObject _hands = null;

    [SerializeField]
    private Transform _body = null;

    [SerializeField]
    private BaseAudioClipPlayer _squeakAudio = null;

    private GameObject _gameObject = null;
    private Transform _transform = null;

    private FenceObstaclePreset _preset = null;

    /// <summary>
    /// The animator hashes are computed once and shared by all instances.
    /// </summary>
    private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    private static readonly int kLeanTriggerHash = Animator.StringToHash("Lean");
    #endregion


    #region Methods
    public void Init(FenceObstaclePreset preset)
    {
        _preset = preset;
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform = transform;
    }

    public override void OnPop()
    {
        _gameObject.SetActive(true);
    }

    public override void OnPush()
    {
        _animator.PlayDefaults(kIdleStateHash);
        _gameObject.SetActive(false);
    }

    public void OnSpawn(Vector2 point, float angle)
    {
        _transform.position = point;
        // Only the body child is tilted; the root keeps its orientation.
        _body.eulerAngles = new Vector3(0, 0, angle);
        _trigger.enabled = true;
        Randomize();
    }

    private void Randomize()
    {
        _head.SetActive(RandomUtility.GetLucky(_preset.scarecrowHeadProbability));
        _hands.SetActive(RandomUtility.GetLucky(_preset.scarecrowHandsProbability));
    }

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
        {
            _trigger.enabled = false;
            _animator.SetTrigger(kLeanTriggerHash);
            _squeakAudio.Play();
        }
	}
    #endregion
}

}
