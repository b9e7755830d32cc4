/*
 * A clue bubble that pops in with a jump animation and is dismissed by clicking it. Its button is
 * clickable only while the primary player uses PC or touchscreen input. It keeps that in sync
 * through an input-type event added in Subscribe and removed in Unsubscribe. Showing and hiding
 * both toggle the canvas group, and a smooth hide takes the immediate path.
 */
using UnityEngine;
using UnityEngine.UI;

using DALRITRO.Utilities;


public class ClueSpeechBubble : BaseSpeechBubble
{
	[SerializeField]
	private Animator _animator;

	[SerializeField]
	private Button _bubbleButton;

	[SerializeField, Optional]
	private Image _bubbleImage;


	/// <summary>
	/// State hashes are computed once, so Play calls never hash strings again.
	/// </summary>
	private static readonly int kJumpStateHash = Animator.StringToHash("Jump");
	private static readonly int kWaitStateHash = Animator.StringToHash("Wait");


	public void SetSprite(Sprite sprite)
	{
		if (null != _bubbleImage)
		{
			_bubbleImage.sprite = sprite;
		}
	}


	protected override void InitInternal()
	{
		base.InitInternal();

		InitBubbleButton();

		SetTipActive(true);
	}


	private void InitBubbleButton()
	{
		// Applies the current input type first, since the event reports only later changes.
		OnPrimaryPlayerInputTypeChanged(InputManager.I.primaryPlayer.type);

		_bubbleButton.onClick.AddListener(OnClueButtonClick);
	}

	
	protected override bool ShowInternal()
	{
		if (base.ShowInternal())
		{
			CanvasUtility.Show(_canvasGroup);
					
			SetTipActive(true);

			_animator.Play(kJumpStateHash);

			return true;
		}
		return false;
	}


	protected override bool HideSmoothly()
	{
		return HideImmediately();
	}


	protected override bool HideImmediately()
	{
		if (base.HideImmediately())
		{
			_animator.Play(kWaitStateHash);

			CanvasUtility.Hide(_canvasGroup);

			return true;
		}
		return false;
	}


	protected override void Subscribe()
	{
		base.Subscribe();

		InputManager.I.primaryPlayer.inputTypeChanged += OnPrimaryPlayerInputTypeChanged;
	}


	protected override void Unsubscribe()
	{
		base.Unsubscribe();

		// Guards against the input manager or its primary player being gone when unsubscribing.
		if (!InputManager.isDestroyed)
		{
			var primaryPlayer = InputManager.I.primaryPlayer;
			if (primaryPlayer != null)
			{
				primaryPlayer.inputTypeChanged -= OnPrimaryPlayerInputTypeChanged;
			}
		}
	}


	private void OnPrimaryPlayerInputTypeChanged(InputType inputType)
	{
		switch (inputType)
		{
			case InputType.PC:
			case InputType.Touchscreen:
				_bubbleButton.targetGraphic.raycastTarget = true;
				_bubbleButton.interactable = true;
				break;

			default:
				_bubbleButton.targetGraphic.raycastTarget = false;
				_bubbleButton.interactable = false;
				break;
		}
	}


	private void OnClueButtonClick()
	{
		Hide(false);
	}
}
