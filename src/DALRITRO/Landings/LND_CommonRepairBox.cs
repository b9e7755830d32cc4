/*
 * Shows the repair box state as a sprite: Wait and Repair both use the repair sprite and Go uses
 * the go sprite, and each branch records the state in the base class field.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_CommonRepairBox : LND_BaseRepairBox
	{
		[SerializeField] private SpriteRenderer _spriteRenderer;

		[SerializeField] private Sprite _repairSprite;
		[SerializeField] private Sprite _goSprite;

		public override void SetState(LND_RepairBoxState state)
		{
			// Values outside these three cases change neither the state nor the sprite.
			switch(state)
			{
				case LND_RepairBoxState.Wait:
					OnWait();
					break;
				case LND_RepairBoxState.Repair:
					OnRepair();
					break;
				case LND_RepairBoxState.Go:
					OnGo();
					break;
			}
		}

		private void OnWait()
		{
			_state = LND_RepairBoxState.Wait;
			_spriteRenderer.sprite = _repairSprite;
		}

		private void OnRepair()
		{
			_state = LND_RepairBoxState.Repair;
			_spriteRenderer.sprite = _repairSprite;
		}

		private void OnGo()
		{
			_state = LND_RepairBoxState.Go;
			_spriteRenderer.sprite = _goSprite;
		}
	}
}
