/*
 * State contract with enter, exit and tick hooks.
 */
namespace Game
{
    public interface IEnemyState
    {
        void Enter();
        void Exit();
        void Tick();
    }
}
