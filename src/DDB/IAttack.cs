/*
 * Attack contract: Run starts it, isRunning reports progress, and wait exposes its wait setting.
 */
namespace DDB {
    public interface IAttack {
        AttackWait wait { get; }
        bool isRunning { get; }
        void Run();
    }
}
