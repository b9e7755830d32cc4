namespace DALRITRO.Landings
{
    /// <summary>
    /// Story stages of the KCL landing, listed in play order.
    /// </summary>
    public enum KCL_SceneState
    {
        Arrival,
        Usual,
        BeforeBoss,
        Boss,
    }
}
