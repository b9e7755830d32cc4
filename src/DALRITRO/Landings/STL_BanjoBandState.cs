/*
 * Four banjo band states; Free is the default 0 and Absent is last at 3.
 */
namespace DALRITRO.Landings
{
    public enum STL_BanjoBandState
    {
        Free,
        Sleep,
        Song,
        Absent,
    }
}
