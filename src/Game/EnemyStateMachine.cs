/*
 * Holds one current enemy state, calls its Exit and Enter around each switch, and forwards Tick to
 * it. Setting the state that is already active is ignored, so Enter does not run again.
 */
namespace Game
{
    public sealed class EnemyStateMachine
    {
        public IEnemyState CurrentState { get; private set; }

        public void SetState(IEnemyState newState)
        {
            if (ReferenceEquals(CurrentState, newState))
            {
                return;
            }

            CurrentState?.Exit();
            CurrentState = newState;
            CurrentState?.Enter();
        }

        public void Tick()
        {
            CurrentState?.Tick();
        }
    }
}
