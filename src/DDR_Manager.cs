/*
 * Race manager that adds one rule to the usual race: when a battery goes unused, it unlocks the
 * battery travel-book photo unless it is evening. It subscribes during init and unsubscribes after
 * the base teardown.
 */
using TravelBook;
using Weather;
using DALRITRO.Utilities;

public class DDR_Manager : BaseUsualRaceManager
{
    #region Overrides
    protected override void InitInternal()
    {
        base.InitInternal();

        Subscribe();
    }

    protected override void OnDestroyInternal()
    {
        base.OnDestroyInternal();

        Unsubscribe();
    }
    #endregion

    #region Event Handlers
    private void OnBatteryUnuse()
    {
        DayPart dayPart = _weatherController.dayPartHandler.currentDayPart;

        // In the evening day part nothing is unlocked; any other day part unlocks the photo.
        if (DayPart.Evening == dayPart)
        {
            return;
        }

        TravelBookManager.I.UnlockPhoto(ContentName.DD_Photo_Battery, false);
    }
    #endregion

    #region Subscription
    private void Subscribe()
    {
        BatteryModificator.onUnuse += OnBatteryUnuse;
    }

    private void Unsubscribe()
    {
        BatteryModificator.onUnuse -= OnBatteryUnuse;
    }
    #endregion
}
