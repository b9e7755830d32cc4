/*
 * Three game modes: None is the default 0, then Hard 1 and Easy 2.
 */
namespace DALRITRO.Landings
{
    public enum XOGameMode
    {
        None,
        Hard,
        Easy,
    }
}
