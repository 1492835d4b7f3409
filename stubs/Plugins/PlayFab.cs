// Stand-in for the PlayFab client SDK: only the members the game calls, backed by a small service in-process.
// The service keeps its accounts (e-mail, username, password, display name, Facebook and Google links, statistics)
// in PlayFab.json in the persistent-data folder, so an account made today logs in tomorrow, and applies the rules
// the callers handle. A login or registration opens a session (the logged-in PlayFabId) that later calls act on.
// Every answer comes on a later frame, as from the network. Requests and results carry just the fields src/ sets
// or reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using PlayFab.ClientModels;
using StandIns;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        /// <summary>
        /// Nothing in this stub reads this field, and no request's TitleId is read either. The real
        /// SDK needs a title id, set here or in the request, and throws a PlayFabException from the
        /// call when neither is set.
        /// </summary>
        public static string TitleId;
    }

    // The codes the game switches on, and the one a call made before any login gets, with the service's numbers.
    public enum PlayFabErrorCode
    {
        /// <summary>
        /// The real enum names many more codes. Here only these twelve exist, and each of them is
        /// one that this stub can produce.
        /// </summary>
        ConnectionError = 2,
        InvalidParams = 1000,
        AccountNotFound = 1001,
        InvalidEmailAddress = 1005,
        EmailAddressNotAvailable = 1006,
        UsernameNotAvailable = 1009,
        AccountAlreadyLinked = 1011,
        LinkedAccountAlreadyClaimed = 1012,
        InvalidFacebookToken = 1013,
        NameNotAvailable = 1058,
        InvalidEmailOrPassword = 1142,
        NotAuthenticated = 1074,
    }

    /// <summary>
    /// The real PlayFabError also carries CustomData and offers GenerateErrorReport(), which this
    /// stub lacks. Code that calls it compiles only against the real SDK.
    /// </summary>
    public class PlayFabError
    {
        public int HttpCode;
        public string HttpStatus;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        // Null when there are no per-field errors.
        public Dictionary<string, List<string>> ErrorDetails;
    }

    public static class PlayFabClientAPI
    {
        /// <summary>Tests only: while set, every call answers ConnectionError, as with no network.</summary>
        public static bool ForceConnectionError;

        /// <summary>
        /// The real client calls also take optional customData and extraHeaders arguments after the
        /// error callback. Every call in this stub takes just the request and the two callbacks.
        /// </summary>
        public static void LoginWithFacebook(LoginWithFacebookRequest request,
            Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                string fbId = Facebook.Unity.FB.UserIdForToken(request.AccessToken);
                if (fbId == null) throw new PlayFabService.Fault(PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook access token");
                return s.LoginWith(a => a.FacebookId == fbId, request.CreateAccount, request.InfoRequestParameters, a => a.FacebookId = fbId);
            });
        }

        // The game sends the Google server auth code as AccessToken.
        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request,
            Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                string googleId = GooglePlayGames.PlayGamesPlatform.UserIdForAuthCode(request.AccessToken);
                if (googleId == null) throw new PlayFabService.Fault(PlayFabErrorCode.InvalidParams, "Invalid Google server auth code");
                return s.LoginWith(a => a.GoogleId == googleId, request.CreateAccount, null, a => a.GoogleId = googleId);
            });
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request,
            Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                if (!PlayFabService.IsEmail(request.Email) || string.IsNullOrEmpty(request.Password))
                    throw new PlayFabService.Fault(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                var account = s.ByEmail(request.Email);
                if (account == null) throw new PlayFabService.Fault(PlayFabErrorCode.AccountNotFound, "User not found");
                if (account.PasswordHash != PlayFabService.Hash(account, request.Password))
                    throw new PlayFabService.Fault(PlayFabErrorCode.InvalidEmailOrPassword, "Invalid email address or password");
                return s.LoginWith(a => a == account, false, request.InfoRequestParameters, null);
            });
        }

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request,
            Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                var account = s.Register(request);
                return new RegisterPlayFabUserResult { PlayFabId = account.PlayFabId, Username = account.Username };
            });
        }

        public static void SendAccountRecoveryEmail(SendAccountRecoveryEmailRequest request,
            Action<SendAccountRecoveryEmailResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                if (!PlayFabService.IsEmail(request.Email)) throw new PlayFabService.Fault(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                if (s.ByEmail(request.Email) == null) throw new PlayFabService.Fault(PlayFabErrorCode.AccountNotFound, "User not found");
                // Here this only writes the address to the log. The real service sends the player
                // an actual recovery e-mail.
                Debug.Log("PlayFab: account recovery e-mail sent to " + request.Email);
                return new SendAccountRecoveryEmailResult();
            });
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request,
            Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                var me = s.Me();
                string fbId = Facebook.Unity.FB.UserIdForToken(request.AccessToken);
                if (fbId == null) throw new PlayFabService.Fault(PlayFabErrorCode.InvalidFacebookToken, "Invalid Facebook access token");
                if (me.FacebookId != null)
                    throw new PlayFabService.Fault(PlayFabErrorCode.AccountAlreadyLinked, "This account is already linked to a Facebook account");
                var owner = s.Accounts.FirstOrDefault(a => a.FacebookId == fbId);
                if (owner != null && request.ForceLink != true)
                    throw new PlayFabService.Fault(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This Facebook account is already linked to another player");
                if (owner != null) owner.FacebookId = null;
                me.FacebookId = fbId;
                s.Save();
                return new LinkFacebookAccountResult();
            });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request,
            Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                var me = s.Me();
                s.CheckDisplayName(request.DisplayName, me);
                me.DisplayName = request.DisplayName;
                s.Save();
                return new UpdateUserTitleDisplayNameResult { DisplayName = me.DisplayName };
            });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request,
            Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                var me = s.Me();
                if (request.Statistics == null || request.Statistics.Count == 0 || request.Statistics.Any(u => string.IsNullOrEmpty(u.StatisticName)))
                    throw new PlayFabService.Fault(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                foreach (var update in request.Statistics)
                    me.Statistics[update.StatisticName] = new PlayFabService.Statistic { Value = update.Value, Order = ++s.Data.Updates };
                s.Save();
                return new UpdatePlayerStatisticsResult();
            });
        }

        // The rows around the player (its own row included, 0 at the end when it has none yet), centred on it.
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request,
            Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                var me = s.Me();
                var player = request.PlayFabId == null ? me : s.Accounts.FirstOrDefault(a => a.PlayFabId == request.PlayFabId);
                if (player == null) throw new PlayFabService.Fault(PlayFabErrorCode.AccountNotFound, "User not found");
                var board = s.Board(request.StatisticName, s.Accounts, player);
                int count = s.Count(request.MaxResultsCount);
                int at = board.FindIndex(e => e.PlayFabId == player.PlayFabId);
                int start = Math.Max(0, Math.Min(at - (count - 1) / 2, board.Count - count));
                return new GetLeaderboardAroundPlayerResult { Leaderboard = board.Skip(start).Take(count).ToList() };
            });
        }

        public static void GetLeaderboard(GetLeaderboardRequest request,
            Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                s.Me();
                if (request.StartPosition < 0) throw new PlayFabService.Fault(PlayFabErrorCode.InvalidParams, "Invalid input parameters");
                var board = s.Board(request.StatisticName, s.Accounts, null);
                return new GetLeaderboardResult { Leaderboard = board.Skip(request.StartPosition).Take(s.Count(request.MaxResultsCount)).ToList() };
            });
        }

        // The friends board answers with the same result type as the global board: the player and its Facebook friends.
        public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request,
            Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s =>
            {
                var me = s.Me();
                var players = s.Friends(me, request.IncludeFacebookFriends == true).Concat(new[] { me });
                return new GetLeaderboardResult { Leaderboard = s.Board(request.StatisticName, players, me).Take(s.Count(request.MaxResultsCount)).ToList() };
            });
        }

        public static void GetFriendsList(GetFriendsListRequest request,
            Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(resultCallback, errorCallback, s => new GetFriendsListResult
            {
                Friends = s.Friends(s.Me(), request.IncludeFacebookFriends == true)
                    .Select(a => new FriendInfo { FacebookInfo = new UserFacebookInfo { FacebookId = a.FacebookId } }).ToList()
            });
        }

        // Runs the request on a later frame against the service as stored now; a Fault becomes the error callback.
        static void Answer<T>(Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<PlayFabService, T> work)
        {
            Deferred.Call(() =>
            {
                T result = default(T);
                PlayFabError error = null;
                if (ForceConnectionError) error = new PlayFabError { HttpCode = 0, HttpStatus = "", Error = PlayFabErrorCode.ConnectionError, ErrorMessage = "Cannot reach the service" };
                else
                {
                    try { result = work(PlayFabService.Open()); }
                    catch (PlayFabService.Fault f) { error = f.Error; }
                }
                if (error != null) { if (errorCallback != null) errorCallback(error); }
                else if (resultCallback != null) resultCallback(result);
            });
        }
    }

    // The service side: the accounts file of the current data folder and the session.
    internal sealed class PlayFabService
    {
        internal sealed class Fault : Exception
        {
            public readonly PlayFabError Error;
            public Fault(PlayFabErrorCode code, string message, string field = null) : base(message)
            {
                bool session = code == PlayFabErrorCode.NotAuthenticated;
                Error = new PlayFabError { HttpCode = session ? 401 : 400, HttpStatus = session ? "Unauthorized" : "BadRequest", Error = code, ErrorMessage = message,
                    ErrorDetails = field == null ? null : new Dictionary<string, List<string>> { { field, new List<string> { message } } } };
            }
        }

        internal sealed class Statistic { public int Value; public long Order; }

        internal sealed class Account
        {
            public string PlayFabId, Email, Username, PasswordHash, DisplayName, FacebookId, GoogleId;
            public Dictionary<string, Statistic> Statistics = new Dictionary<string, Statistic>();
        }

        // Updates counts statistic writes: of equal values, the one reached first ranks higher.
        internal sealed class Store { public long Updates; public List<Account> Accounts = new List<Account>(); }

        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static readonly Regex s_email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
        // The session belongs to the data folder it was opened in (a new test or phone starts without one).
        static string s_session, s_sessionFolder;

        internal Store Data;
        internal List<Account> Accounts { get { return Data.Accounts; } }
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayFab.json"); } }

        internal static PlayFabService Open()
        {
            return new PlayFabService { Data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), s_json) : new Store() };
        }

        internal void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, s_json)); }

        internal static bool IsEmail(string email) { return !string.IsNullOrEmpty(email) && s_email.IsMatch(email); }

        internal static string Hash(Account account, string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(account.PlayFabId + ":" + password)));
        }

        static bool Same(string a, string b) { return a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

        internal Account ByEmail(string email) { return Accounts.FirstOrDefault(a => Same(a.Email, email)); }

        /// <summary>The logged-in account; calls that need one fail without it.</summary>
        internal Account Me()
        {
            var me = s_sessionFolder == Application.persistentDataPath ? Accounts.FirstOrDefault(a => a.PlayFabId == s_session) : null;
            // Here a call made without a session reaches the error callback on a later frame, with
            // NotAuthenticated and HTTP 401. The real Unity client SDK instead throws a
            // PlayFabException at the call itself when no player is logged in, so the error
            // callback never runs.
            if (me == null) throw new Fault(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
            return me;
        }

        Account Create(Action<Account> fill)
        {
            var account = new Account { PlayFabId = (0x3A7F0000_00000000L + (Accounts.Count + 1) * 0x1_0F2BL).ToString("X16") };
            fill(account);
            Accounts.Add(account);
            return account;
        }

        void Open(Account account) { s_session = account.PlayFabId; s_sessionFolder = Application.persistentDataPath; }

        internal LoginResult LoginWith(Func<Account, bool> match, bool? create, GetPlayerCombinedInfoRequestParams info, Action<Account> fill)
        {
            var account = Accounts.FirstOrDefault(match);
            bool created = account == null;
            if (created && create != true) throw new Fault(PlayFabErrorCode.AccountNotFound, "User not found");
            if (created) { account = Create(fill); Save(); }
            Open(account);
            return new LoginResult
            {
                PlayFabId = account.PlayFabId, NewlyCreated = created,
                InfoResultPayload = new GetPlayerCombinedInfoResultPayload
                {
                    AccountInfo = info != null && info.GetUserAccountInfo ? new UserAccountInfo { Username = account.Username } : null
                }
            };
        }

        internal Account Register(RegisterPlayFabUserRequest request)
        {
            if (!IsEmail(request.Email)) throw new Fault(PlayFabErrorCode.InvalidEmailAddress, "Email address is not valid", "Email");
            if (string.IsNullOrEmpty(request.Password) || request.Password.Length < 6 || request.Password.Length > 100)
                throw new Fault(PlayFabErrorCode.InvalidParams, "Password must be between 6 and 100 characters", "Password");
            // In this stub a null RequireBothUsernameAndEmail counts as false, so a request with
            // only an e-mail and a password registers. The real service defaults that flag to true
            // and then requires a username as well.
            bool needName = request.RequireBothUsernameAndEmail == true || request.Username != null;
            if (needName && (request.Username == null || request.Username.Length < 3 || request.Username.Length > 20))
                throw new Fault(PlayFabErrorCode.InvalidParams, "Username must be between 3 and 20 characters", "Username");
            if (ByEmail(request.Email) != null) throw new Fault(PlayFabErrorCode.EmailAddressNotAvailable, "Email address not available", "Email");
            if (request.Username != null && Accounts.Any(a => Same(a.Username, request.Username)))
                throw new Fault(PlayFabErrorCode.UsernameNotAvailable, "Username not available", "Username");
            if (request.DisplayName != null) CheckDisplayName(request.DisplayName, null);
            var account = Create(a => { a.Email = request.Email; a.Username = request.Username; a.DisplayName = request.DisplayName; });
            account.PasswordHash = Hash(account, request.Password);
            Save();
            Open(account);
            return account;
        }

        // Display names are 3 to 25 characters and unique in the title.
        internal void CheckDisplayName(string name, Account owner)
        {
            if (name == null || name.Length < 3 || name.Length > 25)
                throw new Fault(PlayFabErrorCode.InvalidParams, "Display name must be between 3 and 25 characters", "DisplayName");
            if (Accounts.Any(a => a != owner && Same(a.DisplayName, name))) throw new Fault(PlayFabErrorCode.NameNotAvailable, "Name not available", "DisplayName");
        }

        internal int Count(int? max)
        {
            int count = max ?? 10;
            if (count < 1 || count > 100) throw new Fault(PlayFabErrorCode.InvalidParams, "MaxResultsCount must be between 1 and 100", "MaxResultsCount");
            return count;
        }

        /// <summary>The players holding the statistic, highest first with 0-based positions; 'self' is added last with 0 when it has none.</summary>
        internal List<PlayerLeaderboardEntry> Board(string statistic, IEnumerable<Account> players, Account self)
        {
            if (string.IsNullOrEmpty(statistic)) throw new Fault(PlayFabErrorCode.InvalidParams, "StatisticName is required", "StatisticName");
            var holders = players.Distinct().Where(a => a.Statistics.ContainsKey(statistic))
                .OrderByDescending(a => a.Statistics[statistic].Value).ThenBy(a => a.Statistics[statistic].Order).ToList();
            if (self != null && !holders.Contains(self)) holders.Add(self);
            return holders.Select((a, i) => new PlayerLeaderboardEntry
            {
                PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, Position = i,
                StatValue = a.Statistics.ContainsKey(statistic) ? a.Statistics[statistic].Value : 0
            }).ToList();
        }

        /// <summary>Accounts linked to the Facebook friends of the player's own linked Facebook user (none without one).</summary>
        internal List<Account> Friends(Account me, bool includeFacebook)
        {
            var friendIds = includeFacebook && me.FacebookId != null ? Facebook.Unity.FB.FriendIdsOf(me.FacebookId) : new List<string>();
            return Accounts.Where(a => a != me && a.FacebookId != null && friendIds.Contains(a.FacebookId)).ToList();
        }
    }
}

// No type here may share a name with a Facebook.Unity type: several files import both namespaces.
namespace PlayFab.ClientModels
{
    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetUserAccountInfo;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public UserAccountInfo AccountInfo;
    }

    public class UserAccountInfo
    {
        public string Username;
    }

    public class LoginWithFacebookRequest
    {
        public string TitleId;
        public string AccessToken;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    // The game sends the Google server auth code as AccessToken.
    public class LoginWithGoogleAccountRequest
    {
        public string TitleId;
        public string AccessToken;
        public bool? CreateAccount;
    }

    public class LoginWithEmailAddressRequest
    {
        public string TitleId;
        public string Email;
        public string Password;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class RegisterPlayFabUserRequest
    {
        public string TitleId;
        public string Email;
        public string Password;
        public string Username;
        public bool? RequireBothUsernameAndEmail;
        public string DisplayName;
    }

    public class RegisterPlayFabUserResult
    {
        public string PlayFabId;
        public string Username;
    }

    public class SendAccountRecoveryEmailRequest
    {
        public string TitleId;
        public string Email;
    }

    public class SendAccountRecoveryEmailResult
    {
    }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken;
        public bool? ForceLink;
    }

    public class LinkFacebookAccountResult
    {
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int Position; // 0-based rank
        public int StatValue;
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string StatisticName;
        public string PlayFabId;
        public int? MaxResultsCount;
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardRequest
    {
        public int StartPosition;
        public int? MaxResultsCount;
        public string StatisticName;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetFriendLeaderboardRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public bool? IncludeFacebookFriends;
    }

    public class GetFriendsListRequest
    {
        public bool? IncludeFacebookFriends;
        public bool? IncludeSteamFriends;
    }

    public class GetFriendsListResult
    {
        public List<FriendInfo> Friends;
    }

    public class FriendInfo
    {
        public UserFacebookInfo FacebookInfo;
    }

    public class UserFacebookInfo
    {
        public string FacebookId;
    }
}

// SignUpHandler.cs imports this namespace and uses nothing from it; it only has to exist.
namespace PlayFab.ServerModels
{
    internal static class ServerModelsPlaceholder
    {
    }
}

// The types src/PlayFab/PlayStreamModels/PlayStreamModels.cs builds on but does not declare.
// That file reads no members of them, so the enums are empty.
namespace PlayFab.PlayStreamModels
{
    public class PlayStreamEventBase
    {
    }

    public enum AlertLevel { }
    public enum AlertStates { }
    public enum MetricUnit { }
    public enum Region { }
    public enum NewsStatus { }
    public enum StatisticResetIntervalOption { }
    public enum ContinentCode { }
    public enum CountryCode { }
    public enum PushNotificationPlatform { }
    public enum LoginIdentityProvider { }
}
