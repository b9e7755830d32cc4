/*
 * A rain glow that starts hidden and exposes SetRainState publicly so other code can drive it.
 */
using UnityEngine;

public class SlaveRainGlow : BaseRainGlow
{
  public override void Init()
  {
    base.Init();

    _rainGlowSprite.enabled = false;
  }

  public new void SetRainState(bool state)
  {
    base.SetRainState(state);
  }
}
