/*
 * Wraps the game's REST API in static methods that each build a request, send it through
 * RestClient and return the resulting promise. The access token from LoginUser or
 * LoginUsingAuthCode is shared state, and the authenticated calls send it as a bearer header, so a
 * login must run first. Most calls raise OnRequestStartedEvent before sending. Every call raises
 * OnRequestEndedEvent on success, or through OnError on failure, which lets the UI show a busy
 * state. Callers chain their own Then and Catch onto the returned promise.
 */
using System;
using Pelrevel.Roulette.Networking.Responses;
using Newtonsoft.Json.Linq;
using Proyecto26;
using RSG;
using UnityEngine;
using UnityEngine.Events;

namespace Pelrevel.Roulette.Networking
{
    public static class NetworkHelper
    {
        /// <summary>
        /// Read once at class initialisation from the ROULETTE_API_ROOT environment variable, with
        /// a built-in fallback; every endpoint path is appended directly, so the value must end
        /// with a slash.
        /// </summary>
        private static readonly string APIRoot =
            Environment.GetEnvironmentVariable("ROULETTE_API_ROOT") ?? "http://192.168.1.18/Roulette_Game_API/";
        /// <summary>
        /// Null until one of the login methods runs.
        /// </summary>
        private static string _accessToken;

        public static readonly UnityEvent OnRequestStartedEvent = new UnityEvent();
        public static readonly UnityEvent OnRequestEndedEvent = new UnityEvent();

        /// <summary>
        /// True after either login method succeeds; no shown code sets it back to false.
        /// </summary>
        public static bool IsLoggedIn { get; private set; }


        /// <summary>
        /// Shared failure handler: logs the server response when the failure is a RequestException,
        /// then raises OnRequestEndedEvent so listeners leave the busy state.
        /// </summary>
        private static void OnError(Exception e)
        {
            if (e is RequestException requestException)
            {
                Debug.LogError("[NetSync]: " + requestException.Response);
            }

            OnRequestEndedEvent.Invoke();
        }

        public static void LoginUsingAuthCode(string authCode)
        {
            // Takes the code as the access token without contacting the server, so IsLoggedIn
            // becomes true immediately.
            IsLoggedIn = true;
            _accessToken = authCode;
        }

        public static IPromise<ResponseHelper> LoginUser(string username, string password)
        {
            OnRequestStartedEvent.Invoke();
            // Posts form fields with grant_type password, the OAuth 2 resource-owner password
            // grant; the JSON reply carries access_token.
            var request = new RequestHelper()
            {
                Uri = APIRoot + "token",
                SimpleForm = new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "username", username },
                    { "password", password },
                    { "grant_type", "password" }
                }
            };
            var promise = RestClient.Post(request);
            // These handlers attach to the same promise that is returned, so they and the caller's
            // callbacks react to the same result.
            promise.Then(res =>
                {
                    var response = JObject.Parse(res.Text);
                    // Reads only access_token from the reply; the other fields described by
                    // LoginResponse are not used here.
                    _accessToken = response.Value<string>("access_token");
                    Debug.Log("[NetSync]: access token received");
                    IsLoggedIn = true;
                    OnRequestEndedEvent.Invoke();
                })
                .Catch(OnError);

            return promise;
        }

        public static IPromise<ResponseHelper> JoinGame()
        {
            OnRequestStartedEvent.Invoke();

            // Authenticated GET that carries the stored token as a bearer header.
            var request = new RequestHelper()
            {
                Uri = APIRoot + "api/Game/JoinGame",
                Headers = new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "Authorization", "bearer " + _accessToken }
                }
            };
            var promise = RestClient.Get(request);

            promise.Then(_ => OnRequestEndedEvent.Invoke()).Catch(OnError);

            return promise;
        }

        public static IPromise<ResponseHelper> GetUserDetails()
        {
            OnRequestStartedEvent.Invoke();

            var request = new RequestHelper()
            {
                Uri = APIRoot + "api/Account/UserDetails",
                Headers = new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "Authorization", "bearer " + _accessToken }
                }
            };
            var promise = RestClient.Get(request);

            promise.Then(_ => OnRequestEndedEvent.Invoke()).Catch(OnError);

            return promise;
        }

        public static IPromise<WinningHistoryResponse> GetWinningHistory()
        {
            OnRequestStartedEvent.Invoke();

            // Deserializes the reply into WinningHistoryResponse, whose status string passes
            // through ParseStringConverter; this request carries no Authorization header.
            var promise = RestClient.Get<WinningHistoryResponse>(APIRoot + "api/Game/WinningHistory");

            promise.Then(_ => OnRequestEndedEvent.Invoke()).Catch(OnError);

            return promise;
        }

        public static IPromise<ResponseHelper> PostNewCreditTotal(int amount)
        {
            var request = new RequestHelper()
            {
                Uri = APIRoot + $"api/Game/PostWinningAmount?amount={amount}",
                Headers = new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "Authorization", "bearer " + _accessToken }
                }
            };
            var promise = RestClient.Post(request);

            promise.Then(_ => OnRequestEndedEvent.Invoke()).Catch(OnError);

            return promise;
        }


        public static IPromise<ResponseHelper> RegisterUser(string displayName, string email, string password)
        {
            OnRequestStartedEvent.Invoke();

            // Registration sends an appId header instead of a bearer token, with the user fields
            // as compact JSON such as {"Username":"…","Email":"…","Password":"…"}.
            var request = new RequestHelper()
            {
                Uri = APIRoot + "api/Admin/UserRegister",
                Headers = new System.Collections.Generic.Dictionary<string, string>()
                {
                    { "appId", "YOUR_APP_ID" },
                },
                BodyString = new JObject
                {
                    { "Username", displayName },
                    { "Email", email },
                    { "Password", password }
                }.ToString(Newtonsoft.Json.Formatting.None)
            };
            var promise = RestClient.Post(request);
            promise.Then(_ => OnRequestEndedEvent.Invoke()).Catch(OnError);
            return promise;
        }
    }
}
