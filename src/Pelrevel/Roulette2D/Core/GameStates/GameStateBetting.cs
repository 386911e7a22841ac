/*
 * Runs the betting window. On entry it shows the betting controls and listens to chip, cell and
 * announced-bet selections, and each valid placement puts chips on the board and deducts them from
 * the balance. After bettingTime seconds of accumulated frame time it moves to the lock-in state,
 * and Exit hides the controls and removes the listeners.
 */
using Pelrevel.Roulette2D.Actions;
using Pelrevel.Utils.Logging;
using Pelrevel.Utils.StatePattern;
using UnityEngine;
using Logger = Pelrevel.Utils.Logging.Logger;

namespace Pelrevel.Roulette2D.Core.GameStates
{
    public class GameStateBetting : GameState {
        private readonly float _bettingTime;
        private float _currentTime;
        private Bet _selectedBet;
        public GameStateBetting(Game game, StateMachine stateMachine, float bettingTime) : base(game, stateMachine)
        {
            _bettingTime = bettingTime;
        }

        public override void Enter()
        {
            Game.cameraController.SwitchToBetting();

            // The chosen chip is cleared each round, so a chip must be picked again before any bet
            // is accepted.
            _selectedBet = null;
            
            Game.SetActionActive(true);
            
            _currentTime = 0;

            // These are added on every Enter and removed in Exit; without the removal, handlers
            // would pile up and fire several times per click in later rounds.
            Game.actionContainer.onBetSelectedEvent.AddListener(OnBetSelected);
            Game.actionContainer.onCellSelectedEvent.AddListener(OnPlaceBet);
            Game.actionContainer.onAnnouncedBetCellSelectedEvent.AddListener(OnPlaceAnnouncedBet);
            
            Logger.Log(this, "Entering Betting state.");
            // The timer covers betting plus lock-in, while this state counts only the betting
            // part.
            Game.StartTimer();
        }

        public override void Exit()
        {
            Game.SetActionActive(false);
            
            Game.actionContainer.onBetSelectedEvent.RemoveListener(OnBetSelected);
            Game.actionContainer.onCellSelectedEvent.RemoveListener(OnPlaceBet);
            Game.actionContainer.onAnnouncedBetCellSelectedEvent.RemoveListener(OnPlaceAnnouncedBet);
            
            Logger.Log(this, "Exiting Betting state.");
        }

        public override void LogicUpdate()
        {
            _currentTime += Time.deltaTime;
            if (_currentTime >= _bettingTime)
            {
                StateMachine.ChangeState(Game.LockBetsState);
            }
        }

        private void OnBetSelected(Bet bet)
        {
            _selectedBet = bet;
            Logger.Log(this, $"Selected bet of {_selectedBet.Value}");
        }
        
        private void OnPlaceBet(CellSelectedEventData selectedCellData)
        {
            if(_selectedBet==null)
            {
                Logger.Log(this, "No bet selected.");
                return;
            }

            // A bet equal to the whole balance is allowed, e.g. 50 on a balance of 50 leaves 0.
            if (Game.dataManager.TotalWealth - _selectedBet.Value < 0)
            {
                Logger.Log(this, "Betting value  more than total wealth.");
                return;
            }
            Logger.Log(this, $"Placing bet of {_selectedBet.Value} on {selectedCellData.Cell.Value} at {selectedCellData.Position}");
            
            selectedCellData.Cell.PlaceBet(_selectedBet.Value);

            Game.dataManager.TotalWealth -= _selectedBet.Value;
        }

        private void OnPlaceAnnouncedBet(AnnouncedBetCell cell)
        {
            if(_selectedBet==null)
            {
                Logger.Log(this, "No bet selected.");
                return;
            }

            // The whole announced bet is checked up front, e.g. 7 chips of 5 need 35, so it is
            // placed entirely or not at all.
            if (Game.dataManager.TotalWealth - _selectedBet.Value * cell.NumberOfChips < 0)
            {
                Logger.Log(this, "Betting value  more than total wealth.");
                return;
            }
            
            Logger.Log(this, $"Placing bet of {_selectedBet.Value} on {cell.type}");
            
            cell.PlaceBets(_selectedBet.Value);

            Game.dataManager.TotalWealth -= cell.NumberOfChips*_selectedBet.Value;
        }
    }
}    
