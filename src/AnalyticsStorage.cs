using System;

/// <summary>
/// Save data of the analytics, stored in each save slot. Nothing reads or writes it yet, so it
/// holds no fields.
/// </summary>
[Serializable]
public class AnalyticsStorage
{
}
