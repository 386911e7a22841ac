// Plain stand-in of the game's web API (Roulette_Game_API), which can't be had here. It keeps its players
// in memory, runs rounds on its own clock and answers the calls that NetworkHelper makes, on 127.0.0.1 only.
// Start: dotnet run --project stubs/Server -- [port=5080] [round period s=60] [join window s=10]
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace Roulette.Server
{
    public class ApiServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly double _period;
        private readonly double _window;
        private readonly Stopwatch _clock = new Stopwatch();
        private readonly List<Player> _players = new List<Player>();
        private readonly Dictionary<string, Player> _tokens = new Dictionary<string, Player>();
        private readonly List<int> _winningNumbers = new List<int>();

        public ApiServer(int port, double period, double window)
        {
            Root = $"http://127.0.0.1:{port}/Roulette_Game_API/";
            _listener.Prefixes.Add(Root);
            _period = period;
            _window = window;
        }

        public string Root { get; }

        public static void Main(string[] args)
        {
            double Arg(int i, double fallback) => args.Length > i ? double.Parse(args[i]) : fallback;
            var server = new ApiServer((int)Arg(0, 5080), Arg(1, 60), Arg(2, 10));
            server.Start();
            Console.WriteLine("Game API stand-in listening on " + server.Root);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            _clock.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop() => _listener.Close();

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }

                (int status, object body) = (400, null);
                try
                {
                    (status, body) = Answer(context.Request);
                }
                catch (Exception e) when (e is JsonException || e is FormatException)
                {
                    body = new { Message = e.Message };
                }

                byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(body));
                try
                {
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes);
                    context.Response.Close();
                }
                catch (ObjectDisposedException)
                {
                    // HttpListener has answered this one itself (411 for a POST with no length).
                }
            }
        }

        private (int, object) Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.Substring("/Roulette_Game_API/".Length);
            string body = new StreamReader(request.InputStream).ReadToEnd();
            string token = request.Headers["Authorization"]?.Split(' ').Last();
            Player player = token != null && _tokens.TryGetValue(token, out Player p) ? p : null;
            switch ((request.HttpMethod, path))
            {
                case ("POST", "token"):
                    return LogIn(HttpUtility.ParseQueryString(body));
                case ("POST", "api/Admin/UserRegister"):
                    return Register(JsonSerializer.Deserialize<Player>(body));
                case ("GET", "api/Game/WinningHistory"):
                    return (200, new { status = "1", winningNumberData = WinningNumbers() });
                case ("GET", "api/Account/UserDetails") when player != null:
                    return (200, new { user = new { player.Username, player.Email, player.Coins } });
                case ("GET", "api/Game/JoinGame") when player != null:
                    double intoRound = _clock.Elapsed.TotalSeconds % _period;
                    return intoRound < _window
                        ? (200, new { status = "0" })
                        : (200, new { status = "1", timLeft = (int)Math.Ceiling(_period - intoRound) });
                case ("POST", "api/Game/PostWinningAmount") when player != null:
                    player.Coins = int.Parse(request.QueryString["amount"]);
                    return (200, new { status = "1" });
                case ("GET", "api/Account/UserDetails"):
                case ("GET", "api/Game/JoinGame"):
                case ("POST", "api/Game/PostWinningAmount"):
                    return (401, new { Message = "Authorization has been denied for this request." });
                default:
                    return (404, new { Message = "No such call." });
            }
        }

        // Register logs in with the email, so either name signs a player in.
        private (int, object) LogIn(System.Collections.Specialized.NameValueCollection form)
        {
            Player player = _players.FirstOrDefault(x =>
                (x.Username == form["username"] || x.Email == form["username"]) && x.Password == form["password"]);
            if (player == null || form["grant_type"] != "password")
            {
                return (400, new { error = "invalid_grant", error_description = "The user name or password is incorrect." });
            }

            string token = Guid.NewGuid().ToString("N");
            _tokens[token] = player;
            return (200, new { access_token = token, token_type = "bearer", userName = player.Username });
        }

        private (int, object) Register(Player player)
        {
            if (string.IsNullOrEmpty(player.Username) || string.IsNullOrEmpty(player.Email) ||
                string.IsNullOrEmpty(player.Password))
            {
                return (400, new { Message = "Username, Email and Password are required." });
            }

            if (_players.Any(x => x.Username == player.Username || x.Email == player.Email))
            {
                return (400, new { Message = "The user name or email is already taken." });
            }

            player.Coins = 1000;
            _players.Add(player);
            return (200, new { Message = "User created." });
        }

        // A number drawn for each round that has ended on the server's clock, oldest first.
        private List<int> WinningNumbers()
        {
            while (_winningNumbers.Count < (int)(_clock.Elapsed.TotalSeconds / _period))
            {
                _winningNumbers.Add(Random.Shared.Next(0, 37));
            }

            return _winningNumbers;
        }

        private class Player
        {
            public string Username { get; set; }
            public string Email { get; set; }
            public string Password { get; set; }
            public int Coins { get; set; }
        }
    }
}
