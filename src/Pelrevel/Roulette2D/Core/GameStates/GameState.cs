/*
 * Base for the round states, giving each one the Game it drives alongside the state machine passed
 * to State.
 */
using Pelrevel.Utils.Logging;
using Pelrevel.Utils.StatePattern;

namespace Pelrevel.Roulette2D.Core.GameStates
{
    public abstract class GameState : State
    {
        protected readonly Game Game;

        protected GameState(Game game, StateMachine stateMachine) : base(stateMachine)
        {
            Game = game;
        }
    }
}
