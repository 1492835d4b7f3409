using System;
using System.Collections.Generic;

namespace PlayFab.PlayStreamModels
{
	/// <summary>
	/// Level and AlertState are nullable, so an absent value stays distinct from each enum's first
	/// member, which is what a plain enum field defaults to.
	/// </summary>
	public class TitleHighErrorRateEventData : PlayStreamEventBase
	{
		public string GraphUrl;
		public string AlertEventId;
		public string API;
		public string ErrorCode;
		public AlertLevel? Level;
		public AlertStates? AlertState;
	}

	public class TitleInitiatedPlayerPasswordResetEventData : PlayStreamEventBase
	{
		public string PlayerId;
		public string PlayerRecoveryEmailAddress;
		public string PasswordResetId;
		public string UserId;
		public string DeveloperId;
	}

	/// <summary>
	/// Each Previous* field pairs with the same-named new value. The nullable doubles keep "not
	/// sent" apart from a real 0.
	/// </summary>
	public class TitleLimitChangedEventData : PlayStreamEventBase
	{
		public string LimitId;
		public string LimitDisplayName;
		public MetricUnit? Unit;
		public string TransactionId;
		public double? PreviousPriceUSD;
		public double? PreviousValue;
		public double? PriceUSD;
		public double? Value;
	}

	public class TitleModifiedGameBuildEventData : PlayStreamEventBase
	{
		public string BuildId;
		public List<Region> Regions;
		/// <summary>
		/// These ints are not nullable, so an unset value reads as 0 rather than as missing.
		/// </summary>
		public int MinFreeGameSlots;
		public int MaxGamesPerHost;
		public string UserId;
		public string DeveloperId;
	}

	public class TitleNewsUpdatedEventData : PlayStreamEventBase
	{
		public string NewsId;
		public string NewsTitle;
		/// <summary>
		/// DateCreated is not nullable; left unset it holds DateTime.MinValue, not null.
		/// </summary>
		public DateTime DateCreated;
		public NewsStatus? Status;
	}

	public class TitlePermissionsPolicyChangedEventData : PlayStreamEventBase
	{
		public string PolicyName;
		public string NewPolicy;
		public string UserId;
		public string DeveloperId;
	}

	public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
	{
		public int Revision;
		public string UserId;
		public string DeveloperId;
	}

	/// <summary>
	/// Unlike TitleLimitChangedEventData, this also carries the level names and the requesting user
	/// and developer ids.
	/// </summary>
	public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
	{
		public string LimitId;
		public string LimitDisplayName;
		public MetricUnit? Unit;
		public string TransactionId;
		public string PreviousLevelName;
		public double? PreviousPriceUSD;
		public double? PreviousValue;
		public string LevelName;
		public double? PriceUSD;
		public double? Value;
		public string UserId;
		public string DeveloperId;
	}

	public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
	{
		/// <summary>
		/// This uses NameId, while the task events below use NameIdentifier. The two have the same
		/// fields but are separate types, so one cannot be assigned to the other without copying.
		/// </summary>
		public NameId ScheduledTask;
		public string FunctionName;
		public ExecuteCloudScriptResult CloudScriptExecutionResult;
	}

	public class TitleSecretKeyEventData : PlayStreamEventBase
	{
		public string SecretKeyId;
		public string SecretKeyName;
		public bool? Disabled;
		public DateTime? ExpiryDate;
		public bool? Deleted;
		public string UserId;
		public string DeveloperId;
	}

	public class TitleStartedTaskEventData : PlayStreamEventBase
	{
		public NameIdentifier ScheduledTask;
		public string TaskType;
		/// <summary>
		/// Parameter is typed as object, so its shape is not fixed here and readers must inspect or
		/// cast it.
		/// </summary>
		public object Parameter;
		public string TaskInstanceId;
		public string ScheduledByUserId;
		public string UserId;
		public string DeveloperId;
	}

	public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
	{
		public string StatisticName;
		/// <summary>
		/// This is uint, so it cannot be negative, unlike PlayerStatistic.StatisticVersion, which
		/// is int.
		/// </summary>
		public uint StatisticVersion;
		public StatisticResetIntervalOption? ScheduledResetInterval;
		public DateTime? ScheduledResetTime;
	}

	public class TitleStoreUpdatedEventData : PlayStreamEventBase
	{
		public string CatalogVersion;
		public string StoreId;
		public bool Deleted;
		public string UserId;
		public string DeveloperId;
	}

	public class TitleUpdatedTaskEventData : PlayStreamEventBase
	{
		public NameIdentifier ScheduledTask;
		public bool HasRenamed;
		public string UserId;
		public string DeveloperId;
	}

	[Serializable]
	public class CouponGrantedInventoryItem
	{
		public string InstanceId;
		public string ItemId;
		public string CatalogVersion;
	}

	[Serializable]
	public class LogStatement
	{
		public string Level;
		public string Message;
		/// <summary>
		/// Data is an untyped payload; its shape depends on what the script logged.
		/// </summary>
		public object Data;
	}

	[Serializable]
	public class ScriptExecutionError
	{
		public string Error;
		public string Message;
		public string StackTrace;
	}

	[Serializable]
	public class ExecuteCloudScriptResult
	{
		public string FunctionName;
		public int Revision;
		public object FunctionResult;
		public List<LogStatement> Logs;
		public double ExecutionTimeSeconds;
		public double ProcessorTimeSeconds;
		/// <summary>
		/// As a uint this tops out at 4,294,967,295 bytes, about 4 GiB.
		/// </summary>
		public uint MemoryConsumedBytes;
		public int APIRequestsIssued;
		public int HttpRequestsIssued;
		public ScriptExecutionError Error;
	}

	/// <summary>
	/// ContinentCode and CountryCode are not nullable here, so unset values read as each enum's
	/// first member. EventLocation uses nullable versions of the same fields.
	/// </summary>
	[Serializable]
	public class PlayerLocation
	{
		/// <summary>
		/// Continent determined for the player.
		/// </summary>
		public ContinentCode ContinentCode;
		/// <summary>
		/// Country determined for the player.
		/// </summary>
		public CountryCode CountryCode;
		/// <summary>
		/// City determined for the player.
		/// </summary>
		public string City;
		/// <summary>
		/// Geographical latitude as determined by location services
		/// </summary>
		public double? Latitude;
		/// <summary>
		/// Geographical longitude as determined by location services
		/// </summary>
		public double? Longitude;
	}

	[Serializable]
	public class AdCampaignAttribution
	{
		public string Platform;
		public string CampaignId;
		public DateTime AttributedAt;
	}

	[Serializable]
	public class PushNotificationRegistration
	{
		public PushNotificationPlatform? Platform;
		/// <summary>
		/// The Amazon Resource Name (ARN) for push notifications.
		/// </summary>
		public string NotificationEndpointARN;
	}

	[Serializable]
	public class PlayerLinkedAccount
	{
		public LoginIdentityProvider? Platform;
		/// <summary>
		/// LinkedPlatform unique user identifier.
		/// </summary>
		public string PlatformUserId;
		/// <summary>
		/// LinkedPlatform username.
		/// </summary>
		public string Username;
		/// <summary>
		/// LinkedPlatform account email address.
		/// </summary>
		public string Email;
	}

	[Serializable]
	public class PlayerStatistic
	{
		/// <summary>
		/// Unique ID of the statistic.
		/// </summary>
		public string Id;
		/// <summary>
		/// Statistic version.
		/// </summary>
		public int StatisticVersion;
		/// <summary>
		/// Statistic value.
		/// </summary>
		public int StatisticValue;
		/// <summary>
		/// Unique name of the statistic.
		/// </summary>
		public string Name;
	}

	[Serializable]
	public class NameIdentifier
	{
		/// <summary>
		/// Unique name
		/// </summary>
		public string Name;
		/// <summary>
		/// Unique ID
		/// </summary>
		public string Id;
	}

	[Serializable]
	public class APISettings
	{
		public bool AllowClientToAddVirtualCurrency;
		public bool AllowClientToSubtractVirtualCurrency;
		public bool AllowClientToPostPlayerStatistics;
		public bool AllowClientToStartGames;
		public bool AllowServerToDeleteUsers;
		public bool UseSandboxPayments;
		public bool UseExternalGameServerProvider;
		public bool AllowNonUniquePlayerDisplayNames;
	}

	[Serializable]
	public class EventLocation
	{
		/// <summary>
		/// Continent determined for the player.
		/// </summary>
		public ContinentCode? ContinentCode;
		/// <summary>
		/// Country determined for the player.
		/// </summary>
		public CountryCode? CountryCode;
		/// <summary>
		/// City determined for the player.
		/// </summary>
		public string City;
		/// <summary>
		/// Geographical latitude as determined by location services
		/// </summary>
		public double? Latitude;
		/// <summary>
		/// Geographical longitude as determined by location services
		/// </summary>
		public double? Longitude;
	}

	/// <summary>
	/// NameId has the same shape as NameIdentifier. Keep both, because different event types
	/// reference each one.
	/// </summary>
	[Serializable]
	public class NameId
	{
		/// <summary>
		/// Unique name
		/// </summary>
		public string Name;
		/// <summary>
		/// Unique ID
		/// </summary>
		public string Id;
	}

	[Serializable]
	public class PlayStreamEventHistory
	{
		public string ParentTriggerId;
		public string ParentEventId;
		public bool TriggeredEvents;
	}
}
