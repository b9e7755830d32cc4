/*
 * Adds a delayed photo reward to each tornado life. The photo unlocks only if the tornado is still
 * alive and the race vehicle is in its Normal state when the timer fires.
 */
using SC.Math;
using DALRITRO.Utilities;
using TravelBook;
using UnityEngine;

namespace Weather
{
    public class RaceTornado : BaseTornado
    {
        #region Variables

        [SerializeField]
        private FloatReference _photoDelay = 10;


        /// <summary>
        /// The same timer is reused for every rebirth, and Run restarts it with the photo delay,
        /// which defaults to 10.
        /// </summary>
        private CooldownTimer _timer = new CooldownTimer();

        #endregion

        #region Actions

        #region Overrides of BaseTornado

        protected override void Born()
        {
            base.Born();

            _timer.Run(_photoDelay, false, true, TryUnlockPhoto);
        }

        #endregion


        #region Regular

        private void TryUnlockPhoto()
        {
            // The check happens when the timer fires, so a tornado that has died by then gives no
            // photo.
            if (_isAlive &&
                BaseRaceManager.I.vehicle.state == VehicleState.Normal)
            {
                TravelBookManager.I.UnlockPhoto(ContentName.ST_Photo_TornadoWeather, false);
            }
        }

        #endregion

        #endregion
    }
}
