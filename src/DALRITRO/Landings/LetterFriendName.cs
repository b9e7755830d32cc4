/*
 * Nine friend names take 0 to 8, so COUNT equals 9 and NONE sits past it at 10.
 */
namespace DALRITRO.Landings
{
    public enum LetterFriendName
    {
        Wolf,
        Crow,
        Deerman,
        PolarBear,
        WitchDoctor,
        Kele,
        Raimond,
        Mummy,
        Chu,
        COUNT,
        NONE,
    }
}
