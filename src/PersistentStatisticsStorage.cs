using System;

/// <summary>
/// Save data of the lifetime statistics, stored in each save slot. Nothing reads or writes it yet, so it
/// holds no fields.
/// </summary>
[Serializable]
public class PersistentStatisticsStorage
{
}
