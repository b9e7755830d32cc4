/*
 * Shows or hides the master menu's leave-race button and does nothing once the menu is destroyed.
 */
using DALRITRO.Utilities;

public static class RaceHelper
{
  public static void ShowLeaveRaceButton()
  {
    if(!MasterMenu.isDestroyed)
      MasterMenu.I.leaveRaceButton.state = true;
  }

  public static void HideLeaveRaceButton()
  {
    if(!MasterMenu.isDestroyed)
      MasterMenu.I.leaveRaceButton.state = false;
  }
}
