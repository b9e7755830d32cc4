/*
 * Runs the polar bear scene. Init prepares the Map artifact presentation and the dialogue player,
 * then tweens the bear to its mirrored x. A 2D trigger hit kills that tween where it stands and
 * fires the spin animation. From then on, animation events play sounds and start the first
 * dialogue. At the end of the hands-up clip, a coroutine plays the second dialogue, runs the
 * artifact presentation, waits for it to finish and loads the WFL scene.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

using DALRITRO.Utilities;

public class WFE_PolarBear : MonoBehaviour
{
	private readonly int kIsSpinningTriggerHash = Animator.StringToHash("IsSpinning");

	private const float kMoveSpeed = 0.15f;
	private const float kDialogueDelay = 2f;
	private const float kSpeechBubbleHideDelay = 0.3f;
	private const float kCameraMoveUpHeight = 8f;
	private const float kCameraMoveUpDuration = 4f;

	[SerializeField]
	private BaseDialogue _dialogue0 = default;
	[SerializeField]
	private BaseDialogue _dialogue1 = default;
	[SerializeField]
	private BaseDialoguePlayer _dialoguePlayer = default;
	[SerializeField]
	private ArtifactPresentationController _artifactPresentation = default;

	[SerializeField]
	private Camera _camera = default;
	[SerializeField]
	private Transform _cameraTransform = default;
	[SerializeField]
	private Animator _animator = default;

	[SerializeField]
	private AudioSource _fallAudioSource = default;
	[SerializeField]
	private AudioSource _sitAudioSource = default;
	[SerializeField]
	private BaseAudioClipPlayer _stepPlayer = default;
	[SerializeField]
	private BaseAudioClipPlayer _jumpPlayer = default;

	private Tween _tween;

	public void Init()
	{
		_artifactPresentation.Init(ArtName.Map, _cameraTransform, _camera);
		_dialoguePlayer.Init();
		Move();
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// Killing the tween leaves the bear at the point where the trigger was hit.
		_tween.Kill();
		_animator.SetTrigger(kIsSpinningTriggerHash);
	}

	public float GetTimeToCenter()
	{
		// The time to reach x = 0 is distance over speed. For example, x = 3 at 0.15 units/s gives
		// 20 s. A negative x gives the same positive time.
		return (Mathf.Abs(transform.position.x) / kMoveSpeed);
	}

	private void Move()
	{
		float start = transform.position.x;
		float finish = -start;
		// The distance is twice the start offset. Example: starting at x = -3, the bear goes to 3,
		// covering 6 units in 40 s at 0.15 units per second.
		float duration = Mathf.Abs(start - finish) / kMoveSpeed;

		_tween = transform.DOMoveX(finish, duration);
	}

	#region Anim Events

	private void AnimEvent_Step()
	{
		_stepPlayer.Play();
		_jumpPlayer.Play();
	}

	private void AnimEvent_PlayFallSound()
	{
		_fallAudioSource.Play();
	}

	private void AnimEvent_PlaySitSound()
	{
		_sitAudioSource.Play();
	}

	private void AnimEvent_OnSpinEnd()
	{
		_dialoguePlayer.Play(_dialogue0);
	}

	private IEnumerator AnimEvent_OnHandsUpEnd()
	{
		// One instance of each wait is reused for every pause of that length.
		WaitForSeconds dialogueWait = new WaitForSeconds(kDialogueDelay);
		WaitForSeconds speechBubbleWait = new WaitForSeconds(kSpeechBubbleHideDelay);

		yield return dialogueWait;
		_dialoguePlayer.Stop();

		yield return speechBubbleWait;
		_dialoguePlayer.Play(_dialogue1);

		// The second dialogue stays up for kDialogueDelay before it is stopped.
		yield return dialogueWait;
		_dialoguePlayer.Stop();

		_artifactPresentation.Run();
		// Suspends until the presentation's eclipse finishes, so the scene loads only after the
		// fade.
		yield return _artifactPresentation.wait;

		SceneLoadManager.I.LoadScene(SceneName.WFL);
	}

	#endregion
}
