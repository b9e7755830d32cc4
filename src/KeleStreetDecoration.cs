/*
 * Spawns the street handed out by KeleStreetManager at the decoration's point and recycles it when
 * the decoration goes back to the pool.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class KeleStreetDecoration : BaseKeleDecoration
{
		private Kele.KeleStreetManager _manager;

		private KeleStreet             _street;


		public override void OnInstantiate()
		{
				base.OnInstantiate();

				this._manager = UnitySemiSingleton<Kele.KeleStreetManager>.I;
		}


		public override void OnPush()
		{
				base.OnPush();

				// Unity null test: there is no street before the first spawn.
				if (this._street)
				{
						this._street.Recycle();
				}
		}


		public override void OnSpawn(Vector3 point)
		{
				base.OnSpawn(point);

				this._street = this._manager.street;

				this._street.Spawn(point);
		}
}
