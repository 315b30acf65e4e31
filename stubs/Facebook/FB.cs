// Stand-in for the Facebook SDK (Facebook.Unity): logs in as the user id in SIGNIN_USER_ID, fails when it is unset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        private class LoginResult : ILoginResult { }

        static FB()
        {
            Engine.Cleared += delegate
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        /// <summary>
        /// The permissions are ignored and no login dialog appears; the callback runs at once with
        /// an empty result, so callers see the outcome only through IsLoggedIn.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string id = Environment.GetEnvironmentVariable("SIGNIN_USER_ID");
            AccessToken.CurrentAccessToken = string.IsNullOrEmpty(id) ? null : new AccessToken { UserId = id };
            callback?.Invoke(new LoginResult());
        }
    }
}
