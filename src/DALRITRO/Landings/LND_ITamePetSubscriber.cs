/*
 * Subscriber contract: Init receives an LND_TamePetBase, and the appear and disappear callbacks
 * each get a float duration.
 */
namespace DALRITRO.Landings
{
    public interface LND_ITamePetSubscriber
    {
        void Init(LND_TamePetBase pet);
        void OnAppear(float duration);
        void OnDisappear(float duration);
    }
}
