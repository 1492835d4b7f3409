// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi): only the members the game
// calls. Activate installs it as UnityEngine.Social.Active. The Google account signed in on the device comes from the
// settings file google.json in the persistent-data folder: {"id", "name", "email"}; without it sign-in fails. A
// signed-in player gets server auth codes that the PlayFab stand-in resolves to that account. Callbacks come on a
// later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StandIns;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    // Status codes of Google's services; the game only prints the one it receives.
    public enum CommonStatusCodes
    {
        Success = 0,
        SignInRequired = 4,
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        sealed class Account
        {
            public string id, name;
        }

        sealed class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Deferred.Call(() =>
                {
                    Instance.Sync();
                    Instance.m_account = DeviceAccount();
                    if (callback != null) callback(Instance.m_account != null);
                });
            }
        }

        static PlayGamesPlatform s_instance;
        // Every auth code handed out, with the Google account id it stands for.
        static readonly Dictionary<string, string> s_codes = new Dictionary<string, string>();
        readonly LocalUser m_localUser = new LocalUser();
        Account m_account;
        string m_folder;

        public static PlayGamesPlatform Instance
        {
            get { return s_instance ?? (s_instance = new PlayGamesPlatform()); }
        }

        public ILocalUser localUser { get { return m_localUser; } }

        public static void Activate()
        {
            UnityEngine.Social.Active = Instance;
        }

        public bool IsAuthenticated()
        {
            Sync();
            return m_account != null;
        }

        /// <summary>The signed-in player's name, empty when no one is signed in.</summary>
        public string GetUserDisplayName()
        {
            return IsAuthenticated() ? m_account.name ?? "" : "";
        }

        public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
        {
            Deferred.Call(() =>
            {
                if (!IsAuthenticated()) { callback(CommonStatusCodes.SignInRequired, null); return; }
                string code = "4/" + Guid.NewGuid().ToString("N");
                s_codes[code] = m_account.id;
                callback(CommonStatusCodes.Success, code);
            });
        }

        // A sign-in belongs to the data folder it was made in, so a new test or phone starts signed out.
        void Sync()
        {
            if (m_folder == UnityEngine.Application.persistentDataPath) return;
            m_folder = UnityEngine.Application.persistentDataPath;
            m_account = null;
        }

        static Account DeviceAccount()
        {
            string file = Path.Combine(UnityEngine.Application.persistentDataPath, "google.json");
            if (!File.Exists(file)) return null;
            var account = JsonSerializer.Deserialize<Account>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true });
            return account == null || string.IsNullOrEmpty(account.id) ? null : account;
        }

        /// <summary>Exchanges an auth code for the Google account id it was handed out for; a code works once.</summary>
        internal static string UserIdForAuthCode(string code)
        {
            string id;
            return code != null && s_codes.Remove(code, out id) ? id : null;
        }
    }
}
