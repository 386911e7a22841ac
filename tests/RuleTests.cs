// The rules that play rests on, each path once.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelrevel.Roulette.Networking.Responses;
using Pelrevel.Roulette2D.Constants;
using Pelrevel.Roulette2D.Core;
using UnityEngine;
using Xunit;
using static Roulette.Tests.World;

namespace Roulette.Tests
{
    public class RuleTests
    {
        [Fact]
        public void BoardFindsEveryCellANumberWinsOn()
        {
            LogOut();
            Load(Scenes.GameScene);
            var board = Find<Board>();

            // Seventeen cells win on 17: its straight, four splits, a street, four corners, two
            // six lines, and the column, dozen, colour, odd and low bets; the names are sorted so
            // the order is fixed.
            string[] names = board.GetCellsWithValue(17).Select(c => c.gameObject.name).OrderBy(n => n).ToArray();

            Assert.Equal(new[]
            {
                "1 to 18", "2nd 12", "Black", "Cell (17)", "Column (2)", "Corner (13/14/16/17)", "Corner (14/15/17/18)",
                "Corner (16/17/19/20)", "Corner (17/18/20/21)", "Odd", "Six Line (13-18)", "Six Line (16-21)",
                "Split (14/17)", "Split (16/17)", "Split (17/18)", "Split (17/20)", "Street (16-18)"
            }, names);
            // 37 is no pocket, and the answer is null rather than empty.
            Assert.Null(board.GetCellsWithValue(37));
        }

        [Fact]
        public void CellsPayTheirOddsWithTheStake()
        {
            LogOut();
            Load(Scenes.GameScene);
            var cells = UnityEngine.Object.FindObjectsOfType<Cell>();
            (string Cell, int Pays)[] table =
            {
                ("Cell (17)", 360), ("Split (17/20)", 180), ("Street (16-18)", 120), ("Trio (0/1/2)", 120),
                ("Corner (13/14/16/17)", 90), ("Six Line (13-18)", 60), ("Column (2)", 30), ("2nd 12", 30), ("Black", 20),
                ("Odd", 20), ("1 to 18", 20)
            };

            // Each cell gets 10, and PayoutValue includes the stake: 35 to 1 gives 360, 17 to 1
            // gives 180, 8 to 1 gives 90, and even money gives 20; pairing the value with the name
            // shows which cell failed.
            foreach ((string name, int pays) in table)
            {
                Cell cell = cells.Single(c => c.gameObject.name == name);
                cell.PlaceBet(10);
                Assert.Equal((name, pays), (name, cell.PayoutValue));
            }
        }

        [Fact]
        public void WealthRaisesItsEventOnlyOnAChangeAndInitKeepsTheRoundsStartAndDrawsFromZeroTo36()
        {
            var data = new GameObject("Data").AddComponent<GameDataManager>();
            int raised = 0;
            data.onTotalWealthUpdatedEvent.AddListener(_ => raised++);

            // Setting 100 a second time is no change and raises nothing; Init then marks 100 as
            // the session start, and the drop to 70 raises the second event.
            data.TotalWealth = 100;
            data.TotalWealth = 100;
            data.Init();
            data.TotalWealth -= 30;

            Assert.Equal(2, raised);
            Assert.Equal(100, data.WealthAtSessionStart);

            var drawn = new HashSet<int>();
            // 2000 draws miss a given number with odds of (36/37)^2000, about e^−55, so all 37
            // values from 0 to 36 should show.
            for (int i = 0; i < 2000; i++)
            {
                data.Init();
                drawn.Add(data.WinningNumber);
            }

            Assert.Equal(Enumerable.Range(0, 37), drawn.OrderBy(n => n));
        }

        [Fact]
        public void WinningHistoryStatusMustBeANumericString()
        {
            Assert.Equal(1, JsonConvert.DeserializeObject<WinningHistoryResponse>("{\"status\":\"1\"}").Status);
            // xUnit's Assert.Throws<Exception> passes only on that exact type, not a subclass, so
            // the bad status must fail with a plain Exception.
            Assert.Throws<Exception>(() => JsonConvert.DeserializeObject<WinningHistoryResponse>("{\"status\":\"one\"}"));
        }
    }
}
