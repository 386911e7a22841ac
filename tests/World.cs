// What the tests share: the game server's stand-in on this machine, the example's scenes, and frames of a
// fixed length, so that a 50 s round runs in a moment.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Pelrevel.Roulette.Networking;
using Roulette.Example;
using Roulette.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Roulette.Tests
{
    public static class World
    {
        private static ApiServer _server;

        public static string ApiRoot => Environment.GetEnvironmentVariable("ROULETTE_API_ROOT");

        // Before NetworkHelper is first used, so that it never reaches the address written in it.
        [ModuleInitializer]
        internal static void PointAtThisMachine()
        {
            if (ApiRoot == null)
            {
                Environment.SetEnvironmentVariable("ROULETTE_API_ROOT", Host.LocalApiRoot);
            }

            SceneBuilder.Register();
        }

        // A new server: no players yet, its clock starting now.
        public static void StartServer(double period = 60, double window = 60)
        {
            _server?.Stop();
            _server = new ApiServer(new Uri(ApiRoot).Port, period, window);
            _server.Start();
        }

        // A new player on the server, and a token for it as a web page would get one.
        public static string NewAccount(string email, string password = "secret")
        {
            NetworkHelper.RegisterUser(email.Split('@')[0], email, password);
            var form = new Dictionary<string, string> { { "username", email }, { "password", password }, { "grant_type", "password" } };
            using var http = new HttpClient();
            string answer = http.PostAsync(ApiRoot + "token", new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
            return JObject.Parse(answer).Value<string>("access_token");
        }

        // As at the program's start: nobody logged in.
        public static void LogOut() => typeof(NetworkHelper).GetProperty(nameof(NetworkHelper.IsLoggedIn)).SetValue(null, false);

        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Run(0.04f);
        }

        public static void Run(float seconds, Func<bool> until = null)
        {
            for (float time = 0; time < seconds && until?.Invoke() != true; time += 0.02f)
            {
                PlayerLoop.RunFrame(0.02f);
            }
        }

        public static void Do(string action)
        {
            Host.Apply(action);
            Run(0.02f);
        }

        public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

        public static bool Shown(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

        public static string Text(string name) => Object.FindObjectsOfType<TMPro.TMP_Text>(true).Single(t => t.name == name).text;
    }
}
