/*
 * Final state with no behaviour; once entered, no state logic runs.
 */
namespace Game
{
    public sealed class EnemyDeadState : IEnemyState
    {
        public void Enter() {}

        public void Exit() {}

        public void Tick() { }
    }
}
