/*
 * Wraps the Facebook SDK's static FB calls in static helpers and adds ExLogin, a single call that
 * initializes the SDK if needed, logs in if needed and reports the result through a bool callback.
 * ExLogin keeps the callback and scope in static fields. OnInitComplete and OnLoginComplete read
 * those fields later, so a second ExLogin before the first finishes replaces them. The _loginFB
 * flag records that success has already been reported, and Logout clears it.
 */
using Facebook;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Facebook
{
    public class FacebookManager
    {
        /// <summary>
        /// Set once true has been reported to the stored callback. The completion handlers check it
        /// so that a success path does not report true a second time.
        /// </summary>
        private static bool _loginFB = false;
        public static FBPlayerData Player = new FBPlayerData();
        public static bool IsLogin { get { return FB.IsLoggedIn; } }

        private static OnLoginFBResult _onLoginFBResult;
        private static string _scope;

        public delegate void OnLoginFBResult(bool isSuccessful);
        /// <summary>
        /// Starts at the first missing step. An uninitialized SDK goes through Init and then
        /// OnInitComplete. An initialized but logged-out SDK goes straight to Login. An existing
        /// session reports true at once.
        /// </summary>
        public static void ExLogin(OnLoginFBResult onLoginFBResult, string scope = "public_profile,email,user_friends")
        {
            _onLoginFBResult = onLoginFBResult;
            _scope = scope;

            if (!FB.IsInitialized)
            {
                _loginFB = false;
                Init(OnInitComplete, OnHideUnity);
            }
            else if (!FB.IsLoggedIn)
            {
                _loginFB = false;
                Login(_scope, OnLoginComplete);
            }
            else
            {
                _loginFB = true;
                _onLoginFBResult(true);
            }
        }

        static void OnInitComplete()
        {
            DebugEx.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

            // If a session is already open after Init, true is reported without a login call, but
            // only when success has not been reported yet.
            if (!FB.IsLoggedIn)
            {
                _loginFB = false;
                Login(_scope, OnLoginComplete);
            }
            else if (!_loginFB)
            {
                _loginFB = true;
                _onLoginFBResult(true);
            }
        }

        static void OnHideUnity(bool isGameShown)
        {
            DebugEx.Log("Is game showing? " + isGameShown);
        }

        /// <summary>
        /// Only a result with no error, a logged-in SDK and _loginFB still false reports true and
        /// returns early. An error, a cancelled login, or a result after success was already
        /// reported all reach the bottom, which clears the flag and reports false.
        /// </summary>
        static void OnLoginComplete(FBResult result)
        {
            if (result.Error != null)
            {
                DebugEx.LogError("Error Response:\n" + result.Error);
            }
            else if (!FB.IsLoggedIn)
            {
                DebugEx.Log("Login cancelled by Player");
            }
            else if (!_loginFB)
            {
                _loginFB = true;
                _onLoginFBResult(true);
                return;
            }

            _loginFB = false;
            _onLoginFBResult(false);
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            FB.Init(onInitComplete, onHideUnity, authResponse);
        }

        public static void Login(string scope = "", FacebookDelegate callback = null)
        {
            FB.Login(scope, callback);
        }

        public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
          string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
          string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
          FacebookDelegate callback = null)
        {
            FB.Feed(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties, callback);
        }

        /// <summary>
        /// Clearing the flag lets the next ExLogin report success again.
        /// </summary>
        public static void Logout()
        {
            _loginFB = false;
            FB.Logout();
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
        {
            FB.API(query, method, callback, formData);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
        {
            FB.API(query, method, callback, formData);
        }
    }

    public class FBPlayerData
    {
        public string Name = null;
    }
}
