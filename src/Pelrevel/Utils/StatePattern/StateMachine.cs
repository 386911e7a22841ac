/*
 * Holds the current State and, on each change, runs its Exit and then the next state's Enter.
 * Initialize must run first, since ChangeState calls Exit on CurrentState.
 */
namespace Pelrevel.Utils.StatePattern
{
    public class StateMachine
    {
        public State CurrentState { get; private set; }

        public void Initialize(State startingState)
        {
            CurrentState = startingState;
            startingState.Enter();
        }

        public void ChangeState(State newState)
        {
            CurrentState.Exit();
            CurrentState = newState;
            newState.Enter();
        }
    }
}
