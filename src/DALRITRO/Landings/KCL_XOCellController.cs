/*
 * Shows one tic-tac-toe cell as an X, O or empty sprite with glow and backlight state, forwarding
 * presses to its KCL_XOBoardManager. Whether it holds a piece is read from the renderer being
 * enabled. Locking blocks presses and piece changes, and a blink loop flashes the sprite until the
 * next SetPiece.
 */
using System.Collections;
using DALRITRO.Utilities;
using TicTacToe;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class KCL_XOCellController : MonoBehaviour
	{
		[SerializeField]
		private AudioSource _setAudio;

		[SerializeField]
		private Sprite _xSprite;

		[SerializeField]
		private Sprite _oSprite;

		[SerializeField]
		private SpriteRenderer _renderer;

		[SerializeField]
		private KCL_XOCellBacklightButton _backlight;

		[SerializeField, Optional]
		private GameObject _glow;

		private int _line;

		private int _column;

		private bool _isLocked;

		private KCL_XOBoardManager _owner;

		private Coroutine _blinkCoroutine;

		public int line => _line;

		public int column => _column;

		public BaseBacklight backlight => _backlight;

		private bool hasPiece => (_renderer.enabled);

		public void Init(KCL_XOBoardManager owner, int line, int column)
		{
			_owner = owner;
			_line = line;
			_column = column;
		}

		public void OnCellTriggered()
		{
			if (!hasPiece && !_isLocked)
			{
				_owner.MakePlayerMove(this);
			}
		}

		public void SetPiece(Piece piece, bool withSound)
		{
			// Locked cells keep their piece; the board unlocks cells before clearing them.
			if (_isLocked)
			{
				return;
			}

			// Stops any blink and restores full alpha so a new piece never starts half-hidden.
			StopBlinking();
			_renderer.SetAlpha(1f);

			if (withSound)
			{
				_setAudio.Play();
			}

			switch (piece)
			{
				case Piece.X:
					_renderer.sprite = _xSprite;
					_renderer.enabled = true;
					_backlight.hasPiece = true;
					EnableGlow();
					break;
				case Piece.O:
					_renderer.sprite = _oSprite;
					_renderer.enabled = true;
					_backlight.hasPiece = true;
					EnableGlow();
					break;
				default:
					_renderer.sprite = null;
					_renderer.enabled = false;
					_backlight.hasPiece = false;
					DisableGlow();
					break;
			}
		}

		public void Lock()
		{
			// Locking does not stop a running blink, so winning cells keep flashing.
			_isLocked = true;
			_backlight.Lock();
		}

		public void Unlock()
		{
			_isLocked = false;
			_backlight.Unlock();
		}

		public void Blink()
		{
			if (hasPiece)
			{
				StartBlinking();
			}
		}

		private void StartBlinking()
		{
			StopBlinking();
			_blinkCoroutine = StartCoroutine(BlinkCoroutine());
		}

		private void StopBlinking()
		{
			CoroutineUtility.StopCoroutineSafe(this, ref _blinkCoroutine);
		}

		private IEnumerator BlinkCoroutine()
		{
			// Each cycle hides the sprite and glow for 0.3 seconds, then shows them for 0.8
			// seconds.
			var waitIn = new WaitForSeconds(.8f);
			var waitOut = new WaitForSeconds(.3f);

			while (true)
			{
				_renderer.SetAlpha(0f);
				DisableGlow();
				yield return waitOut;
				_renderer.SetAlpha(1f);
				EnableGlow();
				yield return waitIn;
			}
		}

		private void EnableGlow()
		{
			// _glow is optional, so it may be unassigned.
			if (null != _glow)
			{
				_glow.SetActive(true);
			}
		}

		private void DisableGlow()
		{
			if (null != _glow)
			{
				_glow.SetActive(false);
			}
		}
	}
}
