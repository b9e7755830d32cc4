/*
 * Three obstacle categories, General, Usual and Quest, numbered zero to two.
 */
using UnityEngine;

public enum ObstacleCategory
{
    General,
    Usual,
    Quest,
}
