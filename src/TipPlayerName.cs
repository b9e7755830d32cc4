using UnityEngine;

/// <summary>
/// Tip targets Primary, Secondary, Auto or Neutral, valued zero to three.
/// </summary>
public enum TipPlayerName
{
    Primary,
    Secondary,
    Auto,
    Neutral
}
