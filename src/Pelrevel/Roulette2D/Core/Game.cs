/*
 * Wires the scene's roulette pieces together and runs each round as a state machine with idle,
 * betting, lock-in and results states. Start sets the balance and builds the states once. For a
 * logged-in player, it fetches the coin balance from the server before entering the idle state.
 * Update then forwards each frame to whichever state is current, and the states call back into
 * Init, SetActionActive, StartTimer and the public fields to drive the board, timer, data manager
 * and panels.
 */
using System.Linq;
using Pelrevel.Roulette.Networking;
using Pelrevel.Roulette.UI;
using Pelrevel.Roulette2D.Actions;
using Pelrevel.Roulette2D.Constants;
using Pelrevel.Utils.Logging;
using Pelrevel.Utils.StatePattern;
using Pelrevel.Roulette2D.Core.GameStates;
using Newtonsoft.Json.Linq;
using Proyecto26;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using Logger = Pelrevel.Utils.Logging.Logger;

namespace Pelrevel.Roulette2D.Core
{
    public class Game : MonoBehaviour
    {
        public MouseActions actionContainer;

        public GameDataManager dataManager;

        public Board board;

        public ResultsUIController resultsPage;

        public BallControl ballControl;

        public Timer timer;

        public GameObject waitingPanel;
        
        public GameObject optionsPanel;

        public Transform[] numbersList;

        public Wheel wheel;
        public CameraController cameraController;
        
        /// <summary>
        /// Seconds each betting phase lasts; together with lockInDuration it also sets the
        /// on-screen timer length.
        /// </summary>
        [SerializeField] private float bettingDuration = 40f;
        [FormerlySerializedAs("lockinDuration")] [SerializeField] private float lockInDuration = 10f;

        [SerializeField] private int startingWealth = 1000;

        public int StartingWealth => startingWealth;

        private StateMachine GameFlowSm { get; set; }

        public GameStateIdle IdleState { get; private set; }

        public GameStateBetting BettingState { get; private set; }

        public GameStateLockBets LockBetsState { get; private set; }

        public GameStateResults ResultsState { get; private set; }

        public AudioClip wheelSound;

        protected void Awake()
        {
            if (actionContainer == null)
            {
                Logger.LogError(this, "actionContainer not set!");
            }
            if (timer == null)
            {
                Logger.LogError(this, "timer not set!");
            }
            if (resultsPage == null)
            {
                Logger.LogError(this, "resultsPage not set!");
            }
            if (ballControl == null)
            {
                Logger.LogError(this, "ballControl not set!");
            }
            if (numbersList == null || numbersList.Length==0)
            {
                Logger.LogError(this, "numbersList not set!");
            }
            if (waitingPanel == null)
            {
                Logger.LogError(this, "waitingPanel not set!");
            }
            if (wheel == null)
            {
                Logger.LogError(this, "wheel not set!");
            }
        }

        protected void Start()
        {
            // Set before any request so the balance shows the local starting value; a logged-in
            // player's server coins replace it later.
            dataManager.TotalWealth = startingWealth;
            GameFlowSm = new StateMachine();
            // The states are created once and reused every round, so per-round fields have to be
            // reset in their Enter methods.
            IdleState = new GameStateIdle(this, GameFlowSm);
            BettingState = new GameStateBetting(this, GameFlowSm, bettingDuration);
            LockBetsState = new GameStateLockBets(this, GameFlowSm, lockInDuration);
            ResultsState = new GameStateResults(this, GameFlowSm);

            if (NetworkHelper.IsLoggedIn)
            {
                NetworkHelper.GetUserDetails()
                    .Then(res =>
                    {
                        JObject jo = JObject.Parse(res.Text);
                        // The user object is re-parsed from its string form before Coins is read.
                        jo = JObject.Parse(jo["user"].ToString());
                        
                        dataManager.TotalWealth = jo.Value<int>("Coins");

                        GameFlowSm.Initialize(IdleState);
                    })
                    .Catch(_ =>
                    {
                        // If the details request fails, the player is sent back to the main menu
                        // and no state is ever entered.
                        SceneManager.LoadScene(Scenes.MainMenuScene);
                    });
            }
            else
            {
                GameFlowSm.Initialize(IdleState);   
            }
        }

        protected void Update()
        {
            // Skips the update while CurrentState is null.
            GameFlowSm.CurrentState?.LogicUpdate();
        }
        
        /// <summary>
        /// Called by the idle state at the start of each round to clear bets, timer and round data
        /// and hide the betting and results UI.
        /// </summary>
        public void Init()
        {
            board.Init();
            timer.Init();
            dataManager.Init();
            
            actionContainer.gameObject.SetActive(false);
            resultsPage.gameObject.SetActive(false);
        }

        public void SetActionActive(bool flag)
        {
            actionContainer.gameObject.SetActive(flag);
        }

        public void StartTimer()
        {
            // One timer spans both phases, e.g. 40 + 10 = 50 seconds with the defaults.
            timer.StartTimer(bettingDuration+lockInDuration);
        }

        public Transform GetNumberTransform(int number)
        {
            // Example: 17 looks for an object named "N (17)"; no match makes the [0] index throw
            // IndexOutOfRangeException.
            var n = $"N ({number})";
            var num = numbersList.Where(x => x.gameObject.name.Equals(n)).ToArray()[0];

            return num ? num : null;
        }
    }
}
