/*
 * Four wolf states, with Random as the default 0 and BeforeChuchunya last at 3.
 */
namespace DALRITRO.Landings
{
    public enum NFL_WolfState
    {
        Random,
        Last,
        Guide,
        BeforeChuchunya,
    }
}
