/*
 * Holds the table after betting closes: it tells the timer lock-in has begun, then after
 * lockingDelay seconds of frame time hands over to the results state.
 */
using Pelrevel.Utils.Logging;
using Pelrevel.Utils.StatePattern;
using UnityEngine;

namespace Pelrevel.Roulette2D.Core.GameStates
{
    public class GameStateLockBets : GameState
    {
        private float _lockingDelay;
        private float _currentTime;

        public GameStateLockBets(Game game, StateMachine stateMachine, float lockinDelay) : base(game, stateMachine)
        {
            _lockingDelay = lockinDelay;
        }

        public override void Enter()
        {
            Game.timer.ReachedLockIn();
            
            // Reset on each entry because the same instance serves every round.
            _currentTime = 0;
        }

        public override void LogicUpdate()
        {
            _currentTime += Time.deltaTime;
            if (_currentTime >= _lockingDelay)
            {
                StateMachine.ChangeState(Game.ResultsState);
            }
        }
    }
}  
