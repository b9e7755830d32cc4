/*
 * Single-method contract whose OnReceive takes no arguments and returns nothing.
 */
namespace DALRITRO.Landings
{
    public interface LND_IGum
    {
        void OnReceive();
    }
}
