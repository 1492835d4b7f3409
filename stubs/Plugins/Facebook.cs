// Stand-in for the Facebook SDK for Unity (Facebook.Unity): only the members the game calls.
// The Facebook user signed in on the device comes from the settings file facebook.json in the persistent-data
// folder: {"id", "first_name", "last_name", "name", "email", "gender", "friends": [ids]}. Without it a login is
// cancelled. A login hands out an access token that the PlayFab stand-in resolves to that user; the Graph API
// answers "/me?fields=..." from the file, leaving out an email or gender it lacks as Facebook leaves out a field
// the user declined or never gave, and any "/{id}/picture" with a blank texture; a feed share succeeds.
// Every callback comes on a later frame.
// No type here may share a name with a PlayFab.ClientModels type: several files import both namespaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using StandIns;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    // Callers also pass methods taking IResult; method-group conversion accepts them.
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
    }

    public interface IResult
    {
        string Error { get; }            // null on success
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        UnityEngine.Texture2D Texture { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public class AccessToken
    {
        // Null until a login succeeds.
        public static AccessToken CurrentAccessToken { get { FB.Sync(); return FB.s_token; } }

        public string TokenString { get; private set; }

        internal AccessToken(string tokenString) { TokenString = tokenString; }
    }

    public static class FB
    {
        // The device's Facebook user, as facebook.json describes it.
        internal sealed class User
        {
            public string id, first_name, last_name, name, email, gender;
            public List<string> friends = new List<string>();
        }

        sealed class Answer : ILoginResult, IGraphResult, IShareResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public string RawResult { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; }
            public UnityEngine.Texture2D Texture { get; set; }

            public Answer(IDictionary<string, object> values)
            {
                ResultDictionary = values ?? new Dictionary<string, object>();
                RawResult = JsonSerializer.Serialize(ResultDictionary);
            }
        }

        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true };
        // Every token handed out, with the Facebook user id it stands for (PlayFab checks tokens against it).
        static readonly Dictionary<string, string> s_tokens = new Dictionary<string, string>();
        static bool s_initialized;
        internal static AccessToken s_token;
        static string s_folder;

        // SDK state belongs to the data folder it was made in, so a new test or phone starts signed out.
        internal static void Sync()
        {
            if (s_folder == UnityEngine.Application.persistentDataPath) return;
            s_folder = UnityEngine.Application.persistentDataPath;
            s_initialized = false;
            s_token = null;
        }

        public static bool IsInitialized { get { Sync(); return s_initialized; } }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Sync();
            Deferred.Call(() => { s_initialized = true; if (onInitComplete != null) onInitComplete(); });
        }

        // Counts an app launch on the real service; nothing here reads it.
        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var asked = permissions.ToList();
            Reply(callback, () =>
            {
                User user = DeviceUser();
                if (user == null) return new Answer(new Dictionary<string, object> { { "cancelled", true } }) { Cancelled = true };
                string token = "EAAF" + Guid.NewGuid().ToString("N");
                s_tokens[token] = user.id;
                s_token = new AccessToken(token);
                return new Answer(new Dictionary<string, object>
                {
                    { "access_token", token }, { "user_id", user.id }, { "granted_permissions", string.Join(",", asked) }
                });
            });
        }

        public static void LogOut()
        {
            Sync();
            s_token = null;
        }

        // Reads the signed-in user's own fields ("/me?fields=a,b" or "/{own id}?fields=..."; id and name by default)
        // and anyone's picture ("/me/picture", "/{id}/picture", with ?type=small|normal|large).
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Reply(callback, () =>
            {
                User user = s_token == null ? null : DeviceUser();
                if (user == null || s_tokens[s_token.TokenString] != user.id)
                    return new Answer(null) { Error = "An active access token must be used to query information about the current user." };
                string[] parts = query.Split('?');
                string[] path = parts[0].Trim('/').Split('/');
                var args = (parts.Length > 1 ? parts[1] : "").Split('&').Select(a => a.Split('=')).ToDictionary(a => a[0], a => a.Length > 1 ? a[1] : "");
                string id = path[0] == "me" ? user.id : path[0];
                if (path.Length == 2 && path[1] == "picture")
                {
                    string type = args.ContainsKey("type") ? args["type"] : "small";
                    int size = type == "large" ? 200 : type == "normal" ? 100 : 50;
                    return new Answer(null) { Texture = new UnityEngine.Texture2D(size, size) };
                }
                if (path.Length != 1 || id != user.id) return new Answer(null) { Error = "Unsupported get request: " + query };
                var values = new Dictionary<string, object>();
                foreach (string field in (args.ContainsKey("fields") ? args["fields"] : "id,name").Split(',').Append("id"))
                    if (Field(user, field) != null) values[field] = Field(user, field);
                return new Answer(values);
            });
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Reply(callback, () => new Answer(new Dictionary<string, object> { { "postId", Guid.NewGuid().ToString("N") } }));
        }

        // Answers on a later frame; every call needs FB.Init to have completed first.
        static void Reply<T>(FacebookDelegate<T> callback, Func<Answer> answer) where T : IResult
        {
            Sync();
            Deferred.Call(() =>
            {
                Answer result = s_initialized ? answer() : new Answer(null) { Error = "FB.Init() has not been called" };
                if (callback != null) callback((T)(IResult)result);
            });
        }

        static object Field(User user, string field)
        {
            switch (field)
            {
                case "id": return user.id;
                case "first_name": return user.first_name ?? "";
                case "last_name": return user.last_name ?? "";
                case "name": return user.name ?? (user.first_name + " " + user.last_name).Trim();
                case "email": return user.email;
                case "gender": return user.gender;
                default: return "";
            }
        }

        internal static User DeviceUser()
        {
            string file = Path.Combine(UnityEngine.Application.persistentDataPath, "facebook.json");
            if (!File.Exists(file)) return null;
            var user = JsonSerializer.Deserialize<User>(File.ReadAllText(file), s_json);
            return user == null || string.IsNullOrEmpty(user.id) ? null : user;
        }

        /// <summary>The Facebook user id a token was handed out for, or null for a token this SDK never gave.</summary>
        internal static string UserIdForToken(string token)
        {
            string id;
            return token != null && s_tokens.TryGetValue(token, out id) ? id : null;
        }

        /// <summary>The friends of a Facebook user, as far as this device knows them (its own signed-in user's).</summary>
        internal static List<string> FriendIdsOf(string userId)
        {
            User user = DeviceUser();
            return user != null && user.id == userId ? user.friends ?? new List<string>() : new List<string>();
        }
    }
}
