/*
 * Plays snowface splats and their cleaning on an animator. Splat does nothing while the component
 * is inactive, while the pose controller disallows snowface, or for a type with no mapped trigger.
 * Otherwise it fires the type's trigger and notifies the pose controller. Init must provide the
 * pose controller before Splat is called.
 */
using BitStrap;
using UnityEngine;

public class SnowfaceController : MonoBehaviour
{
	[SerializeField]
	private Animator		_animator;

	//
	// data
	//

	private BaseDriverPoseController	_poseController;

	//
	// animator params
	//

	private static readonly int		kCleanTriggerHash			= Animator.StringToHash("Clean");



	public void					Init(BaseDriverPoseController poseController)
	{
		_poseController = poseController;
	}



	/// <summary>
	/// Inspector button that splats Red so the animation can be tried by hand.
	/// </summary>
	[Button]
	private void				TestSplat()
	{
		Splat(SnowfaceType.Red);
	}

	public void					Splat(SnowfaceType snowface)
	{
		if (!isActiveAndEnabled || !_poseController.isSnowfaceAllowed)
		{
			return;
		}

		int				hash = SnowfaceHelper.GetAnimTriggerHash(snowface);
		if (SnowfaceHelper.kFailTriggerHash != hash)
		{
			// Resetting Clean first keeps a Clean trigger that was set but not yet consumed from
			// firing after the new splat.
			_animator.ResetTrigger(kCleanTriggerHash);
			_animator.SetTrigger(hash);
			_poseController.ReceiveSnowface();
		}
	}

	public void					Clean()
	{
		if (!isActiveAndEnabled)
		{
			return;
		}
		_animator.SetTrigger(kCleanTriggerHash);
	}
}
