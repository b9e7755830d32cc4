/*
 * Registers a static method for Unity to call before the first scene loads; the static constructor
 * also calls it when the class is first used.
 */
using UnityEngine;

public static class CultureInfoInitializer
{
    static CultureInfoInitializer()
    {
        InitCultureInfo();
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void InitCultureInfo()
    {

    }
}
