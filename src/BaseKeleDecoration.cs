/*
 * Base for Kele decorations: it accepts every surface, registers each instance with HideableHelper
 * when instantiated, and recycles itself on Hide unless it is already in the pool.
 */
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BaseKeleDecoration : BaseDecoration, IHideableItem
{
		public override void InitPrefab()
		{
		}


		public override bool CanSpawn(BaseSurface surface)
		{
				return true;
		}


		public override void OnInstantiate()
		{
				base.OnInstantiate();

				HideableHelper<BaseKeleDecoration>.Register(this);
		}


		public void Hide(float fromMoment)
		{
				if (!isInPool)
						Recycle();
		}
}
