/*
 * Neighbour sides are distinct bits 1, 2, 4 and 8, so they can be OR-combined; for example, Top
 * and Right give 5.
 */
namespace WaveFunctionCollapse
{
    public enum NeighbourType
    {
        Top = 1,
        Left = 2,
        Right = 4,
        Bottom = 8,
    }
}
