/*
 * Base class for a state run by StateMachine, with empty lifecycle hooks for subclasses to
 * override and a reference to the owning machine for requesting transitions.
 */
namespace Pelrevel.Utils.StatePattern
{
    public abstract class State
    {
        protected readonly StateMachine StateMachine;

        protected State(StateMachine stateMachine)
        {
            this.StateMachine = stateMachine;
        }

        public virtual void Enter()
        {
        }

        public virtual void LogicUpdate()
        {
        }

        public virtual void PhysicsUpdate()
        {
        }

        public virtual void Exit()
        {
        }
    }
}
