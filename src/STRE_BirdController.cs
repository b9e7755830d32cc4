/*
 * Animates a bird that stays hidden until it is told to fly in, land on a point and sing.
 * LandOnHead chains two DOTween moves, starting the second from the first one's completion
 * callback, and calls Sing one second after landing. Animation events from the clips play
 * wing-flap sounds and call Anger on the outside stone head.
 */
using UnityEngine;
using DALRITRO.Utilities;
using DG.Tweening;

public class STRE_BirdController : MonoBehaviour
{
	#region Fields
	
	[SerializeField] Transform approachingTransform;
	[SerializeField] Transform landingTransform;
	[SerializeField] STRE_OutsideStoneHeadController stoneHead;
	[SerializeField] AudioSource _wingsAudioSource;
	[SerializeField] AudioSource _singAudioSource;

	private readonly int flyHash;
	private readonly int landHash;
	private readonly int singHash;

	private Animator animator;
	
	#endregion

	#region Constructor

	/// <summary>
	/// The animator parameter hashes are computed once here, so the trigger calls pass ints instead
	/// of strings.
	/// </summary>
	public STRE_BirdController()
	{
		flyHash = Animator.StringToHash("Fly");
		landHash = Animator.StringToHash("Land");
		singHash = Animator.StringToHash("Sing");
	}
	
	#endregion

	#region Awake

	void Awake()
	{
		animator = GetComponent<Animator>();
		// The bird stays hidden from wake until LandOnHead activates it.
		gameObject.SetActive(false);
	}

	#endregion

	#region Public

	public void LandOnHead()
	{
		const float approachingSpeed = 0.5f;
		const float landingSpeed = 1f;

		Vector3 approachingPoint = approachingTransform.position;
		Vector3 landingPoint = landingTransform.position;
		// Each duration is distance divided by speed. For example, 2 units to the approach point
		// at 0.5 gives 4 seconds. The approach starts from wherever the bird is when LandOnHead is
		// called.
		float approachingDuration = (transform.position - approachingPoint).magnitude / approachingSpeed;
		float landingDuration = (approachingPoint - landingPoint).magnitude / landingSpeed;

		gameObject.SetActive(true);
		animator.SetTrigger(flyHash);
		transform
			.DOMove(approachingPoint, approachingDuration)
			.SetEase(Ease.OutCubic)
			.OnComplete(() =>
			{
				animator.SetTrigger(landHash);
				transform
					.DOMove(landingPoint, landingDuration)
					.SetEase(Ease.InQuart)
					.OnComplete(() =>
					{
						StartCoroutine(CoroutineUtility.DelayedAction(Sing, 1f));
					});
			});
	}

	public void Sing()
	{
		animator.SetTrigger(singHash);
		_singAudioSource.Play();
	}

	#endregion
	
	#region Animation Events

	public void AnimEvent_Poop()
	{
		stoneHead.Anger();
	}

	public void AnimEvent_WingsFlap()
	{
		FloatRange WingsFlapPitch= new FloatRange(1.25f, 1.32f);
		_wingsAudioSource.pitch = WingsFlapPitch.Random();
		_wingsAudioSource.Play();
	}

	#endregion
}
