/*
 * Drives a rider's pose animator. The public calls only fire triggers and, for turns, tell an
 * optional turn receiver which turn was made. They never set the current pose themselves; the pose
 * arrives later from animator state behaviours, which call OnPoseChanged once InitStateBehaviours
 * has registered them. So the pose checks reflect the animator's state, not the last trigger sent.
 * A call without force acts only from particular poses, and a turn also needs the receiver to be
 * unlocked; with force, both checks are skipped.
 */
using UnityEngine;

#pragma warning disable CS0414 // The field is assigned but its value is never used

public class ChuPoseController : BaseDriverPoseController
{
	//
	// object
	//

	private Reactions.ChuPose				_pose		= Reactions.ChuPose.Other;
	//
	private ChuFlyoutPose					_flyoutPose;

	//
	// utils
	//

	private static readonly int				kRidePoseStandTriggerHash		= Animator.StringToHash("RidePoseStand");
	private static readonly int				kRidePoseTurnTriggerHash		= Animator.StringToHash("RidePoseTurnRight");
	private static readonly int				kRidePoseTurnAwayTriggerHash	= Animator.StringToHash("RidePoseTurnLeft");
	private static readonly int				kRidePoseTurnBackTriggerHash	= Animator.StringToHash("RidePoseTurnBack");
	private static readonly int				kRidePoseCancelTriggerHash		= Animator.StringToHash("RidePoseCancel");
	private static readonly int				kRideSnowfaceTriggerHash		= Animator.StringToHash("RideSnowface");
	//
	private static readonly int				kRidePoseSpeedFloatHash			= Animator.StringToHash("RidePoseSpeed");
	/// <summary>
	/// The same value is used both as the animator's pose speed and as the receiver's speed.
	/// </summary>
	private const float						kFastRidePoseSpeed				= 5f;
	//
	private IChuTurnReceiver				_turnReceiver;

	//
	// props
	//

	public Reactions.ChuPose				pose
	{
		get
		{
			return _pose;
		}
	}

	public ChuFlyoutPose					flyoutPose
	{
		get
		{
			return _flyoutPose;
		}
	}

	public override bool					isSnowfaceAllowed
	{
		get
		{
			// Snowface is allowed in every pose except Other.
			return _pose != Reactions.ChuPose.Other;
		}
	}

	private bool							isLocked
	{
		get
		{
			// With no receiver set, turns are never locked.
			return null != _turnReceiver && _turnReceiver.IsLocked;
		}
	}



	/// <summary>
	/// Unlike CancelPose, this always uses the fast speed. The snowface trigger fires in any pose,
	/// even Stand or Other, where no cancel happens.
	/// </summary>
	public override void		ReceiveSnowface()
	{
		switch (_pose)
		{
            case Reactions.ChuPose.Normal:
            case Reactions.ChuPose.TurnLeft:
			case Reactions.ChuPose.TurnRight:
			case Reactions.ChuPose.TurnBack:
			{
				// The speed is set before the cancel trigger, so the cancel plays fast.
				_animator.SetFloat(kRidePoseSpeedFloatHash, kFastRidePoseSpeed);
				_animator.SetTrigger(kRidePoseCancelTriggerHash);
				break;
			}
		}
		switch (_pose)
		{
			case Reactions.ChuPose.TurnLeft:
			case Reactions.ChuPose.TurnRight:
			case Reactions.ChuPose.TurnBack:
			{
				UpdateTurnReceiver(ChuTurn.Cancel, true);
				break;
			}
		}

		_animator.SetTrigger(kRideSnowfaceTriggerHash);
	}

	/// <summary>
	/// In Stand or Other nothing happens. In Normal only the animator is told, and in any turn pose
	/// the receiver's turn is also cancelled.
	/// </summary>
	public override void		CancelPose(bool isFast = false)
	{
		switch (_pose)
		{
            case Reactions.ChuPose.Normal:
            case Reactions.ChuPose.TurnLeft:
			case Reactions.ChuPose.TurnRight:
			case Reactions.ChuPose.TurnBack:
			{
				_animator.SetTrigger(kRidePoseCancelTriggerHash);
				if (isFast)
				{
					_animator.SetFloat(kRidePoseSpeedFloatHash, kFastRidePoseSpeed);
				}
				break;
			}
		}

		switch (_pose)
		{
			case Reactions.ChuPose.TurnLeft:
			case Reactions.ChuPose.TurnRight:
			case Reactions.ChuPose.TurnBack:
			{
				UpdateTurnReceiver(ChuTurn.Cancel, isFast);
				break;
			}
		}
	}

	/// <summary>
	/// Without force, this acts only from Normal. For example, from Normal and unlocked it fires
	/// the trigger hashed from "RidePoseTurnLeft" and sends ChuTurn.Left; from TurnRight it does
	/// nothing.
	/// </summary>
	public void					TurnLeft(bool force = false)
	{
		if (force)
		{
			_animator.SetTrigger(kRidePoseTurnAwayTriggerHash);
			UpdateTurnReceiver(ChuTurn.Left);
			return;
		}

		switch (_pose)
		{
			case Reactions.ChuPose.Normal:
			{
				if (!isLocked)
				{
					_animator.SetTrigger(kRidePoseTurnAwayTriggerHash);
					UpdateTurnReceiver(ChuTurn.Left);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Without force, this acts only from Stand or TurnLeft.
	/// </summary>
	public void					TurnRight(bool force = false)
	{
		if (force)
		{
			_animator.SetTrigger(kRidePoseTurnTriggerHash);
			UpdateTurnReceiver(ChuTurn.Right);
			return;
		}

		switch (_pose)
		{
			case Reactions.ChuPose.Stand:
            case Reactions.ChuPose.TurnLeft:
			{
				if (!isLocked)
				{
					_animator.SetTrigger(kRidePoseTurnTriggerHash);
					UpdateTurnReceiver(ChuTurn.Right);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Without force, this acts only from Normal or TurnRight.
	/// </summary>
	public void					TurnBack(bool force = false)
	{
		if (force)
		{
			_animator.SetTrigger(kRidePoseTurnBackTriggerHash);
			UpdateTurnReceiver(ChuTurn.Back);
			return;
		}

		switch (_pose)
		{
			case Reactions.ChuPose.Normal:
			case Reactions.ChuPose.TurnRight:
			{
				if (!isLocked)
				{
					_animator.SetTrigger(kRidePoseTurnBackTriggerHash);
					UpdateTurnReceiver(ChuTurn.Back);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Stand only fires the animator trigger and never notifies the turn receiver. Without force,
	/// it acts only from Normal.
	/// </summary>
	public void					Stand(bool force = false)
	{
		if (force)
		{
			_animator.SetTrigger(kRidePoseStandTriggerHash);
			return;
		}

		switch (_pose)
		{
			case Reactions.ChuPose.Normal:
			{
				_animator.SetTrigger(kRidePoseStandTriggerHash);
				break;
			}
		}
	}



	/// <summary>
	/// Passing null detaches the receiver, after which all receiver updates are skipped and
	/// isLocked reads false.
	/// </summary>
	public void					SetPoseReceiver(IChuTurnReceiver receiver)
	{
		_turnReceiver = receiver;
	}



	/// <summary>
	/// Both behaviour kinds get an OnPoseChanged handler; the overload is chosen by the delegate
	/// type each Init expects, so ride poses and flyout poses land in separate fields.
	/// </summary>
	protected override void		InitStateBehaviours()
	{
		foreach (var behaviour in _animator.GetBehaviours<Reactions.ChuPoseAnimatorBehaviour>())
		{
			behaviour.Init(OnPoseChanged);
		}
		foreach (var behaviour in _animator.GetBehaviours<Reactions.ChuFlyoutPoseAnimatorBehaviour>())
		{
			behaviour.Init(OnPoseChanged);
		}
	}

	//
	// helpers
	//

	private void				UpdateTurnReceiver(ChuTurn turn, bool isFast = false)
	{
		// The turn is always sent; the fast speed is added only when requested.
		if (null != _turnReceiver)
		{
			_turnReceiver.SetTurn(turn);
			if (isFast)
			{
				_turnReceiver.SetSpeed(kFastRidePoseSpeed);
			}
		}
	}



	private void OnPoseChanged(Reactions.ChuPose pose)
	{
		_pose = pose;
	}

	private void OnPoseChanged(ChuFlyoutPose pose)
	{
		_flyoutPose = pose;
	}

}
