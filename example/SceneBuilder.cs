// The two scenes as a Unity scene file would hold them: the objects, their components, the serialized
// values that src/ looks up and the inspector's event wiring, built in code. No art: nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelrevel.Roulette.UI;
using Pelrevel.Roulette2D.Actions;
using Pelrevel.Roulette2D.Constants;
using Pelrevel.Roulette2D.Core;
using Pixelplacement;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Roulette.Example
{
    public static class SceneBuilder
    {
        /// <summary>
        /// The red pockets. Each straight cell's flag is true only for these numbers, so 0 gets
        /// false.
        /// </summary>
        private static readonly int[] RedNumbers = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };

        // The pockets round a European wheel, clockwise from zero.
        private static readonly int[] WheelOrder =
        {
            0, 32, 15, 19, 4, 21, 2, 25, 17, 34, 6, 27, 13, 36, 11, 30, 8, 23, 10, 5, 24, 16, 33, 1, 20, 14, 31, 9,
            22, 18, 29, 7, 28, 12, 35, 3, 26
        };

        /// <summary>
        /// Ties each scene name to the method that builds its objects.
        /// </summary>
        public static void Register()
        {
            SceneManager.AddScene(Scenes.MainMenuScene, BuildMainMenu);
            SceneManager.AddScene(Scenes.GameScene, BuildGameScene);
        }

        /// <summary>
        /// The panels and the controllers' fields go in by reflection, as the inspector would set
        /// them. The controllers' events are joined to the menu's handlers in code.
        /// </summary>
        private static void BuildMainMenu()
        {
            var menu = Add<MainMenuController>("Main Menu");
            GameObject loginPanel = New("Login Panel"), homePanel = New("Home Panel"), registerPanel = New("Register Panel");
            Set(menu, "loginPanel", loginPanel);
            Set(menu, "homePanel", homePanel);
            Set(menu, "registerPanel", registerPanel);

            var login = loginPanel.AddComponent<LoginController>();
            Set(login, "username", Add<TMP_InputField>("Username", loginPanel));
            Set(login, "password", Add<TMP_InputField>("Password", loginPanel));
            login.onLoginEvent.AddListener(menu.OnLogin);

            var register = registerPanel.AddComponent<RegisterUIController>();
            Set(register, "emailField", Add<TMP_InputField>("Email", registerPanel));
            Set(register, "displayNameField", Add<TMP_InputField>("Display Name", registerPanel));
            Set(register, "passwordField", Add<TMP_InputField>("Register Password", registerPanel));
            register.onRegisterUserEvent.AddListener(menu.OnRegisterUser);

            var netSync = Add<NetSyncUIController>("Network Activity");
            Set(netSync, "panel", New("Network Panel", netSync.gameObject));
            Add<Boot>("Boot");
        }

        private static void BuildGameScene()
        {
            // Built first, so that its Start has shown the main camera before the round switches cameras.
            var cameraController = Add<CameraController>("Camera Controller");
            // Each camera sits on its own object, which the controller receives as a GameObject.
            Set(cameraController, "mainCamera", Add<Camera>("Main Camera").gameObject);
            Set(cameraController, "bettingCamera", Add<Camera>("Betting Camera").gameObject);
            Set(cameraController, "wheelCamera", Add<Camera>("Wheel Camera").gameObject);

            // Game's public fields are assigned directly, while private serialized fields go
            // through Set.
            var game = Add<Game>("Game");
            game.cameraController = cameraController;
            game.actionContainer = Add<MouseActions>("Mouse Actions");
            game.dataManager = Add<GameDataManager>("Game Data");
            game.board = BuildBoard();
            game.waitingPanel = New("Waiting Panel");
            game.optionsPanel = New("Options Panel");
            game.wheelSound = new AudioClip("Wheel Spin");

            game.resultsPage = Add<ResultsUIController>("Results Panel");
            Set(game.resultsPage, "winningText", Add<TMP_Text>("Winning Text", game.resultsPage.gameObject));
            Set(game.resultsPage, "earningText", Add<TMP_Text>("Earning Text", game.resultsPage.gameObject));

            var timer = Add<TimerWithNumberDisplay>("Timer");
            timer.text = Add<TMP_Text>("Timer Text", timer.gameObject);
            timer.image = Add<Image>("Timer Image", timer.gameObject);
            game.timer = timer;

            var wealth = New("Wealth");
            // The Wealth object carries both the Text and the WealthUIController, whose UpdateText
            // hears each change of total wealth.
            wealth.AddComponent<Text>();
            game.dataManager.onTotalWealthUpdatedEvent.AddListener(wealth.AddComponent<WealthUIController>().UpdateText);

            var chipBar = Add<BetUIController>("Chip Bar");
            // Five chips, of values 1, 5, 10, 25 and 100, sit in a row at y = -8, two units apart;
            // the chip at index 3 is Chip 25 at (6, -8). Each has a collider, a Bet holding its
            // value and a label at the same point.
            Set(chipBar, "images", new[] { 1, 5, 10, 25, 100 }.Select((value, i) =>
            {
                var chip = Add<Image>($"Chip {value}", chipBar.gameObject, 2 * i, -8);
                chip.gameObject.AddComponent<BoxCollider2D>();
                var bet = chip.gameObject.AddComponent<Bet>();
                Set(bet, "value", value);
                Set(bet, "text", Add<TMP_Text>($"Chip {value} Label", chip.gameObject, 2 * i, -8));
                return chip;
            }).ToArray());

            // The wheel's pockets round its pivot, the ball's track round them.
            game.wheel = Add<Wheel>("Wheel", null, 40, 0);
            // Gives point i of `of` points spread evenly on a circle of the given radius round
            // (40, 0), the wheel's position, starting at the top and going clockwise. Round(18,
            // 72, 4) is at angle π/2, which gives (44, 0).
            Vector3 Round(int i, int of, float radius) => new Vector3(40 + radius * MathF.Sin(i * 2 * MathF.PI / of),
                radius * MathF.Cos(i * 2 * MathF.PI / of), 0);
            // The pockets lie at radius 3 in WheelOrder's order, so numbersList[i] is the i-th
            // pocket clockwise from zero. numbersList[1] is N (32), at about (40.51, 2.96).
            game.numbersList = WheelOrder.Select((n, i) => New($"N ({n})", game.wheel.gameObject, Round(i, 37, 3)).transform)
                .ToArray();
            var track = Add<Spline>("Ball Track", game.wheel.gameObject);
            // The 72 anchors lie at radius 4, outside the pockets, and the spline closes back from
            // the last anchor to the first.
            track.anchors = Enumerable.Range(0, 72).Select(i => Round(i, 72, 4)).ToArray();

            // One lap a second, with the code's drag and number of laps.
            game.ballControl = Add<BallControl>("Ball", game.wheel.gameObject, track.anchors[0]);
            // The ball starts at anchors[0], (40, 4), the top of its track.
            Set(game.ballControl, "spline", track);
            Set(game.ballControl, "maxLoopSpeed", 1f);
            Set(game.ballControl, "maxFollowSpeed", 2f);
            Set(game.ballControl, "minFollowSpeed", 2f);
        }

        // The European table: numbers in 12 streets of 3 rows, two units apart, with the outside bets below.
        private static Board BuildBoard()
        {
            var board = Add<Board>("Board");
            // Numbers run up the rows of a street and then on to the next street: n = 17 is in
            // street 16 / 3 = 5 and row 16 % 3 = 1, so it sits at (10, 2). Zero sits left of the
            // first street, at the middle row's height.
            Vector3 At(int n) => n == 0 ? new Vector3(-2, 2, 0) : new Vector3((n - 1) / 3 * 2, (n - 1) % 3 * 2, 0);
            // Straight cells are 1 by 1. Zero's cell is 5 high so that it spans all three rows,
            // from y = -0.5 to 4.5.
            Cell[] straight = Enumerable.Range(0, 37)
                .Select(n => NewCell($"Cell ({n})", PayoutTypes.Straight, At(n), 1, n == 0 ? 5 : 1)).ToArray();
            // For each number, holds the edge bets that include it. Edge fills these lists, and
            // each straight cell gets its list only after every edge exists.
            var neighbours = Enumerable.Range(0, 37).Select(_ => new List<Cell>()).ToArray();

            // A bet on the edges between cells sits where they meet; beside zero, level with its other numbers.
            Cell Edge(PayoutTypes type, params int[] numbers)
            {
                // Zero is counted at the height of the other numbers, not at its own y of 2. So
                // Split (0/1) lies at (-1, 0) and Trio (0/1/2) at (-2/3, 1), while a corner such
                // as 1/2/4/5 lies at (1, 1).
                float row = numbers.Where(n => n != 0).Average(n => At(n).y);
                Vector3 middle = numbers.Aggregate(default(Vector3), (sum, n) => sum + (n == 0 ? new Vector3(-2, row, 0) : At(n))) *
                    (1f / numbers.Length);
                // Names such as Split (5/8) are what the Tiers cells are looked up by below. These
                // cells keep the default size of 0.8.
                Cell cell = NewCell($"{type} ({string.Join("/", numbers)})", type, middle);
                foreach (int n in numbers)
                {
                    neighbours[n].Add(cell);
                }

                return cell;
            }

            var edges = new List<Cell>();
            // Each number adds only the bets with its higher neighbours, so none is made twice.
            // That means splits with 0 for 1 to 3, the trios 0/1/2 and 0/2/3, a split to the next
            // street up to 33, a split within the street unless n ends a street, and a corner with
            // both. The result is 60 splits, 2 trios and 22 corners, 84 edge cells in all.
            for (int n = 1; n <= 36; n++)
            {
                if (n <= 3)
                {
                    edges.Add(Edge(PayoutTypes.Split, 0, n));
                }

                if (n <= 2)
                {
                    edges.Add(Edge(PayoutTypes.Trio, 0, n, n + 1));
                }

                if (n <= 33)
                {
                    edges.Add(Edge(PayoutTypes.Split, n, n + 3));
                }

                if (n % 3 != 0)
                {
                    edges.Add(Edge(PayoutTypes.Split, n, n + 1));
                }

                if (n % 3 != 0 && n <= 32)
                {
                    edges.Add(Edge(PayoutTypes.Corner, n, n + 1, n + 3, n + 4));
                }
            }

            for (int n = 0; n <= 36; n++)
            {
                Set(straight[n], "flag", RedNumbers.Contains(n));
                Set(straight[n], "neighbours", new CellCollection { Value = neighbours[n].ToArray() });
            }

            // Makes a cell below the table at y = -1.5 that covers first to first + count - 1, for
            // example Street (4-6).
            Cell Line(string name, PayoutTypes type, int first, int count, float x) =>
                Numbers(NewCell($"{name} ({first}-{first + count - 1})", type, new Vector3(x, -1.5f, 0)),
                    Enumerable.Range(first, count));
            Cell Range(string name, PayoutTypes type, int min, int max, float x, float y, float width)
            {
                Cell cell = NewCell(name, type, new Vector3(x, y, 0), width, 1);
                Set(cell, "minValue", min);
                Set(cell, "maxValue", max);
                return cell;
            }

            Set(board, "straightCells", straight);
            Set(board, "edgeCells", edges.ToArray());
            // Street s covers 3s + 1 to 3s + 3 under its own column, at x = 2s. Six line s covers
            // 3s + 1 to 3s + 6 at x = 2s + 1, between two streets, so there are 11 of them; s = 0
            // gives Six Line (1-6) at x = 1.
            Set(board, "streetCells", Enumerable.Range(0, 12).Select(s => Line("Street", PayoutTypes.Street, 3 * s + 1, 3, 2 * s)).ToArray());
            Set(board, "sixLaneCells", Enumerable.Range(0, 11).Select(s => Line("Six Line", PayoutTypes.SixLane, 3 * s + 1, 6, 2 * s + 1)).ToArray());
            // Each dozen is 7 wide under its four streets, centred at x = 3, 11 and 19. The two
            // halves and the four even-money cells share the row at y = -5.5.
            Set(board, "rangeCells", new[]
            {
                Range("1st 12", PayoutTypes.Dozens, 1, 12, 3, -3.5f, 7), Range("2nd 12", PayoutTypes.Dozens, 13, 24, 11, -3.5f, 7),
                Range("3rd 12", PayoutTypes.Dozens, 25, 36, 19, -3.5f, 7), Range("1 to 18", PayoutTypes.LowHig, 1, 18, 1, -5.5f, 3),
                Range("19 to 36", PayoutTypes.LowHig, 19, 36, 21, -5.5f, 3)
            });
            Set(board, "evenCell", NewCell("Even", PayoutTypes.OddEven, new Vector3(5, -5.5f, 0), 3, 1));
            Set(board, "redCell", NewCell("Red", PayoutTypes.RedBlack, new Vector3(9, -5.5f, 0), 3, 1));
            Set(board, "blackCell", NewCell("Black", PayoutTypes.RedBlack, new Vector3(13, -5.5f, 0), 3, 1));
            Set(board, "oddCell", NewCell("Odd", PayoutTypes.OddEven, new Vector3(17, -5.5f, 0), 3, 1));
            // Column r sits right of the last street at x = 24, level with row r - 1, and holds
            // every number 3s + r, so Column (1) is 1, 4, …, 34.
            Set(board, "rowCells", Enumerable.Range(1, 3).Select(r => Numbers(NewCell($"Column ({r})", PayoutTypes.Columns,
                new Vector3(24, 2 * r - 2, 0), 1, 1), Enumerable.Range(0, 12).Select(s => 3 * s + r))).ToArray());

            // Tiers is a 2 by 2 cell at (28, 2). Its one data entry holds six splits found by name
            // among the edges, and the edge loop makes each of those names.
            var tiers = Add<AnnouncedBetCell>("Tiers", null, 28, 2);
            tiers.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            tiers.type = AnnouncedBetCell.Types.Tiers;
            tiers.cellsData = new[]
            {
                new AnnouncedBetCell.AnnouncedBetCellData
                {
                    cells = new[] { "5/8", "10/11", "13/16", "23/24", "27/30", "33/36" }
                        .Select(pair => edges.First(c => c.gameObject.name == $"Split ({pair})")).ToArray()
                }
            };
            return board;
        }

        private static Cell Numbers(Cell cell, IEnumerable<int> numbers)
        {
            Set(cell, "streetValues", new IntCollection { Value = numbers.ToArray() });
            return cell;
        }

        // A cell with its collider and the chip that shows its stake.
        private static Cell NewCell(string name, PayoutTypes type, Vector3 position, float width = 0.8f, float height = 0.8f)
        {
            // Positions are world positions: New sets them before parenting, and Unity's SetParent
            // keeps the world position, so the chip sits on its cell.
            var cell = Add<Cell>(name, null, position);
            cell.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
            var chip = Add<PlacedBet2D>(name + " Chip", cell.gameObject, position);
            Set(chip, "text", chip.gameObject.AddComponent<TMP_Text>());
            Set(cell, "payoutType", type);
            Set(cell, "placedBet", chip);
            return cell;
        }

        /// <summary>
        /// With no parent, the object stays at the scene root.
        /// </summary>
        private static GameObject New(string name, GameObject parent = null, Vector3 position = default)
        {
            var gameObject = new GameObject(name);
            gameObject.transform.position = position;
            gameObject.transform.SetParent(parent?.transform);
            return gameObject;
        }

        private static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new() =>
            Add<T>(name, parent, new Vector3(x, y, 0));

        private static T Add<T>(string name, GameObject parent, Vector3 position) where T : Component, new() =>
            New(name, parent, position).AddComponent<T>();

        // What the inspector sets: a scene's value for a serialized field.
        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, value);
    }
}
