/*
 * Two adjacency axes with explicit values: Vertical is 0 and Horizontal is 1.
 */
namespace WaveFunctionCollapse
{
    public enum AdjacencyType
    {
        Vertical = 0,
        Horizontal = 1,
    }
}
