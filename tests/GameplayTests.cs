// One short test for each thing the game does, through the example's scenes and actions.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Pelrevel.Roulette.Networking;
using Pelrevel.Roulette.UI;
using Pelrevel.Roulette2D.Constants;
using Pelrevel.Roulette2D.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Roulette.Tests.World;

namespace Roulette.Tests
{
    public class GameplayTests
    {
        [Fact]
        public void MainMenuOpensOnTheLoginPanel()
        {
            LogOut();
            Load(Scenes.MainMenuScene);

            Assert.True(Shown("Login Panel"));
            Assert.False(Shown("Home Panel"));
        }

        [Fact]
        public void RegisterCreatesTheAccountAndLogsIn()
        {
            StartServer();
            LogOut();
            Load(Scenes.MainMenuScene);

            Do("register ann@example.com Ann secret");
            Assert.True(NetworkHelper.IsLoggedIn);
            Assert.True(Shown("Home Panel"));

            // A second register with the same email, under another name, must not reach the home
            // panel.
            Do("register ann@example.com Ann2 secret");
            Assert.False(Shown("Home Panel"));
        }

        [Fact]
        public void LogInStoresTheTokenOnlyWithTheRightPassword()
        {
            StartServer();
            NewAccount("bob@example.com");
            LogOut();
            Load(Scenes.MainMenuScene);

            // A wrong password stores no token and leaves the login panel up.
            Do("login bob@example.com wrong");
            Assert.False(NetworkHelper.IsLoggedIn);
            Assert.True(Shown("Login Panel"));

            Do("login bob@example.com secret");
            Assert.True(NetworkHelper.IsLoggedIn);
            Assert.True(Shown("Home Panel"));
        }

        [Fact]
        public void AuthCodeOpensTheTableWithTheAccountsCoins()
        {
            StartServer();
            string token = NewAccount("cy@example.com");
            LogOut();
            Load(Scenes.MainMenuScene);

            Do("auth " + token);
            NetworkHelper.PostNewCreditTotal(1234);
            // The 0.1 s run lets the loaded scene's scripts start before TotalWealth is checked
            // against the 1234 just posted.
            Run(0.1f);

            Assert.Equal(1234, Find<GameDataManager>().TotalWealth);
        }

        [Fact]
        public void PlayTakesTheBalanceFromTheAccountOrGoesBackWithAnUnknownToken()
        {
            StartServer();
            NewAccount("di@example.com");
            Load(Scenes.MainMenuScene);
            Do("login di@example.com secret");
            NetworkHelper.PostNewCreditTotal(1500);

            Do("play");
            Run(0.1f);
            Assert.Equal(1500, Find<GameDataManager>().TotalWealth);
            Assert.Equal("₹ 1500", Find<Text>().text);

            // With an auth code the server does not know, the game scene gives up: no Game object
            // remains, and the menu's login panel is shown.
            NetworkHelper.LoginUsingAuthCode("unknown");
            Load(Scenes.GameScene);
            Run(0.1f);
            Assert.Null(Find<Game>());
            Assert.True(Shown("Login Panel"));
        }

        [Fact]
        public void JoinWaitsWhileTheServerSaysWaitThenBets()
        {
            StartServer(4, 2);
            Stopwatch serverClock = Stopwatch.StartNew();
            string token = NewAccount("ed@example.com");
            Load(Scenes.MainMenuScene);
            Do("login ed@example.com secret");
            // The sleep brings the time since StartServer to at least 2.3 s; Math.Max keeps the
            // wait from going negative when setup took longer.
            Thread.Sleep(Math.Max(0, 2300 - (int)serverClock.ElapsedMilliseconds));

            Do("play");
            Run(0.1f);
            Assert.True(Shown("Waiting Panel"));
            // The timer shows, in two digits, the whole seconds left until 4 s after the server
            // start: at 2.3 s elapsed, 4 − 2.3 = 1.7 rounds up to 2, shown as 02.
            Assert.Equal($"{Math.Ceiling(4 - serverClock.Elapsed.TotalSeconds):00}", Text("Timer Text"));

            // A refused join asks again after a wait.
            NetworkHelper.LoginUsingAuthCode("unknown");
            // With the unknown code the join is refused, yet 2.1 s later the waiting panel is
            // still up.
            Run(2.1f);
            Assert.True(Shown("Waiting Panel"));
            NetworkHelper.LoginUsingAuthCode(token);
            // With the real token back and the clock past 4.2 s, beyond the 4 s mark, the next
            // join can go through; Run is handed 6 s and the condition that the panel is gone.
            Thread.Sleep(Math.Max(0, 4200 - (int)serverClock.ElapsedMilliseconds));
            Run(6f, () => !Shown("Waiting Panel"));
            Assert.False(Shown("Waiting Panel"));
            Assert.True(Shown("Betting Camera"));
        }

        [Fact]
        public void BettingStakesThePickedChipWithinTheBalance()
        {
            LogOut();
            Load(Scenes.GameScene);

            Do("click Cell (17)");
            Assert.False(Shown("Cell (17) Chip"));

            // Chip 2 stakes 10 a click: two clicks put 20 on the cell and take the opening 1000
            // down to 980.
            Do("chip 2");
            Do("click Cell (17)");
            Do("click Cell (17)");
            Assert.Equal("20", Text("Cell (17) Chip"));
            Assert.Equal("₹ 980", Find<Text>().text);

            Do("click Chip 100");
            // Tiers puts 100 on each cell of its first group: 980 − 380 = 600 taken, which is six
            // cells at 100.
            Do("click Tiers");
            Assert.Equal(380, Find<GameDataManager>().TotalWealth);
            Assert.All(Find<AnnouncedBetCell>().cellsData[0].cells, c => Assert.Equal("100", Text(c.gameObject.name + " Chip")));

            // At 100 a click, three clicks on Red bring 380 down to 80; the fourth needs 100 and
            // is refused, so Red shows 300.
            Do("click Red");
            Do("click Red");
            Do("click Red");
            Do("click Red");
            Assert.Equal("300", Text("Red Chip"));
            Assert.Equal(80, Find<GameDataManager>().TotalWealth);
        }

        [Fact]
        public void TimersCountDownOverBettingAndLockIn()
        {
            LogOut();
            Load(Scenes.GameScene);
            var timer = Find<TimerWithNumberDisplay>();
            Assert.Equal("50", timer.text.text);

            // The image turns red between 39.9 s and 40.1 s, when about 10 of the 50 s remain.
            Run(39.9f);
            Assert.Equal(Color.white, timer.image.color);
            Run(0.2f);
            Assert.Equal(Color.red, timer.image.color);
            Run(10f);
            Assert.Equal("00", timer.text.text);

            var bar = new GameObject("Timer Bar").AddComponent<TimerBarUIController>();
            var image = bar.gameObject.AddComponent<Image>();
            // The bar is built by hand, so its private image field is set by reflection before
            // StartTimer.
            typeof(TimerBarUIController).GetField("image", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(bar, image);
            bar.StartTimer(10);
            Run(5f);
            Assert.InRange(image.fillAmount, 0.45f, 0.55f);
            Run(5.1f);
            Assert.Equal(0f, image.fillAmount);
        }

        [Fact]
        public void SpinSettlesTheBallInTheWinningPocket()
        {
            LogOut();
            Load(Scenes.GameScene);
            // After 49.5 s of betting, only the next second is captured from Console, where
            // Debug.Log writes in this setup; in that second the 50 s of betting end and the spin
            // starts.
            Run(49.5f);
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            Run(1f);
            Console.SetOut(console);

            Assert.True(Shown("Wheel Camera"));
            Assert.Contains("playing Wheel Spin on Wheel1", output.ToString());
            Assert.NotEqual(0f, Find<Wheel>().transform.eulerAngles.z);
            // Pockets are named after their number, so a winning number of 7 means the ball must
            // end under N (7).
            string pocket = $"N ({Find<GameDataManager>().WinningNumber})";
            Run(30f, () => Find<BallControl>().transform.parent.name == pocket);
            Assert.Equal(pocket, Find<BallControl>().transform.parent.name);
        }

        [Fact]
        public void ResultsPayTheWinningBetsAndPostTheBalance()
        {
            StartServer();
            NewAccount("fay@example.com");
            Load(Scenes.MainMenuScene);
            Do("login fay@example.com secret");
            Do("play");
            Run(0.1f);
            // Zero wins: its straight pays, red and black lose.
            int number = 0;
            // The drawn number is forced to 0 by reflection after the play frame, so the round
            // settles on the bets placed below.
            typeof(GameDataManager).GetProperty(nameof(GameDataManager.WinningNumber)).SetValue(Find<GameDataManager>(), number);
            Do("chip 2");
            Do($"click Cell ({number})");
            Do("click Red");
            Do("click Black");

            Run(80f, () => Shown("Results Panel"));
            Assert.Equal($"Winning Number: {number}", Text("Winning Text"));
            // Chip 2 puts 10 on each of three bets; the straight on 0 pays 360 with its stake, and
            // 360 minus the 30 staked gives 330, so the posted coins are 1000 + 330 = 1330.
            Assert.Equal("Earnings this session: 330", Text("Earning Text"));
            int coins = 0;
            // The assertion right after reads coins, so it relies on Then having run its callback
            // by then.
            NetworkHelper.GetUserDetails().Then(r => coins = JObject.Parse(r.Text)["user"].Value<int>("Coins"));
            Assert.Equal(1330, coins);

            // Five more seconds start the next round: the betting camera is back and the old chip
            // is cleared.
            Run(5f);
            Assert.True(Shown("Betting Camera"));
            Assert.False(Shown($"Cell ({number}) Chip"));
        }

        [Fact]
        public void NetworkPanelIsShownWhileARequestRuns()
        {
            StartServer();
            Load(Scenes.MainMenuScene);
            LogOut();
            Load(Scenes.GameScene);
            bool shownDuring = false;
            Action look = () => shownDuring = Shown("Network Panel");
            NetworkHelper.OnRequestStartedEvent.AddListener(look);

            NetworkHelper.GetWinningHistory();
            // The event on NetworkHelper is static, so the listener is removed at once to keep it
            // out of other tests.
            NetworkHelper.OnRequestStartedEvent.RemoveListener(look);

            Assert.True(shownDuring);
            Assert.False(Shown("Network Panel"));
        }

        [Fact]
        public void WinningHistoryHoldsTheServersNumbers()
        {
            StartServer(0.2, 0.1);
            // The 500 ms wait comes before the request, which must then return at least two
            // numbers on record.
            Thread.Sleep(500);

            long[] numbers = null;
            long status = 0;
            // Then must set both values before the asserts read them; status stays 0 if it never
            // runs.
            NetworkHelper.GetWinningHistory().Then(r => (numbers, status) = (r.WinningNumberData, r.Status));

            Assert.Equal(1, status);
            Assert.True(numbers.Length >= 2);
            Assert.All(numbers, n => Assert.InRange(n, 0, 36));
        }
    }
}
