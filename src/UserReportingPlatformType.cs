using System;
using UnityEngine;

/// <summary>
/// Two reporting platform kinds, Default and Async, marked Serializable.
/// </summary>
[Serializable]
public enum UserReportingPlatformType
{
    Default,
    Async,
}
