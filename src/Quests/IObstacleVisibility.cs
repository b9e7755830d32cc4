/*
 * A single-method contract in which implementers provide Clear.
 */
namespace Quests {
    public interface IObstacleVisibility {
        void Clear();
    }
}
