/*
 * Names the analytics events the game reports, as string constants grouped by kind: device data,
 * Earn Free Coins buttons, screens, other buttons, and gameplay or account events. Each value's
 * prefix (General_, Button_, Screen_, Event_) marks its group, and the rest names the screen, then
 * the control or outcome. Callers pass these strings to DFAnalyticsManager.CustomEvent;
 * CoinDetailsScreen, for example, sends SCREEN_COIN_DETAILS each time it is enabled. Only the
 * string value is reported, so changing a value starts a separate event name, while renaming a
 * constant changes nothing that is sent.
 */
using UnityEngine;

/// <summary>
/// Because the members are const, each value is fixed at compile time and copied into the code that
/// uses it, so an edited value reaches a caller only once that caller is rebuilt.
/// </summary>
public class AnalyticsConstants {
	public const string GENERAL_DEVICE_DATA = "General_DeviceData";

	/// <summary>
	/// Button names for the Earn Free Coins screen follow Button_EarnFreeCoins_&lt;option&gt;, with
	/// one per way of earning coins listed below; the screen itself is SCREEN_EARN_FREE_COINS.
	/// </summary>
	public const string EARN_FREE_COINS_SIGN_IN_BUTTON = "Button_EarnFreeCoins_SignIn";
	public const string EARN_FREE_COINS_MY_ACCOUNT_BUTTON = "Button_EarnFreeCoins_MyAccount";
	public const string EARN_FREE_COINS_WATCH_VIDEOS_BUTTON = "Button_EarnFreeCoins_WatchVideos";
	public const string EARN_FREE_COINS_FACEBOOK_LIKE_BUTTON = "Button_EarnFreeCoins_FacebookLike";
	public const string EARN_FREE_COINS_TWITTER_FOLLOW_BUTTON = "Button_EarnFreeCoins_TwitterFollow";
	public const string EARN_FREE_COINS_RATE_US_BUTTON = "Button_EarnFreeCoins_RateUs";
	public const string EARN_FREE_COINS_GOOGLE_FOLLOW_BUTTON = "Button_EarnFreeCoins_GoogleFollow";
	public const string EARN_FREE_COINS_YOUTUBE_BUTTON = "Button_EarnFreeCoins_YouTube";
	public const string EARN_FREE_COINS_TRIVIA_BUTTON = "Button_EarnFreeCoins_Trivia";
	public const string EARN_FREE_COINS_PLAN_YOUR_GOAL_BUTTON = "Button_EarnFreeCoins_PlanYourGoal";
	public const string EARN_FREE_COINS_DAILY_BONUS_BUTTON = "Button_EarnFreeCoins_DailyBonus";

	/// <summary>
	/// Screen names follow Screen_&lt;screen&gt;, with a further _&lt;part&gt; where a screen has
	/// sub-views, as the tournament map selection and progress chart do.
	/// </summary>
	public const string SCREEN_EARN_FREE_COINS = "Screen_EarnFreeCoins";
	public const string SCREEN_MAIN_MENU = "Screen_MainMenu";
	public const string SCREEN_CHARACTER_SELECTION = "Screen_CharacterSelection";
	public const string SCREEN_QUICKMATCH_GAMEPLAY = "Screen_QuickMatchGameplay";
	public const string SCREEN_CHAMPIONSHIP_GAMEPLAY = "Screen_ChampionshipGameplay";
	public const string SCREEN_TRAINING = "Screen_Training";
	public const string SCREEN_CHALLENGES = "Screen_Challenges";
	public const string SCREEN_TOURNAMENT_MAP_SELECTION = "Screen_Tournament_MapSelection";
	public const string SCREEN_TOURNAMENT_PROGRESS_CHART = "Screen_Tournament_ProgressChart";
	public const string SCREEN_MY_LOCKER = "Screen_MyLocker";
	public const string SCREEN_SETTINGS = "Screen_Settings";
	public const string SCREEN_LEADERBOARD = "Screen_Leaderboard";
	public const string SCREEN_ALERTS = "Screen_Alerts";
	public const string SCREEN_DAILY_BONUS = "Screen_DailyBonus";
	public const string SCREEN_POWERUPS = "Screen_Powerups";
	public const string SCREEN_SIGN_UP = "Screen_SignUp";
	public const string SCREEN_SIGN_IN = "Screen_SignIn";
	public const string SCREEN_MY_ACCOUNT = "Screen_MyAccount";
	public const string SCREEN_QUICK_TOUR = "Screen_QuickTour";
	public const string SCREEN_RULES = "Screen_Rules";
	public const string SCREEN_PAUSE_PANEL = "Screen_PausePanel";
	public const string SCREEN_GAME_OVER = "Screen_GameOver";
	public const string SCREEN_COIN_DETAILS = "Screen_CoinDetails";

	/// <summary>
	/// Buttons outside Earn Free Coins follow Button_&lt;screen&gt;_&lt;control&gt;; the sharing
	/// buttons add the network as a last segment.
	/// </summary>
	public const string BUTTON_MY_LOCKER_RACQUETS = "Button_MyLocker_Racquets";
	public const string BUTTON_MY_LOCKER_SHOES = "Button_MyLocker_Shoes";
	public const string BUTTON_MY_LOCKER_OUTFITS = "Button_MyLocker_Outfits";
	public const string BUTTON_MY_LOCKER_POWERUPS = "Button_MyLocker_Powerups";
	public const string BUTTON_LEADERBOARD_GLOBAL_LEADERBOARD = "Button_Leaderboard_GlobalLeaderboard";
	public const string BUTTON_LEADERBOARD_FACEBOOK_LEADERBOARD = "Button_Leaderboard_FacebookLeaderboard";
	public const string BUTTON_SIGN_IN_FORGOT_PASSWORD = "Button_SignIn_ForgotPassword";
	public const string BUTTON_MAIN_MENU_SHARE_FACEBOOK = "Button_MainMenu_Share_Facebook";
	public const string BUTTON_MAIN_MENU_SHARE_TWITTER = "Button_MainMenu_Share_Twitter";
	public const string BUTTON_MAIN_MENU_SHARE_OTHERS = "Button_MainMenu_Share_Others";
	/// <summary>
	/// The value is spelled Calender, and because only the value is sent, that spelling, not the
	/// constant name, is the event name that reaches the analytics service.
	/// </summary>
	public const string BUTTON_MAIN_MENU_CALENDAR = "Button_MainMenu_Calender";
	public const string BUTTON_MAIN_MENU_TRIVIA = "Button_MainMenu_Trivia";
	public const string BUTTON_MAIN_MENU_PLAN_YOUR_GOAL = "Button_MainMenu_PlanYourGoal";
	public const string BUTTON_MAIN_MENU_QUICK_MATCH = "Button_MainMenu_QuickMatch";
	public const string BUTTON_MAIN_MENU_CHAMPIONSHIP = "Button_MainMenu_Championship";
	public const string BUTTON_POWERUPS_HEALTH = "Button_Powerups_Health";
	public const string BUTTON_POWERUPS_PROTECTION = "Button_Powerups_Protection";
	public const string BUTTON_POWERUPS_INVESTMENT = "Button_Powerups_Investment";
	/// <summary>
	/// Both the powerups screen and My Locker offer the same two insufficient-funds choices, so
	/// each answer is counted per screen beside EVENT_POWERUPS_INSUFFICIENT_FUNDS and
	/// EVENT_MY_LOCKER_INSUFFICIENT_FUNDS.
	/// </summary>
	public const string BUTTON_POWERUPS_INSUFFICIENT_FUNDS_CANCEL = "Button_Powerups_InsufficientFunds_Cancel";
	public const string BUTTON_POWERUPS_INSUFFICIENT_FUNDS_EARN_FREE_COINS = "Button_Powerups_InsufficientFunds_EarnFreeCoins";
	public const string BUTTON_MY_LOCKER_BUY = "Button_MyLocker_Buy";
	public const string BUTTON_MY_LOCKER_INSUFFICIENT_FUNDS_CANCEL = "Button_MyLocker_InsufficientFunds_Cancel";
	public const string BUTTON_MY_LOCKER_INSUFFICIENT_FUNDS_EARN_FREE_COINS = "Button_MyLocker_InsufficientFunds_EarnFreeCoins";



	/// <summary>
	/// Event names follow Event_&lt;what happened&gt;, with a screen segment in front where the
	/// event belongs to one screen.
	/// </summary>
	public const string EVENT_TRAINING_COMPLETE = "Event_TrainingComplete";
	public const string EVENT_CHALLENGE_STARTED = "Event_ChallengeStarted";
	public const string EVENT_GAME_STARTED = "Event_GameStarted";
	public const string EVENT_GAME_OVER = "Event_GameOver";
	public const string EVENT_LOG_IN = "Event_Login";
	/// <summary>
	/// The main-menu Facebook share is split into three outcome events, successful, canceled and
	/// failed, separate from the BUTTON_MAIN_MENU_SHARE_FACEBOOK click.
	/// </summary>
	public const string EVENT_MAIN_MENU_SHARE_FACEBOOK_SUCCESSFUL = "Event_MainMenu_Share_Facebook_Successful";
	public const string EVENT_MAIN_MENU_SHARE_FACEBOOK_CANCELED = "Event_MainMenu_Share_Facebook_Canceled";
	public const string EVENT_MAIN_MENU_SHARE_FACEBOOK_FAILED = "Event_MainMenu_Share_Facebook_Failed";
	public const string EVENT_GAME_MINIMIZED = "Event_GameMinimized";
	public const string EVENT_GAME_QUIT = "Event_GameQuit";
	public const string EVENT_POWERUPS_PURCHASED = "Event_Powerups_Purchased";
	public const string EVENT_POWERUPS_INSUFFICIENT_FUNDS = "Event_Powerups_InsufficientFunds";
	public const string EVENT_MY_LOCKER_ITEM_PURCHASED = "Event_MyLocker_ItemPurchased";
	public const string EVENT_MY_LOCKER_INSUFFICIENT_FUNDS = "Event_MyLocker_InsufficientFunds";
	public const string EVENT_MYLOCKER_ITEM_EQUIPPED = "Event_MyLocker_ItemEquipped";
	/// <summary>
	/// Each powerup type has its own used event, matching the three purchase buttons
	/// BUTTON_POWERUPS_HEALTH, _PROTECTION and _INVESTMENT.
	/// </summary>
	public const string EVENT_POWERUPS_HEALTH_USED = "Event_Powerups_HealthUsed";
	public const string EVENT_POWERUPS_PROTECTION_USED = "Event_Powerups_ProtectionUsed";
	public const string EVENT_POWERUPS_INVESTMENT_USED = "Event_Powerups_InvestmentUsed";
	public const string EVENT_PROFILE_UPDATED = "Event_Profile_Updated";
}
