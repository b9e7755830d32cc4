using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// The world zone of a landing: the master menu first, then the lock, then the current world
	/// backlight's own input (use presses it); the directions move along the backlights' routes,
	/// the backpack's key goes to the inventory bag and the clue buttons tap the dialogue clues.
	/// </summary>
	public class LND_WorldZone : InputZone
	{
		[SerializeField]
		private LND_ClueManager _clue;
		[SerializeField]
		private BaseBacklight _inventoryBagBacklight;

		public override ZoneName zoneName => ZoneName.World;

		public override void UpdateInput()
		{
			// An open master menu for any player blocks all world input.
			if (CheckMasterMenuForAllInputPlayers())
			{
				return;
			}

			if (!isUnlocked)
			{
				return;
			}

			if (CheckCurrentBacklightInput())
			{
				return;
			}

			if (inputPlayer.up)
			{
				Move(currentBacklight == null ? null : currentBacklight.route.up);
			}
			else if (inputPlayer.down)
			{
				Move(currentBacklight == null ? null : currentBacklight.route.down);
			}
			else if (inputPlayer.left)
			{
				Move(currentBacklight == null ? null : currentBacklight.route.left);
			}
			else if (inputPlayer.right)
			{
				Move(currentBacklight == null ? null : currentBacklight.route.right);
			}
			else if (inputPlayer.GetButtonDown((int)ActionName.Menu) || inputPlayer.GetButtonDown((int)ActionName.BackButton))
			{
				// The backpack's key, as in a race, goes to the inventory bag (no route leads to it).
				ShowBacklightIfNotActive(_inventoryBagBacklight, true);
			}
			else if (inputPlayer.GetButtonDown(Consts.Input.Action.LeftClue))
			{
				TapClue(_clue.left);
			}
			else if (inputPlayer.GetButtonDown(Consts.Input.Action.RightClue))
			{
				TapClue(_clue.right);
			}
		}

		/// <summary>
		/// A current backlight taken out of reach (a route helper locks or removes it) gives way
		/// to the first reachable backlight of the zone.
		/// </summary>
		private void Move(BaseBacklight next)
		{
			if (null == currentBacklight || !currentBacklight.isAccessible)
			{
				ShowAnyBacklight();
				return;
			}

			ShowCurrentBacklightOrGivenWithSound(next);
		}

		private void ShowAnyBacklight()
		{
			foreach (BaseBacklight backlight in _backlights.Values)
			{
				if (ShowBacklightIfNotActive(backlight, true))
				{
					return;
				}
			}
		}

		private static void TapClue(ClueSpeechBubble clue)
		{
			if (null != clue && clue.isShown)
			{
				clue.Hide(false);
			}
		}

		public override void Unlock()
		{
			base.Unlock();
			ShowBacklight();
		}
	}
}
