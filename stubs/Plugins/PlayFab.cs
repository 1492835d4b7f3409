// Stand-in for the PlayFab client SDK: only the members the game calls.
// Requests and results carry just the fields src/ sets or reads. Each API call is one static method;
// for now a call does nothing and neither callback runs (a later change gives them in-process behaviour).
using System;
using System.Collections.Generic;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    // Only the codes the game switches on, with the service's numbers.
    public enum PlayFabErrorCode
    {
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
    }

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
        public static void LoginWithFacebook(ClientModels.LoginWithFacebookRequest request,
            Action<ClientModels.LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void LoginWithGoogleAccount(ClientModels.LoginWithGoogleAccountRequest request,
            Action<ClientModels.LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void LoginWithEmailAddress(ClientModels.LoginWithEmailAddressRequest request,
            Action<ClientModels.LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void RegisterPlayFabUser(ClientModels.RegisterPlayFabUserRequest request,
            Action<ClientModels.RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void SendAccountRecoveryEmail(ClientModels.SendAccountRecoveryEmailRequest request,
            Action<ClientModels.SendAccountRecoveryEmailResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void LinkFacebookAccount(ClientModels.LinkFacebookAccountRequest request,
            Action<ClientModels.LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void UpdateUserTitleDisplayName(ClientModels.UpdateUserTitleDisplayNameRequest request,
            Action<ClientModels.UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void UpdatePlayerStatistics(ClientModels.UpdatePlayerStatisticsRequest request,
            Action<ClientModels.UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void GetLeaderboardAroundPlayer(ClientModels.GetLeaderboardAroundPlayerRequest request,
            Action<ClientModels.GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void GetLeaderboard(ClientModels.GetLeaderboardRequest request,
            Action<ClientModels.GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        // The friends board answers with the same result type as the global board.
        public static void GetFriendLeaderboard(ClientModels.GetFriendLeaderboardRequest request,
            Action<ClientModels.GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
        }

        public static void GetFriendsList(ClientModels.GetFriendsListRequest request,
            Action<ClientModels.GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
        {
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
