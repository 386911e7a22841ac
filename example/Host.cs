// The host's part that Unity plays: it loads the main menu, runs the frames in real time and passes the
// player's actions in from standard input, one a frame. See the README for the actions.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Pelrevel.Roulette2D.Constants;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Roulette.Example
{
    public static class Host
    {
        public const string LocalApiRoot = "http://127.0.0.1:5080/Roulette_Game_API/";

        public static void Main()
        {
            // An address already given in ROULETTE_API_ROOT is kept, and only an unset variable
            // gets the local one.
            if (Environment.GetEnvironmentVariable("ROULETTE_API_ROOT") == null)
            {
                Environment.SetEnvironmentVariable("ROULETTE_API_ROOT", LocalApiRoot);
            }

            // The builders are registered before the first load, which names the main menu.
            SceneBuilder.Register();
            SceneManager.LoadScene(Scenes.MainMenuScene);
            // One frame runs with zero elapsed time before the input thread and the timed loop
            // start.
            PlayerLoop.RunFrame(0f);

            var actions = new BlockingCollection<string>();
            // Console.ReadLine blocks, so lines are read on their own thread and queued while
            // frames keep running. As a background thread it doesn't keep the process alive once
            // Main returns.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    actions.Add(line);
                }

                // End of input queues a quit, so a piped script ends the loop after its last line.
                actions.Add("quit");
            }) { IsBackground = true }.Start();

            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan last = clock.Elapsed;
            // Each pass sleeps about 20 ms, then runs one frame with the real time since the last
            // one, so game time follows the clock: 20 ms asleep plus 3 ms of work gives about
            // 0.023 s. After the frame, at most one queued action is taken. The loop goes on while
            // none is waiting or while Apply returns true.
            do
            {
                Thread.Sleep(20);
                TimeSpan now = clock.Elapsed;
                PlayerLoop.RunFrame((float)(now - last).TotalSeconds);
                last = now;
            } while (!actions.TryTake(out string action) || Apply(action));
        }

        /// <summary>
        /// Does what the player does through the scene's buttons and mouse; false for quit.
        /// </summary>
        public static bool Apply(string action)
        {
            // words splits on runs of spaces. rest is everything after the first word with its
            // inner spaces kept, so "click  Ball Track" gives words [click, Ball, Track] and rest
            // "Ball Track". Trimming first keeps the first word's length in line with the start of
            // the string.
            string[] words = action.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? action.Trim().Substring(words[0].Length).Trim() : "";
            // An empty line gives null. A case whose guard fails, through a wrong count of words
            // or a component not on the screen, falls to the default message.
            switch (words.FirstOrDefault())
            {
                case "login" when words.Length == 3 && Shown<LoginController>() is LoginController login:
                    Shown<TMP_InputField>("Username").text = words[1];
                    Shown<TMP_InputField>("Password").text = words[2];
                    login.Login();
                    break;
                // Shown can't reach a hidden panel, so the register controller is looked for among
                // inactive objects as well. It is then shown before its fields are looked up by
                // name.
                case "register" when words.Length == 4 && Shown<MainMenuController>() is MainMenuController mainMenu:
                    mainMenu.HideAllPanels();
                    RegisterUIController register = Object.FindObjectsOfType<RegisterUIController>(true)[0];
                    register.gameObject.SetActive(true);
                    Shown<TMP_InputField>("Email").text = words[1];
                    Shown<TMP_InputField>("Display Name").text = words[2];
                    Shown<TMP_InputField>("Register Password").text = words[3];
                    register.OnRegisterUser();
                    break;
                case "play" when Shown<MainMenuController>() is MainMenuController menu:
                    menu.OnPlayGame();
                    break;
                case "auth" when words.Length == 2 && Shown<Boot>() is Boot boot:
                    boot.Authenticate(words[1]);
                    break;
                case "chip" when words.Length == 2 && Shown<BetUIController>() is BetUIController chipBar:
                    chipBar.OnImageSelected(int.Parse(words[1]));
                    break;
                // rest names the object, spaces and all, and the release of button 0 lands at that
                // object's world position.
                case "click" when Shown<Transform>(rest) is Transform target:
                    Input.ReleaseMouseButton(0, target.position);
                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine($"Not on the screen now: \"{action}\"");
                    break;
            }

            return true;
        }

        // What the player sees: the camera, the panels, every shown text and image, the wheel and the ball.
        private static void PrintScreen()
        {
            // Panels are any objects whose names end in Panel. Texts come from three kinds of
            // component, and those with empty text are left out.
            Console.WriteLine("Camera: " + string.Join(", ", Object.FindObjectsOfType<Camera>().Select(c => c.name)));
            Console.WriteLine("Panels: " + string.Join(", ", Object.FindObjectsOfType<Transform>()
                .Where(t => t.name.EndsWith("Panel")).Select(t => t.name)));
            var texts = Object.FindObjectsOfType<TMP_Text>().Select(t => (t.name, t.text))
                .Concat(Object.FindObjectsOfType<Text>().Select(t => (t.name, t.text)))
                .Concat(Object.FindObjectsOfType<TMP_InputField>().Select(t => (t.name, t.text)));
            foreach ((string name, string text) in texts.Where(t => t.text != ""))
            {
                Console.WriteLine($"{name}: {text}");
            }

            foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.enabled))
            {
                Console.WriteLine($"{image.name}: {image.color}, fill {image.fillAmount:F2}, scale {image.rectTransform.localScale}");
            }

            foreach (Wheel wheel in Object.FindObjectsOfType<Wheel>())
            {
                Console.WriteLine($"Wheel turned {wheel.transform.eulerAngles.z:F0} degrees");
            }

            foreach (BallControl ball in Object.FindObjectsOfType<BallControl>())
            {
                // In the game scene the ball is a child of the wheel, so this line names Wheel.
                Console.WriteLine($"Ball at {ball.transform.position} in {ball.transform.parent.name}");
            }
        }

        /// <summary>
        /// Finds active components of T and returns the first one named name, or the first of any
        /// name when name is null. It returns null when none is found, and null fails the `is`
        /// pattern in Apply's cases.
        /// </summary>
        private static T Shown<T>(string name = null) where T : Component =>
            Object.FindObjectsOfType<T>().FirstOrDefault(c => name == null || c.name == name);
    }
}
