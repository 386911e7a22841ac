/*
 * Runs the results phase of a round: on Enter it points the camera at the wheel, starts the wheel
 * spinning with its sound, and sends the ball to the winning number's transform. When the ball
 * reports completion, the handler unhooks itself and waits one second, then winnings are summed,
 * credited, shown and posted. A second coroutine returns the camera to the main view, waits three
 * seconds, stops the wheel and changes to the idle state.
 */
using Logger = Pelrevel.Utils.Logging.Logger;
using System.Collections;
using System.Linq;
using Pelrevel.Roulette.Networking;
using CCS.SoundPlayer;
using UnityEngine;

namespace Pelrevel.Roulette2D.Core.GameStates
{
	public class GameStateResults : GameState
	{
		#region Constructor

		public GameStateResults(Game game, Pelrevel.Utils.StatePattern.StateMachine stateMachine) : base(game, stateMachine)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sums PayoutValue over all cells holding the winning number; a null or empty result gives
		/// 0. Two cells paying 35 and 17 give 52.
		/// </summary>
		private int GetWinningsFromCellList()
		{
			Cell[] winningCells = Game.board.GetCellsWithValue(Game.dataManager.WinningNumber);

			if (winningCells == null || winningCells.Length == 0)
			{
				return 0;
			}

			Logger.Log(this, $"winningCells count: {winningCells.Length}");
			return winningCells.Sum(t => t.PayoutValue);
		}

		/// <summary>
		/// Calculate winnings and update Total winnings
		/// </summary>
		private void CalculateWinnings()
		{
			Game.resultsPage.UpdateWinningNumber(Game.dataManager.WinningNumber);

			int winningsFromCellList = GetWinningsFromCellList();
			Game.dataManager.TotalWealth += winningsFromCellList;
			// Shows the net for the session, not the round: 1100 total minus 1000 at start
			// displays 100.
			Game.resultsPage.UpdateTotalWinnings(Game.dataManager.TotalWealth - Game.dataManager.WealthAtSessionStart);
			NetworkHelper.PostNewCreditTotal(Game.dataManager.TotalWealth);
		}

		private void ShowResultPanel()
		{
			CalculateWinnings();

			Game.resultsPage.gameObject.SetActive(true);
			Game.StartCoroutine(SwitchToIdle());
		}

		#endregion

		#region State Overrides

		public override void Enter()
		{
			Game.cameraController.SwitchToWheel();

			Game.ballControl.onMovementCompletedEvent.AddListener(OnMovementDone);
			Game.ballControl.StartMovement(Game.GetNumberTransform(Game.dataManager.WinningNumber));
			SoundManager.Instance.PlaySound(MixerPlayer.Wheel1, Game.wheelSound);
			Game.wheel.StartRotating();
		}

		public override void Exit()
		{
		}

		#endregion

		#region Listeners

		private void OnMovementDone()
		{
			// Unhooking first stops a later ball movement from firing this handler again.
			Game.ballControl.onMovementCompletedEvent.RemoveListener(OnMovementDone);

			Game.StartCoroutine(ShowResultsWithDelay());
		}

		#endregion

		#region Coroutines

		private IEnumerator ShowResultsWithDelay()
		{
			yield return new WaitForSeconds(1);
			ShowResultPanel();
		}


		private IEnumerator SwitchToIdle()
		{
			Game.cameraController.SwitchToMain();

			yield return new WaitForSeconds(3);

			Game.wheel.StopRotating();
			StateMachine.ChangeState(Game.IdleState);
		}

		#endregion
	}
}
