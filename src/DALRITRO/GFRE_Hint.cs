/*
 * Displays one note hint. Refresh binds it to a color, resets its local transform, loads the icon
 * and back sprites for that color and fades both in. FadeSprites fades them out quickly, and
 * PlayParticles tints and plays the burst. The sprites are reloaded whenever the primary input
 * player's input type changes.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO
{
	public class GFRE_Hint : MonoBehaviour
	{
		// Constants ------------------------------------------------------------------

		private const float kHintShowAlphaDuration = 0.25f;
		private const float kHintHideAlphaDuration = 0.05f;

		// Editing --------------------------------------------------------------------

		[SerializeField]
		private GFRE_MusicSpriteContainer _spriteContainer;
		[SerializeField]
		private GFRE_MusicParticleColorContainer _particleColorsContainer;
		
		[SerializeField]
		private SpriteRenderer _iconSpriteRenderer;
		[SerializeField]
		private SpriteRenderer _backSpriteRenderer;
		
		[SerializeField]
		private ParticleSystem _particleSystem;
		
		// Properties -----------------------------------------------------------------

		public GFRE.NoteColor noteColor { get; private set;}
		public Tween moveTween { get; set; }

		// MonoBehaviour	-----------------------------------------------------------

		private void Awake()
		{
			Subscribe();
		}
		private void OnDestroy()
		{
			Unsubscribe();
		}
		
		// Custom members --------------------------------------------------------------

		private void Subscribe()
		{
			InputManager.I.primaryPlayer.inputTypeChanged += OnInputTypeChanged;
		}

		private void Unsubscribe()
		{
			// Detaches only while InputManager is not flagged destroyed and still has a primary
			// player.
			if(InputManager.isDestroyed == false)
			{
				InputPlayer player = InputManager.I.primaryPlayer;
				if(player != null)
					player.inputTypeChanged -= OnInputTypeChanged;
			}
		}

		/// <summary>
		/// Uses the stored color, since the event carries only the new input type.
		/// </summary>
		private void OnInputTypeChanged(InputType obj)
		{
			SetIconSprite(noteColor);
			SetBackSprite(noteColor);
		}
		
		public void Refresh(GFRE.NoteColor color)
		{
			noteColor = color;
			// Resetting position and scale keeps earlier moves or scaling from carrying over to
			// the new color.
			transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one;
			SetIconSprite(color);
			SetBackSprite(color);

			SetSpritesAlpha();
		}
		
		public void FadeSprites()
		{
			_iconSpriteRenderer.DOFade(0f, kHintHideAlphaDuration).SetEase(Ease.Linear);
			_backSpriteRenderer.DOFade(0f, kHintHideAlphaDuration).SetEase(Ease.Linear);
		}

		private void SetSpritesAlpha()
		{
			// Alpha is forced to zero first, so the 0.25 s fade always starts from fully
			// transparent.
			_iconSpriteRenderer.SetAlpha(0f);
			_backSpriteRenderer.SetAlpha(0f);

			_iconSpriteRenderer.DOFade(1f, kHintShowAlphaDuration).SetEase(Ease.Linear);
			_backSpriteRenderer.DOFade(1f, kHintShowAlphaDuration).SetEase(Ease.Linear);
		}

		private void SetIconSprite(GFRE.NoteColor color)
		{
			Sprite sprite = _spriteContainer.GetHintIconSprite(color);
			_iconSpriteRenderer.sprite = sprite;
		}
		
		private void SetBackSprite(GFRE.NoteColor color)
		{
			Sprite sprite = _spriteContainer.GetBackSprite(color, GFRE_MusicSpriteContainer.SpriteType.Hint);
			_backSpriteRenderer.sprite = sprite;
		}

		public float PlayParticles()
		{
			ParticleSystem.MainModule main = _particleSystem.main;
			ParticleSystem.MinMaxGradient color = _particleColorsContainer.GetParticlesColor(noteColor);
			main.startColor = color;
			// The returned time covers emission plus the constant start lifetime of the last
			// particles: a 1 s duration with a 0.5 s lifetime gives 1.5 s.
			float duration = main.startLifetime.constant + main.duration;
			_particleSystem.Play();
			return duration;
		}
	}
}
