/*
 * Reporter contract with one parameterless Report method.
 */
namespace Statistics
{
    public interface IStatisticsReporter
    {
        void Report();
    }
}
