using UnityEngine;


/// <summary>
/// Reskinner kinds; Chu is the only member, with value zero.
/// </summary>
public enum ReskinnerType
{
    Chu
}
