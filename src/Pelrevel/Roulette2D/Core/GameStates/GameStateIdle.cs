/*
 * Opens each round by resetting the game, showing the waiting panel and asking the server to join.
 * When the server answers with status 1, it waits the reported timLeft seconds using frame time
 * and asks again. A failed request retries after JoinRetryDelay, and any other status, or a player
 * who is not logged in, moves straight to betting.
 */
using Pelrevel.Roulette.Networking;
using Pelrevel.Utils.Logging;
using Pelrevel.Utils.StatePattern;
using Newtonsoft.Json.Linq;
using Proyecto26;
using UnityEngine;
using Logger = Pelrevel.Utils.Logging.Logger;

namespace Pelrevel.Roulette2D.Core.GameStates
{
    public class GameStateIdle : GameState
    {
        private const float JoinRetryDelay = 5f;

        private float _startDelay;
        private float _currentTime;

        /// <summary>
        /// While this is false, LogicUpdate does nothing; it is set only while a wait before the
        /// next join request is running.
        /// </summary>
        private bool _countdown;

        public GameStateIdle(Game game, StateMachine stateMachine) : base(game, stateMachine)
        {
        }

        public override void Enter()
        {
            _currentTime = 0f;
            
            Game.Init();
            Game.waitingPanel.SetActive(true);
            
            JoinGame();
            
            Logger.Log(this, "Entering Idle state.");
        }
        
        public override void LogicUpdate()
        {
            if (!_countdown)
            {
                return;
            }

            _currentTime += Time.deltaTime;

            // The flag is cleared before asking again, so only one request is sent per wait.
            if (_currentTime >= _startDelay)
            {
                _countdown = false;
                JoinGame();
            }
        }
        
        public override void Exit()
        {
            Game.waitingPanel.SetActive(false);
            
            Logger.Log(this, "Exiting Idle state.");
        }

        private void JoinGame()
        {
            if (NetworkHelper.IsLoggedIn)
            {
                NetworkHelper.JoinGame()
                    .Then(CheckIfJoinGameSucceeded)
                    .Catch(_ =>
                    {
                        // A failed or unreadable answer asks again after a wait.
                        _startDelay = JoinRetryDelay;
                        _currentTime = 0f;
                        _countdown = true;
                    });
            }
            else
            {
                _countdown = false;
                StateMachine.ChangeState(Game.BettingState);
            }
        }

        private void CheckIfJoinGameSucceeded(ResponseHelper response)
        {
            JObject jo = JObject.Parse(response.Text);

            // The status arrives as a string and is parsed to an integer; only 1 leads to another
            // wait.
            var status = int.Parse(jo.Value<string>("status"));
                    
            if (status == 1)
            {
                // The timLeft seconds also drive the on-screen timer, e.g. 12.5 makes both the
                // timer and the retry wait 12.5 seconds.
                _startDelay = jo.Value<float>("timLeft");
                Game.timer.StartTimer(_startDelay);
                _currentTime = 0f;
                _countdown = true;
            }
            else
            {
                _countdown = false;
                StateMachine.ChangeState(Game.BettingState);
            }
        }
    }
}
