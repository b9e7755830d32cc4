/*
 * Main scene input zone. Input runs only when no master menu claims it and the zone is unlocked.
 * The active backlight gets first chance, then left and right move along routes. The zone locks
 * when the Bossanova outro starts and whenever any artefact appears. It unlocks when the jar
 * appears or when a non-jar artefact is confirmed. Each such unlock re-locks every backlight
 * collected so far, rebuilds the left and right routes and shows the first accessible backlight.
 * Opening the inventory hides the current backlight's tip, and closing it restores the tip.
 */
using System.Collections.Generic;

public class SWE_WorldZone : InputZone
{
  /// <summary>
  /// The list holds the backlight current at each artefact interaction. Unlock unlocks backlights
  /// again, so every entry is re-locked after each unlock.
  /// </summary>
  private List<BaseBacklight> _lockedBacklights = new List<BaseBacklight>();

//  PROPERTIES

  public override ZoneName zoneName => ZoneName.World;

//  UNITY

  protected override void OnDestroy()
  {
    base.OnDestroy();
    Unsubscribe();
  }

//  INIT

  public override void Init(InputZoneManager owner)
  {
    base.Init(owner);
    Subscribe();
  }

//  PUBLIC METHODS

  public override void UpdateInput()
  {
    // The master menu check comes before the lock check, so it runs even while the zone is locked.
    if (CheckMasterMenuForAllInputPlayers())
    {
      return;
    }

    if (!isUnlocked)
    {
      return;
    }

    if (currentBacklight != null && currentBacklight.isActive)
    {
      if (currentBacklight.UpdateInput(inputPlayer))
      {
        return;
      }
    }

    if (inputPlayer.left)
    {
      Input_Left();
      return;
    }

    if (inputPlayer.right)
    {
      Input_Right();
      return;
    }
  }

//  INPUT

  private void Input_Left()
  {
    ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.left);
  }

  private void Input_Right()
  {
    ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.right);
  }

  private void UnlockZoneOnArtefactInteraction()
  {
    Unlock();
    // Unlock runs first, so the backlights it unlocks are locked again on the next line.
    _lockedBacklights.Add(currentBacklight);
    LockBacklightOnInstalledArtefacts();
    // Routes are rebuilt after locking, so they reflect current accessibility.
    UpdateRoutes();
    ShowAnyBacklight();
  }

  private void LockBacklightOnInstalledArtefacts()
  {
    for (int i = 0; i < _lockedBacklights.Count; i++)
    {
      _lockedBacklights[i].Lock();
    }
  }

  private void ShowAnyBacklight()
  {
    // This shows the first accessible backlight in array order.
    foreach (BaseBacklight backlight in _persistentBacklights)
    {
      if (backlight.isAccessible)
      {
        ShowBacklight(backlight);
        break;
      }
    }
  }

//  STATE MANAGE

  public override void Lock()
  {
    base.Lock();
    LockBacklights();
  }

  public override void Unlock()
  {
    base.Unlock();
    UnlockBacklights();
    ShowBacklight();
  }

//  UTILS

  private void UpdateRoutes()
  {
    for (int i = 0, len = _persistentBacklights.Length; i < len; i++)
    {
      BacklightRoute route = _persistentBacklights[i].route;
      // With backlights 0-4 and 2 inaccessible, 1's right becomes 3 and 3's left becomes 1. Index
      // 0 looks left from -1 and gets null.
      route.left = GetAccessibleBacklight(i - 1, reverse: true);
      route.right = GetAccessibleBacklight(i + 1);
    }
  }

  private BaseBacklight GetAccessibleBacklight(int index, bool reverse = false)
  {
    int i = index;
    while (i < _persistentBacklights.Length)
    {
      // Leftward searches reach -1 inside the loop, and this check ends them with null.
      if (i < 0 || i >= _persistentBacklights.Length)
      {
        return null;
      }

      BaseBacklight backlight = _persistentBacklights[i];
      if (backlight.isAccessible)
      {
        return backlight;
      }

      i += reverse ? -1 : 1;
    }

    return null;
  }

//  SUBSCRIPTIONS

  private void Subscribe()
  {
    SWE_ArtefactManager.artefactConfirmed += OnArtefactConfirmed;
    SWE_ArtefactManager.artefactAppeared += OnArtefactAppeared;
    SWE_Bossanova.onBossanovaOutroStarted += OnBossanovaOutroStarted;
    SWE_Inventory.onStateChanged += OnInventoryOpened;
  }

  private void Unsubscribe()
  {
    SWE_ArtefactManager.artefactConfirmed -= OnArtefactConfirmed;
    SWE_ArtefactManager.artefactAppeared -= OnArtefactAppeared;
    SWE_Bossanova.onBossanovaOutroStarted -= OnBossanovaOutroStarted;
    SWE_Inventory.onStateChanged -= OnInventoryOpened;
  }

//  SUBSCRIPTION HANDLERS

  private void OnBossanovaOutroStarted(bool isWin)
  {
    Lock();
  }

  /// <summary>
  /// Every artefact locks the zone on appearing. Only the jar unlocks again immediately. Others
  /// wait for confirmation.
  /// </summary>
  private void OnArtefactAppeared(ArtName art)
  {
    Lock();

    if (art == ArtName.Jar)
    {
      UnlockZoneOnArtefactInteraction();
    }
  }

  private void OnArtefactConfirmed(ArtName art)
  {
    if (art != ArtName.Jar)
    {
      UnlockZoneOnArtefactInteraction();
    }
  }

  private void OnInventoryOpened(bool isOpened)
  {
    if (isOpened)
    {
      currentBacklight.DisableTip();
    }
    else
    {
      currentBacklight.EnableTip();
    }
  }
}
