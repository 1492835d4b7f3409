/*
 * Drives the in-match interface: it keeps per-side shot counters, shows them on the pause and
 * scorecard panel, plays score and flash text animations, and settles the match result. Other
 * scripts reach it through the static objUIGameManager set in Awake, and they feed counters
 * through IncrementPlayerStats and IncrementOpponenetStats using the string key constants. When
 * the match ends, OnGameOver leads to ShowGameOver, which freezes time, folds the player's
 * counters into GameConfig's lifetime stats, computes coin and experience rewards and saves.
 * Pausing, the game-over screen, the scorecard and the coin details screen swap visibility among
 * the same panels, and several paths set Time.timeScale, so the order of those calls matters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;

public class UIGameManager : MonoBehaviour {
	/// <summary>
	/// Keys into both statistics dictionaries. InitializeDictionary registers exactly these fifteen
	/// keys on each side, and any other string makes the increment methods throw
	/// KeyNotFoundException.
	/// </summary>
	public const string PROTECTIONUSED_KEY = "protectionused";
	public const string SMASH_KEY = "smash";
	public const string BACKHANDSHOTS_KEY = "backhandshots";
	public const string FOREHANDSHOTS_KEY = "forehandshots";
	public const string LOFTSHOTS_KEY = "loftshots";
	public const string NETSHOTS_KEY = "netshots";
	public const string OUTSHOTS_KEY = "outshots";
	public const string VERYEARLY_KEY = "Very Early";
	public const string EARLY_KEY = "Early";
	public const string GOOD_KEY = "Good Timing";
	public const string LATE_KEY = "Late";
	public const string VERYLATE_KEY = "Very Late";
	public const string MISSEDSHOTS_KEY = "missedshots";
	public const string HEALTHUSED_KEY = "healthused";
	public const string INVESTMENTUSER_KEY = "investmentused";

	/// <summary>
	/// Kind of winning shot, assigned through the public m_winType field and read by
	/// ShowWinFlashText, which picks a message from it and resets it to None.
	/// </summary>
	public enum WinType
	{
		None,
		GoodShot,
		Smash,
		Powershot
	}

    /// <summary>
    /// Holds the totals from the last ShowGameOver and stays zero until a game over has run.
    /// </summary>
    public int CoinsToGive { get { return m_iCoinsToGive; } }

    public int EXPToGive { get { return m_iEXPToGive; } }

	private bool isPaused;
	public Text PlayerScore;
    public Text EnemyScore;

	#region PausePanel
	/// <summary>
	/// Points to the last instance that ran Awake. The field is static, so it outlives a scene
	/// reload until the new instance's Awake replaces it.
	/// </summary>
	public static UIGameManager objUIGameManager;
	public GameObject mPauseGmPanel;
	public GameObject mRestartButton;
	[SerializeField] private GameObject mBackButton;
	[SerializeField] private Text mPausePanelTitle;
	#endregion

	#region ScoreBoard_Player
	public Text player_ProtectionUsedText;
	public Text player_SmashText;
	public Text player_BackHandShotsText;
	public Text player_ForeHandShotsText;
	public Text player_LoftShotsText;
    public Text player_HeathUsedText;
    public Text player_InvestmentUsedText;
    public Text player_NetShotsText;
	public Text player_OutShotsText;
	public Text player_VeryEarlyText;
	public Text player_EarlyText;
	public Text player_GoodText;
	public Text player_LateText;
	public Text player_VeryLateText;
	public Text player_MissedShotText;

	/// <summary>
	/// Per-match counters for the player, keyed by the constants above. Awake builds them, and
	/// UpdateGlobalStats, the reward maths and showAllStats read them.
	/// </summary>
	Dictionary<string, StatisticsData> player_statisticsDictionary;
	#endregion

	#region ScoreBoard_Opponent
	public Text oppo_ProtectionUsedText;
	public Text oppo_SmashText;
	public Text oppo_BackHandShotsText;
	public Text oppo_ForeHandShotsText;
	public Text oppo_LoftShotsText;
    public Text oppo_HeathUsedText;
    public Text oppo_InvestmentUsedText;
    public Text oppo_NetShotsText;
    public Text oppo_OutShotsText;
    public Text oppo_VeryEarlyText;
    public Text oppo_EarlyText;
    public Text oppo_GoodText;
    public Text oppo_LateText;
	public Text oppo_VeryLateText;
	public Text oppo_MissedShotText;

	Dictionary<string, StatisticsData> oppo_statisticsDictionary;
	#endregion

	public ScoreTextAnimation scoreTextAnim;
	public ScoreTextAnimation faultTextAnim;

	#region PowerUps
	[SerializeField] GameObject m_powerUpsScreen;
	#endregion

	#region Music and SFx
	/// <summary>
	/// Local copies of the audio settings. The toggles show the inverse of these, so a toggle that
	/// is on means the sound is off.
	/// </summary>
	private bool _bIsSFXOn;
	private bool _bIsMusicOn;
	#endregion

	#region Popup
	[SerializeField] ConfirmationPopup m_replayConfirmation;
	[SerializeField] ConfirmationPopup m_menuConfirmation;
	#endregion

	[SerializeField] GameOverScreen m_gameOverScreen;
	/// <summary>
	/// Set once ShowGameOver runs. It switches the Pause action from toggling pause to closing the
	/// scorecard.
	/// </summary>
	bool m_bIsGameOver;
	[SerializeField] Button m_menuButton;

	[SerializeField] ScoreTextAnimation m_outTextAnim;

	#region Scorecard
	[SerializeField] GameObject m_gCoinDetailsScreen;
    int m_iCoinsToGive;
    int m_iEXPToGive;
	#endregion

	#region Settings_Screen
	[SerializeField] Toggle m_musicToggle;
	[SerializeField] Toggle m_sfxToggle;
	#endregion
	#region Coins and EXP
	/// <summary>
	/// Reward values summed by CalculateCoinsToGive. COINS_FOR_NO_ERROR and COINS_FOR_DOMINATION
	/// also supply base amounts for the quick-match default bonus and for CalculateExpToGive.
	/// </summary>
	public const int COINS_PER_GOOD_SMASH = 5;
	public const int COINS_PER_GOOD_NORMAL = 1;
	public const int COINS_PER_POINT_SCORED = 5;
	public const int COINS_PER_GAME_WIN = 20;
	public const int COINS_FOR_NO_ERROR = 100;
	public const int COINS_FOR_DOMINATION = 50;
	public const int COINS_FOR_TOURNAMENT_WIN = 500;
	public const int ALL_TOURNAMENT_WON_BONUS = 5000;

	public int GamesWonCoins { get { return m_iGamesWonCoins; } }

	public int GoodSmashCoins { get { return m_iGoodSmashCoins; } }

	public int GoodNormalCoins { get { return m_iGoodNormalCoins; } }

	public int PointsScoredCoins { get { return m_iPointsScoredCoins; } }

	public int NoErrorCoins { get { return m_iNoErrorCoins; } }

	public int DominationBonus { get { return m_iDominationBonus; } }

	public int QuickMatchWinBonus { get { return m_iQuickMatchWinBonus; } }
	/// <summary>
	/// CalculateCoinsToGive works out the Default variants on every call, whatever the game type.
	/// The non-default values take them over only for a won quick match.
	/// </summary>
	public int QuickMatchWinBonusDefault { get { return m_iQuickMatchWinBonusDefault; } }

	public int QuickMatchOpponentBonus { get { return m_iQuickMatchOpponentBonus; } }
	public int QuickMatchOpponentBonusDefault { get { return m_iQuickMatchOpponentBonusDefault; } }

	public int QuickMatchDifficultyBonus { get { return m_iQuickMatchDifficultyBonus; } }
	public int QuickMatchDifficultyBonusDefault { get { return m_iQuickMatchDifficultyBonusDefault; } }

	public int TournamentMatchNumberBonus { get { return m_iTournamentMatchNumberBonus; } }

	public int TournamentWinBonus { get { return m_iTournamentWinBonus; } }

	public int AllTournamentsWonBonus { get { return m_iAllTournamentsWonBonus; } }

	/// <summary>
	/// Breakdown of the last reward, exposed read-only through the properties above.
	/// </summary>
	int m_iGamesWonCoins, m_iGoodSmashCoins, m_iGoodNormalCoins, m_iPointsScoredCoins, m_iNoErrorCoins, m_iDominationBonus;
	int m_iQuickMatchWinBonus, m_iQuickMatchWinBonusDefault;
	int m_iQuickMatchOpponentBonus, m_iQuickMatchOpponentBonusDefault;
	int m_iQuickMatchDifficultyBonus, m_iQuickMatchDifficultyBonusDefault;
	int m_iTournamentMatchNumberBonus;
	int m_iTournamentWinBonus;
	int m_iAllTournamentsWonBonus;

	[SerializeField] TournamentWonScreen m_tournamentWonScreen;
	#endregion

	public WinType m_winType = WinType.None;

	#region Serve Text
	[SerializeField] Text m_serveText;
	/// <summary>
	/// Handle of the running hide routine. It is kept so a new serve message can cancel the old
	/// timer instead of being hidden early.
	/// </summary>
	Coroutine m_hideServeTextRoutine;
    #endregion

    // Use this for initialization
    void Awake () {
		// The dictionaries are built in Awake rather than Start. Unity runs every Awake in the
		// scene before any Start, so other scripts' Start methods can already increment counters.
		objUIGameManager = this;

		player_statisticsDictionary = new Dictionary<string, StatisticsData>();
		oppo_statisticsDictionary = new Dictionary<string, StatisticsData>();
		InitializeDictionary ();

		m_bIsGameOver = false;

		// The tournament screen starts hidden and only ShowTournamentWon turns it on. Its close
		// callback hides it again.
		m_tournamentWonScreen.gameObject.SetActive (false);
		m_tournamentWonScreen.CloseCallbackFunction += OnTournamentClosed;
	}

	// Use this for initialization
	void Start () {
		isPaused = false;
		// Time scale is global and survives scene loads. A reload from the replay popup, which
		// leaves it at zero after a game over or a pause, therefore comes back running here.
		Time.timeScale = 1;
		mPauseGmPanel.SetActive (false);

        HidePowerupsScreen ();

		// Popups report through CloseCallbackFunction, and each handler reads IsYesClicked to
		// decide whether to act.
		m_replayConfirmation.CloseCallbackFunction += OnReplayConfirmationClosed;
		m_replayConfirmation.HidePopup ();

		m_menuConfirmation.CloseCallbackFunction += OnMenuConfirmationClosed;
		m_menuConfirmation.HidePopup ();

		m_gameOverScreen.gameObject.SetActive (false);

		m_gCoinDetailsScreen.SetActive (false);
	}

	void OnReplayConfirmationClosed()
	{
		m_replayConfirmation.HidePopup ();

		// Reloading the active scene by name restarts the match with fresh counters, because Awake
		// rebuilds the dictionaries.
		if (m_replayConfirmation.IsYesClicked)
			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}

	void OnMenuConfirmationClosed()
	{
		m_menuConfirmation.HidePopup ();

		if (m_menuConfirmation.IsYesClicked)
		{
			//Save if already not saved
			if (GameConfig.Instance)
				GameConfig.Instance.DidPlayerWinLastMatch = GamePlayManager.objGamePlayManager.isPlayerWin;

            // The scale is reset before loading because this popup opens while paused or after
            // game over, where the scale is zero, and that value would carry into the menu scene.
            Time.timeScale = 1;

            SceneManager.LoadScene ("MainMenu");
		}
	}

	/// <summary>
	/// Prepares the shared panel whenever it opens, for a pause or for the scorecard. It logs an
	/// analytics screen event, refreshes the toggles from GameConfig and swaps crowd noise for
	/// background music. OnPausePanelDisabled reverses the audio swap.
	/// </summary>
	void OnPausePanelEnabled() {
		DFAnalyticsManager.CustomEvent ("Screen_PausePanel");

		m_menuButton.gameObject.SetActive (true);

		if (GameConfig.Instance) {
			_bIsSFXOn = GameConfig.Instance.IsSFXOn;
			_bIsMusicOn = GameConfig.Instance.IsMusicOn;
		}

		// Inverted to match the toggle handlers below, where a toggle that is on stands for muted.
		m_musicToggle.isOn = !_bIsMusicOn;
		m_sfxToggle.isOn = !_bIsSFXOn;

		if (AudioManager.Instance)
		{
			AudioManager.Instance.StopAudio (GameSounds.CrowdNoiseSound);
			AudioManager.Instance.PlayAudio (GameSounds.BackgroundSound);
		}
	}

	/// <summary>
	/// Reached when unpausing through the Pause action. It persists GameConfig, including any
	/// toggle changes made in the panel, and restores crowd noise.
	/// </summary>
	void OnPausePanelDisabled() {
		//Save prefs
		if (GameConfig.Instance) {
			Debug.Log ("Requesting to save file");
			GameConfig.Instance.RequestToSaveFile ();
		}

		if (AudioManager.Instance) {
			AudioManager.Instance.StopAudio (GameSounds.BackgroundSound);
			AudioManager.Instance.PlayAudio (GameSounds.CrowdNoiseSound);
		}
	}

	/// <summary>
	/// Entry point at match end. In a championship, a loss deletes the saved tournament file built
	/// from persistentDataPath and CurrentTournamentID. A win in match number 2 takes the
	/// tournament-won path, which still runs ShowGameOver.
	/// </summary>
	public void OnGameOver()
	{
		DFAnalyticsManager.CustomEvent ("Screen_GameOver");

		//If championship and player lost, reset tournament id
		if (GameConfig.Instance && GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
			//Get rid of currently running championship if player loses
			if (!DidPlayerWin && System.IO.File.Exists (Application.persistentDataPath + "/savefile" + GameConfig.Instance.CurrentTournamentID + ".belmerex"))
				System.IO.File.Delete (Application.persistentDataPath + "/savefile" + GameConfig.Instance.CurrentTournamentID + ".belmerex");
			
			// The reward code numbers matches 0, 1 and 2, so 2 is the final. The early return
			// keeps ShowGameOver from running a second time.
			if (GameConfig.Instance.ChampionshipMatchNumber == 2 && DidPlayerWin) {
				ShowTournamentWon ();
				return;
			}
		}

		ShowGameOver ();
	}

	void ShowTournamentWon()
	{
		// Rewards and the game-over screen come first. The tournament screen is then activated on
		// top and is hidden again by OnTournamentClosed.
		ShowGameOver ();

		m_tournamentWonScreen.gameObject.SetActive (true);
	}

	void OnTournamentClosed()
	{
		m_tournamentWonScreen.gameObject.SetActive (false);
	}

	void ShowGameOver()
	{
		// Freezing time stops gameplay behind the screen. The replay reload, through Start, or the
		// menu popup restores it.
		Time.timeScale = 0f;

		m_bIsGameOver = true;

		// Adds this match's player counters into the lifetime stats before the rewards are saved,
		// so the save below keeps them.
		UpdateGlobalStats ();

		if (GameConfig.Instance) {
			// Both branches compute both values. Only a win grants experience and submits the new
			// experience total to PlayFab, and only when the session is logged in.
			if (GamePlayManager.objGamePlayManager.isPlayerWin) {
				m_iCoinsToGive = CalculateCoinsToGive ();
				m_iEXPToGive = CalculateExpToGive ();

				GameConfig.Instance.IncreaseCurrentCoins (m_iCoinsToGive);
				GameConfig.Instance.IncreaseCurrentExperience (m_iEXPToGive);

				GameConfig.Instance.RequestToSaveFile ();

				if (GameConfig.Instance.IsLoggedInForCurrentSession) {
					PlayFabManager.Instance.SubmitScore (GameConfig.Instance.CurrentExperiencePoints);
				} else {
					Debug.Log ("User is not logged in to PlayFab");
				}
			} else {
				// On a loss CalculateExpToGive returns 0, so only coins are granted. These coins
				// still include sets won, smashes, good hits, points and the no-error bonus.
				m_iCoinsToGive = CalculateCoinsToGive ();
				m_iEXPToGive = CalculateExpToGive ();

				GameConfig.Instance.IncreaseCurrentCoins (m_iCoinsToGive);
				GameConfig.Instance.RequestToSaveFile ();
			}
		}

		// Scores are sent as strings; for example, a TotalPlayerScores of 11 is sent as Score_11.
		Dictionary<string, object> dictParams = new Dictionary<string, object> ();
		dictParams.Add ("PlayerScore", "Score_"+ GamePlayManager.objGamePlayManager.TotalPlayerScores);
		dictParams.Add ("AIScore", "Score_"+ GamePlayManager.objGamePlayManager.TotalAIScores);
		DFAnalyticsManager.CustomEvent ("Event_GameOver", dictParams);

		m_gameOverScreen.gameObject.SetActive (true);

		// Domination is recorded only for a won championship match. Every other outcome clears the
		// flag so a value from an earlier match does not carry over.
		if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
			if (DidPlayerWin) {
				GameConfig.Instance.DidDominateChallengeMatch = DidPlayerDominate;
			} else {
				GameConfig.Instance.DidDominateChallengeMatch = false;
			}
		} else {
			GameConfig.Instance.DidDominateChallengeMatch = false;
		}
	}

	/// <summary>
	/// Sums per-event coins and mode bonuses into the breakdown fields and returns their total. The
	/// per-event parts are 20 per set won, 5 per smash counted, 1 per good-timing hit, 5 per point,
	/// 100 for no out, net or miss, and 50 for domination. Mode bonuses come from the default table
	/// for quick matches or from championship amounts.
	/// </summary>
	int CalculateCoinsToGive()
	{
		int retVal = 0;

		//Set's won calculated in normal
		if (GameConfig.Instance.CurrentSets == 1) {
			// Default win bonus by format: one set to 11 gives 100 and one set to another target
			// gives 150. Two sets to 11 gives 150, and two sets to another target gives 200.
			if (GameConfig.Instance.CurrentPoints == 11) {
				m_iQuickMatchWinBonusDefault = COINS_FOR_NO_ERROR;
			} else {
				m_iQuickMatchWinBonusDefault = 150;
			}
		} else {
			//Assuming it's always 11 points for 2 sets
			if (GameConfig.Instance.CurrentPoints == 11) {
				m_iQuickMatchWinBonusDefault = 150;
			} else {
				m_iQuickMatchWinBonusDefault = 200;
			}
		}

		// The opponent bonus is 20 per opponent number. The difficulty bonus below is 0 for
		// Novice, half of the win plus opponent bonus, rounded, for Pro, and the full sum for any
		// other difficulty. For example, 100 + 40 gives 70 at Pro and 140 otherwise.
		m_iQuickMatchOpponentBonusDefault = GameConfig.Instance.CurrentQuickMatchOpponentNumber * COINS_PER_GAME_WIN;

		//Difficulty bonus
		if(GameConfig.Instance.CurrentGameDifficulty == GameConfig.GameDifficulty.Novice) //Novice
			m_iQuickMatchDifficultyBonusDefault = (m_iQuickMatchWinBonusDefault + m_iQuickMatchOpponentBonusDefault) * 0;
		else if (GameConfig.Instance.CurrentGameDifficulty == GameConfig.GameDifficulty.Pro)//Pro
			m_iQuickMatchDifficultyBonusDefault = Mathf.RoundToInt ((m_iQuickMatchWinBonusDefault + m_iQuickMatchOpponentBonusDefault) * 0.50f);
		else
			m_iQuickMatchDifficultyBonusDefault = m_iQuickMatchWinBonusDefault + m_iQuickMatchOpponentBonusDefault;

		// Mode bonuses are assigned here only on a win.
		if (GamePlayManager.objGamePlayManager.isPlayerWin)
		{
			if (GameConfig.Instance) {
				if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch)
				{
					// A won quick match takes the three defaults and zeroes the championship
					// fields, so those fields add nothing to the total.
					m_iQuickMatchWinBonus = m_iQuickMatchWinBonusDefault;
					m_iQuickMatchOpponentBonus = m_iQuickMatchOpponentBonusDefault;
					m_iQuickMatchDifficultyBonus = m_iQuickMatchDifficultyBonusDefault;
					m_iTournamentMatchNumberBonus = 0;
					m_iTournamentWinBonus = 0;
					m_iAllTournamentsWonBonus = 0;
				}
				else if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship)
				{
					m_iQuickMatchOpponentBonus = 0;
					m_iQuickMatchDifficultyBonus = 0;

					// Each tournament ID adds 20% to championship payouts. ID 3 gives a multiplier
					// of 1.6, so match 0 pays 160, match 1 pays 240, and the final pays 320 plus a
					// tournament win bonus of 800.
					float tournamentMultiplier = 1 + GameConfig.Instance.CurrentTournamentID * (20f / 100f);

					if (GameConfig.Instance.ChampionshipMatchNumber == 0) {
						m_iTournamentMatchNumberBonus = Mathf.RoundToInt (100f * tournamentMultiplier);
						m_iTournamentWinBonus = 0;
					} else if (GameConfig.Instance.ChampionshipMatchNumber == 1) {
						m_iTournamentMatchNumberBonus = Mathf.RoundToInt (150f * tournamentMultiplier);
						m_iTournamentWinBonus = 0;
					} else {
						// The final-match amount writes the same multiplier out inline and agrees
						// with CoinPerUnitForMatchWinChampionship.
						m_iTournamentMatchNumberBonus = Mathf.RoundToInt (200f * (1 + (GameConfig.Instance.CurrentTournamentID * (20f / 100f))));
						m_iTournamentWinBonus = Mathf.RoundToInt (COINS_FOR_TOURNAMENT_WIN * tournamentMultiplier);

						//Special bonus if player won all tournaments
						if (GameConfig.Instance.CurrentTournamentID == 9)
							m_iAllTournamentsWonBonus = ALL_TOURNAMENT_WON_BONUS;
					}
				}
			}
		}
		
		//Games won coins
		m_iGamesWonCoins = GamePlayManager.objGamePlayManager.PlayerSetWinCount * COINS_PER_GAME_WIN;

		//Good shots
		m_iGoodSmashCoins = GoodSmashCount * COINS_PER_GOOD_SMASH;
		// GoodSmashCount reads the smash counter and GoodShotCount reads the Good Timing counter.
		// For example, 3 smashes and 12 good hits give 15 and 12 coins.
		m_iGoodNormalCoins = GoodShotCount * COINS_PER_GOOD_NORMAL;

		//Total points scored
		m_iPointsScoredCoins = PointsScoredCount * COINS_PER_POINT_SCORED;

		//Played with no OUT, NET, MISS
		if (DidPlayerPlayWithNoError)
			m_iNoErrorCoins = COINS_FOR_NO_ERROR;
		else
			m_iNoErrorCoins = 0;

		//Dominated the game, no direct win
		m_iDominationBonus = DidPlayerDominate ? COINS_FOR_DOMINATION : 0;

		// Example: a one-set quick match to 11 at Pro against opponent 2, won with 1 set, 11
		// points, 3 smashes, 12 good hits, no errors and no domination. The total is 20 + 15 + 12
		// + 55 + 100 + 100 + 40 + 70 = 412.
		retVal = m_iGamesWonCoins + m_iGoodSmashCoins + m_iGoodNormalCoins + m_iPointsScoredCoins + 
			m_iNoErrorCoins + m_iQuickMatchWinBonus + m_iQuickMatchOpponentBonus + m_iQuickMatchDifficultyBonus + 
			m_iTournamentMatchNumberBonus + m_iTournamentWinBonus +  m_iAllTournamentsWonBonus + m_iDominationBonus;

		return retVal;
	}

	/// <summary>
	/// Experience is granted only on a win. The base is 50 for one set to 11, 100 for two sets to
	/// 11, and 75 or 150 for other targets. Domination doubles it, a championship final adds 200
	/// plus 40 per tournament ID, and ID 9 adds 750 more. Example: one set to 11, dominated, in the
	/// final of tournament 3 gives 50 * 2 + 200 + 120 = 420.
	/// </summary>
	int CalculateExpToGive()
	{
		int retVal = 0;

		if (GamePlayManager.objGamePlayManager.isPlayerWin) {
			//No error win
			if (GameConfig.Instance.CurrentPoints == 11) {
				//One sets = Domination price in normal
				if (GameConfig.Instance.CurrentSets == 1)
					retVal = COINS_FOR_DOMINATION;
				//Two sets = no error price
				else
					retVal = COINS_FOR_NO_ERROR;
			} else {
				//One sets = 75
				if (GameConfig.Instance.CurrentSets == 1)
					retVal = 75;
				//Two sets = 150
				else
					retVal = 150;
			}

			//Domination
			retVal = DidPlayerDominate ? retVal * 2 : retVal;

			//Tournament win
			if (GameConfig.Instance && GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship && GameConfig.Instance.ChampionshipMatchNumber == 2) {
				retVal += 200 + (GameConfig.Instance.CurrentTournamentID * 40);

				//Special bonus if player won all tournaments
				if (GameConfig.Instance.CurrentTournamentID == 9)
					retVal += 750;
			}
		}

		return retVal;
	}

	/// <summary>
	/// Reuses the pause panel as the end-of-match scorecard. The menu button is hidden after
	/// OnPausePanelEnabled has turned it on, so the order of these two calls matters. Restart is
	/// hidden in championships.
	/// </summary>
	public void ShowScorecardUI()
	{
		m_gameOverScreen.gameObject.SetActive (false);

		mPauseGmPanel.SetActive (true);
		OnPausePanelEnabled ();
        m_menuButton.gameObject.SetActive(false);

		if (GameConfig.Instance) {
			if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship)
			{
				mRestartButton.SetActive(false);
			}
			else
			{
				mRestartButton.SetActive(true);
			}
		}
		else
		{
			mRestartButton.SetActive(true);
		}

		showAllStats ();
	}

	/// <summary>
	/// Reached through the Pause action once the game is over, returning from the scorecard to the
	/// game-over screen.
	/// </summary>
	void HideScorecardUI()
	{
		mPauseGmPanel.SetActive (false);

		m_gameOverScreen.gameObject.SetActive (true);
	}
	public void UpdateWinnerText(string a_strTitleText)
	{
		mPausePanelTitle.text = a_strTitleText.ToUpper ();
	}

	/// <summary>
	/// Copies only the player's fifteen counters, plus one win or one loss, into a GameplayStats
	/// record and hands it to GameConfig.AddStats. Opponent counters are not added. ShowGameOver
	/// calls it before saving.
	/// </summary>
	void UpdateGlobalStats()
	{
		if (GameConfig.Instance) {
			GameplayStats pStats = new GameplayStats ();
			if (GamePlayManager.objGamePlayManager.isPlayerWin)
				pStats.iWins = 1;
			else
				pStats.iLosses = 1;

			pStats.iProtectionCount = player_statisticsDictionary [PROTECTIONUSED_KEY].Counter;
			pStats.iSmashCount = player_statisticsDictionary [SMASH_KEY].Counter;
			pStats.iBackhandCount = player_statisticsDictionary [BACKHANDSHOTS_KEY].Counter;
			pStats.iForehandCount = player_statisticsDictionary [FOREHANDSHOTS_KEY].Counter;
			pStats.iLoftCount = player_statisticsDictionary [LOFTSHOTS_KEY].Counter;
			pStats.iNetCount = player_statisticsDictionary [NETSHOTS_KEY].Counter;
			pStats.iOutCount = player_statisticsDictionary [OUTSHOTS_KEY].Counter;
			pStats.iVeryEarlyCount = player_statisticsDictionary [VERYEARLY_KEY].Counter;
			pStats.iEarlyCount = player_statisticsDictionary [EARLY_KEY].Counter;
			pStats.iGoodCount = player_statisticsDictionary [GOOD_KEY].Counter;
			pStats.iLateCount = player_statisticsDictionary [LATE_KEY].Counter;
			pStats.iVeryLateCount = player_statisticsDictionary [VERYLATE_KEY].Counter;
			pStats.iMissCount = player_statisticsDictionary [MISSEDSHOTS_KEY].Counter;
			pStats.iHealthCount = player_statisticsDictionary [HEALTHUSED_KEY].Counter;
			pStats.iInvestmentCount = player_statisticsDictionary [INVESTMENTUSER_KEY].Counter;

			GameConfig.Instance.AddStats (pStats);
		}
	}

	/// <summary>
	/// Dispatches UI button commands by name, and unknown names do nothing. Pause either toggles
	/// the pause state or, after game over, closes the scorecard. Restart and MainMenu only open
	/// confirmation popups, and the popups' close handlers act.
	/// </summary>
	public void Action(string action)
	{
		switch (action)
		{
		case "Pause":
			if (m_bIsGameOver)
			{
				HideScorecardUI ();

				m_gameOverScreen.gameObject.SetActive (true);
			}
			else
			{
                    UpdateWinnerText("Paused");

                // The same Pause action opens and closes the panel. Opening pairs
                // OnPausePanelEnabled with a zero time scale, and closing pairs
                // OnPausePanelDisabled with normal speed.
                isPaused = !isPaused;

				if(isPaused)
				{
					OnPausePanelEnabled ();

					Time.timeScale = 0.0f;
				}
				else
				{
					OnPausePanelDisabled ();

					Time.timeScale = 1.0f;
				}

				if (GameConfig.Instance) {
					if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship)
					{
						mRestartButton.SetActive(false);
					}
					else
					{
						mRestartButton.SetActive(true);
					}
				}
				else
				{
					mRestartButton.SetActive(true);
				}

				mPauseGmPanel.SetActive(isPaused);
				mBackButton.SetActive (true);

				// Stats are refreshed on every toggle, so the counters are current whenever the
				// panel opens.
				showAllStats ();
			}
			break;

		case "Restart":
			m_replayConfirmation.ShowPopup ();
			break;

		case "MainMenu":
			// Championship exits get a warning text before the popup opens; other modes keep the
			// popup's current text.
			if (GameConfig.Instance && GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship)
				m_menuConfirmation.SetMiddleText ("The progress made in the current match and tournament will be lost. Do you still want to exit?");
			
			m_menuConfirmation.ShowPopup ();
			break;
		}
	}

	/// <summary>
	/// Loads the menu scene directly, bypassing the confirmation popup and its handler.
	/// </summary>
	public void MainMenu()
	{
		SceneManager.LoadScene ("MainMenu");
	}

	//Increment PLayer stats
	public void IncrementPlayerStats(string key)
	{
		// The dictionary indexer throws KeyNotFoundException for an unregistered key, so callers
		// pass the key constants.
		player_statisticsDictionary [key].IncrementCounter ();
	}
	//Increment Opponenet Stats
	public void IncrementOpponenetStats(string key)
	{
		oppo_statisticsDictionary [key].IncrementCounter ();
	}

	/// <summary>
	/// Pushes every counter into its bound Text and shows sets won per side. A finished-set flag
	/// from GamePlayManager is consumed here. ShowGameScoreAnim also checks and clears that flag,
	/// so only whichever method runs first sees it.
	/// </summary>
	public void showAllStats(){

        //Player's statistics
        player_statisticsDictionary [PROTECTIONUSED_KEY].SetTextfield ();
		player_statisticsDictionary [SMASH_KEY].SetTextfield ();
		player_statisticsDictionary [BACKHANDSHOTS_KEY].SetTextfield ();
		player_statisticsDictionary [FOREHANDSHOTS_KEY].SetTextfield ();
		player_statisticsDictionary [LOFTSHOTS_KEY].SetTextfield ();
		player_statisticsDictionary [NETSHOTS_KEY].SetTextfield ();
		player_statisticsDictionary [OUTSHOTS_KEY].SetTextfield ();
		player_statisticsDictionary [VERYEARLY_KEY].SetTextfield ();
		player_statisticsDictionary [EARLY_KEY].SetTextfield ();
		player_statisticsDictionary [GOOD_KEY].SetTextfield ();
		player_statisticsDictionary [LATE_KEY].SetTextfield ();
		player_statisticsDictionary [VERYLATE_KEY].SetTextfield ();
		player_statisticsDictionary [MISSEDSHOTS_KEY].SetTextfield ();
        player_statisticsDictionary [HEALTHUSED_KEY].SetTextfield();
        player_statisticsDictionary [INVESTMENTUSER_KEY].SetTextfield();
		PlayerScore.text = GamePlayManager.objGamePlayManager.PlayerSetWinCount.ToString();
        EnemyScore.text = GamePlayManager.objGamePlayManager.AISetWinCount.ToString();

		if (GamePlayManager.objGamePlayManager.isSetOver) {
            GamePlayManager.objGamePlayManager.isSetOver = false;

            PlayerScore.text = GamePlayManager.objGamePlayManager.PlayerSetWinCount.ToString();
            EnemyScore.text = GamePlayManager.objGamePlayManager.AISetWinCount.ToString();
        }

		//Opponent's statistics
		oppo_statisticsDictionary [PROTECTIONUSED_KEY].SetTextfield ();
		oppo_statisticsDictionary [SMASH_KEY].SetTextfield ();
		oppo_statisticsDictionary [BACKHANDSHOTS_KEY].SetTextfield ();
		oppo_statisticsDictionary [FOREHANDSHOTS_KEY].SetTextfield ();
		oppo_statisticsDictionary [LOFTSHOTS_KEY].SetTextfield ();
		oppo_statisticsDictionary [NETSHOTS_KEY].SetTextfield ();
		oppo_statisticsDictionary [OUTSHOTS_KEY].SetTextfield ();
		oppo_statisticsDictionary [VERYEARLY_KEY].SetTextfield ();
		oppo_statisticsDictionary [EARLY_KEY].SetTextfield ();
		oppo_statisticsDictionary [GOOD_KEY].SetTextfield ();
		oppo_statisticsDictionary [LATE_KEY].SetTextfield ();
		oppo_statisticsDictionary [VERYLATE_KEY].SetTextfield ();
		oppo_statisticsDictionary [MISSEDSHOTS_KEY].SetTextfield ();
        oppo_statisticsDictionary[HEALTHUSED_KEY].SetTextfield();
        oppo_statisticsDictionary[INVESTMENTUSER_KEY].SetTextfield();
	}


	/// <summary>
	/// Binds each key to its Text field for both sides. The second constructor argument is true for
	/// every player entry but false for the opponent's protection, five timing, health and
	/// investment entries. A new key must be added here on both sides, because showAllStats and
	/// UpdateGlobalStats index them directly.
	/// </summary>
	void InitializeDictionary(){
		
		player_statisticsDictionary.Add (PROTECTIONUSED_KEY, new StatisticsData (player_ProtectionUsedText, true));
		player_statisticsDictionary.Add (SMASH_KEY, new StatisticsData (player_SmashText, true));
		player_statisticsDictionary.Add (BACKHANDSHOTS_KEY, new StatisticsData (player_BackHandShotsText, true));
		player_statisticsDictionary.Add (FOREHANDSHOTS_KEY, new StatisticsData (player_ForeHandShotsText, true));
		player_statisticsDictionary.Add (LOFTSHOTS_KEY, new StatisticsData (player_LoftShotsText, true));
		player_statisticsDictionary.Add (NETSHOTS_KEY, new StatisticsData (player_NetShotsText, true));
		player_statisticsDictionary.Add (OUTSHOTS_KEY, new StatisticsData (player_OutShotsText, true));
		player_statisticsDictionary.Add (VERYEARLY_KEY, new StatisticsData (player_VeryEarlyText, true));
		player_statisticsDictionary.Add (EARLY_KEY, new StatisticsData (player_EarlyText, true));
		player_statisticsDictionary.Add (GOOD_KEY, new StatisticsData (player_GoodText,true));
		player_statisticsDictionary.Add (LATE_KEY, new StatisticsData (player_LateText, true));
		player_statisticsDictionary.Add (VERYLATE_KEY, new StatisticsData (player_VeryLateText, true));
		player_statisticsDictionary.Add (MISSEDSHOTS_KEY, new StatisticsData (player_MissedShotText, true));
        player_statisticsDictionary.Add(HEALTHUSED_KEY, new StatisticsData(player_HeathUsedText, true));
        player_statisticsDictionary.Add(INVESTMENTUSER_KEY, new StatisticsData(player_InvestmentUsedText, true));

        oppo_statisticsDictionary.Add (PROTECTIONUSED_KEY, new StatisticsData (oppo_ProtectionUsedText, false));
		oppo_statisticsDictionary.Add (SMASH_KEY, new StatisticsData (oppo_SmashText, true));
		oppo_statisticsDictionary.Add (BACKHANDSHOTS_KEY, new StatisticsData (oppo_BackHandShotsText, true));
		oppo_statisticsDictionary.Add (FOREHANDSHOTS_KEY, new StatisticsData (oppo_ForeHandShotsText, true));
		oppo_statisticsDictionary.Add (LOFTSHOTS_KEY, new StatisticsData (oppo_LoftShotsText, true));
		oppo_statisticsDictionary.Add (NETSHOTS_KEY, new StatisticsData (oppo_NetShotsText, true));
		oppo_statisticsDictionary.Add (OUTSHOTS_KEY, new StatisticsData (oppo_OutShotsText, true));
		oppo_statisticsDictionary.Add (VERYEARLY_KEY, new StatisticsData (oppo_VeryEarlyText, false));
		oppo_statisticsDictionary.Add (EARLY_KEY, new StatisticsData (oppo_EarlyText, false));
		oppo_statisticsDictionary.Add (GOOD_KEY, new StatisticsData (oppo_GoodText, false));
		oppo_statisticsDictionary.Add (LATE_KEY, new StatisticsData (oppo_LateText, false));
		oppo_statisticsDictionary.Add (VERYLATE_KEY, new StatisticsData (oppo_VeryLateText, false));
		oppo_statisticsDictionary.Add (MISSEDSHOTS_KEY, new StatisticsData (oppo_MissedShotText, true));
        oppo_statisticsDictionary.Add(HEALTHUSED_KEY, new StatisticsData(oppo_HeathUsedText, false));
        oppo_statisticsDictionary.Add(INVESTMENTUSER_KEY, new StatisticsData(oppo_InvestmentUsedText, false));
	}

	/// <summary>
	/// Animates the running point score, for example 7-5. When a set has just ended, a second
	/// animation starts with that set's final score, read from the per-set arrays at currentSet -
	/// 1, and isSetOver is cleared.
	/// </summary>
	public void ShowGameScoreAnim()
	{
		scoreTextAnim.StartAnimation (GamePlayManager.objGamePlayManager.PlayerScore + "-" + GamePlayManager.objGamePlayManager.AIScore);
		if (GamePlayManager.objGamePlayManager.isSetOver) {
			GamePlayManager.objGamePlayManager.isSetOver = false;
			scoreTextAnim.StartAnimation (GamePlayManager.objGamePlayManager.playerScoreArray [GamePlayManager.objGamePlayManager.currentSet - 1] + "-"
										+ GamePlayManager.objGamePlayManager.AIScoreArray [GamePlayManager.objGamePlayManager.currentSet - 1]);
		}
	}
	public void ShowFaultAnim(string message)
	{
		faultTextAnim.StartAnimation (message);
	}

	#region PowerUps
	/// <summary>
	/// Freezes time while the power-up screen is open. HidePowerupsScreen restores normal speed and
	/// refreshes power-up counters, and Start calls it, so PlayerManager.objPlayerManager must
	/// already be assigned when this Start runs.
	/// </summary>
	public void ShowPowerupsScreen()
	{
		Time.timeScale = 0f;
		m_powerUpsScreen.SetActive (true);
	}

	public void HidePowerupsScreen()
	{
		m_powerUpsScreen.SetActive (false);
		Time.timeScale = 1f;

		PlayerManager.objPlayerManager.UpdatePowerupsCounters ();
	}
	#endregion


	#region OnButton_Toggled
	/// <summary>
	/// A toggle that is on means muted. isOn false stores true in both the local copy and
	/// GameConfig, and isOn true stores false. The value is saved when the pause panel closes.
	/// </summary>
	public void OnSFXToggled(Toggle a_toggle)
	{
		if (!a_toggle.isOn)
		{
			_bIsSFXOn = true;
			Debug.Log ("UIGameManager :: OnSFXToggled :: _bIsSFXOn : "+_bIsSFXOn);

			if(GameConfig.Instance)
				GameConfig.Instance.IsSFXOn = _bIsSFXOn;
		}
		else
		{
			_bIsSFXOn = false;
			Debug.Log ("UIGameManager :: OnSFXToggled :: _bIsSFXOn : "+_bIsSFXOn);

			if(GameConfig.Instance)
				GameConfig.Instance.IsSFXOn = _bIsSFXOn;
		}
	}

	/// <summary>
	/// Uses the same inverted mapping as OnSFXToggled, applied to music.
	/// </summary>
	public void OnMusicToggled(Toggle a_toggle)
	{
		if (!a_toggle.isOn)
		{
			_bIsMusicOn = true;
			Debug.Log ("UIGameManager :: OnMusicToggled :: _bIsMusicOn : "+_bIsMusicOn);
			if(GameConfig.Instance)
				GameConfig.Instance.IsMusicOn = _bIsMusicOn;
		}
		else
		{
			_bIsMusicOn = false;
			Debug.Log ("UIGameManager :: OnMusicToggled :: _bIsMusicOn : "+_bIsMusicOn);
			if(GameConfig.Instance)
				GameConfig.Instance.IsMusicOn = _bIsMusicOn;
		}
	}
	#endregion


	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so GoodShot picks one of four
	/// messages and Smash one of three. None shows an empty string. m_winType is reset afterwards
	/// so a later point without a classified win does not repeat the message.
	/// </summary>
	public void ShowWinFlashText()
	{
		Debug.Log ("ShowWinFlashText :: "+m_winType);
		string text = string.Empty;
		switch (m_winType) 
		{
		case WinType.GoodShot:
			int flashType = UnityEngine.Random.Range (0, 4);
			if (flashType == 0) {
				text = "GREAT SHOT!";
			}
			if (flashType == 1) {
				text = "CRAFTY WINNER!";
			}
			if (flashType == 2) {
				text = "WHAT A BEAUTY!";
			}
			if (flashType == 3) {
				text = "TOP SHOT!!";
			}
			break;

		case WinType.Powershot:
			text = "DAZZLING!!!";
			break;

		case WinType.Smash:
			int smasType = UnityEngine.Random.Range (0, 3);
			if (smasType == 0) {
				text = "SMOKING HOT!";
			}
			if (smasType == 1) {
				text = "THATS A RIPPER!";
			}
			if (smasType == 2) {
				text = "DECIMATED!";
			}
			break;

		default:
			break;
		}

		ShowFlashText (text);

		m_winType = WinType.None;
	}
	public void ShowFlashText(string message)
	{
		m_outTextAnim.StartAnimation (message);
	}

    /// <summary>
    /// Coin details and the game-over screen swap places, and OnBackClickedInCoinDetails swaps them
    /// back.
    /// </summary>
    public void ShowCoinDetailsScreen()
	{
        m_gameOverScreen.gameObject.SetActive (false);

        m_gCoinDetailsScreen.SetActive (true);
	}

	public void OnBackClickedInCoinDetails()
	{
		m_gCoinDetailsScreen.SetActive (false);
		m_gameOverScreen.gameObject.SetActive (true);
	}

	/// <summary>
	/// Read during the reward calculation, straight from the player's per-match counters.
	/// </summary>
	public int GoodSmashCount
	{
		get
		{
			return player_statisticsDictionary [SMASH_KEY].Counter;
		}
	}

	public int GoodShotCount
	{
		get
		{
			return player_statisticsDictionary [GOOD_KEY].Counter;
		}
	}

	public int PointsScoredCount
	{
		get
		{
			return GamePlayManager.objGamePlayManager.TotalPlayerScores;
		}
	}

	public int GamesWonCount
	{
		get
		{
			return GamePlayManager.objGamePlayManager.PlayerSetWinCount;
		}
	}

	/// <summary>
	/// Asks GamePlayManager on every read. It feeds the domination coin bonus, the doubled
	/// experience and the championship domination flag.
	/// </summary>
	public bool DidPlayerDominate
	{
		get
		{
			return GamePlayManager.objGamePlayManager.DidPlayerDominate ();
		}
	}

	/// <summary>
	/// True only when the out, net and missed counters are all zero; the timing counters do not
	/// count as errors.
	/// </summary>
	public bool DidPlayerPlayWithNoError
	{
		get
		{
			return 
				player_statisticsDictionary [OUTSHOTS_KEY].Counter == 0 &&
				player_statisticsDictionary [NETSHOTS_KEY].Counter == 0 &&
				player_statisticsDictionary [MISSEDSHOTS_KEY].Counter == 0;
		}
	}

	public bool DidPlayerWin
	{
		get
		{
			return GamePlayManager.objGamePlayManager.isPlayerWin;
		}
	}

	/// <summary>
	/// Mirrors the match bonus in CalculateCoinsToGive without writing any fields, so the two
	/// formulas change together. With ID 2, match 0 gives 140, match 1 gives 210, and any other
	/// match number gives 280.
	/// </summary>
	public int CoinPerUnitForMatchWinChampionship
	{
		get
		{
			int retVal = 0;

			float tournamentMultiplier = 1 + GameConfig.Instance.CurrentTournamentID * (20f / 100f);

			if (GameConfig.Instance.ChampionshipMatchNumber == 0) {
				retVal = Mathf.RoundToInt (100f * tournamentMultiplier);
			} else if (GameConfig.Instance.ChampionshipMatchNumber == 1) {
				retVal = Mathf.RoundToInt (150f * tournamentMultiplier);
			} else {
				retVal = Mathf.RoundToInt (200f * (1 + (GameConfig.Instance.CurrentTournamentID * (20f / 100f))));
			}

			return retVal;
		}
	}

	/// <summary>
	/// True for a win when ChampionshipMatchNumber is 2, the final in the reward code.
	/// </summary>
	public bool DidPlayerWinTournament
	{
		get
		{
			bool retVal = false;

			if (DidPlayerWin) {
				if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
					retVal = true;
				}
			}

			return retVal;
		}
	}

	/// <summary>
	/// Adds the tournament ID 9 condition to DidPlayerWinTournament, matching the 5000-coin and
	/// 750-experience bonuses.
	/// </summary>
	public bool DidPlayerWinAllTournaments
	{
		get
		{
			bool retVal = false;

			if (DidPlayerWin) {
				if (GameConfig.Instance.CurrentTournamentID == 9 && GameConfig.Instance.ChampionshipMatchNumber == 2) {
					retVal = true;
				}
			}

			return retVal;
		}
	}

	/// <summary>
	/// Base 500 scaled by the tournament multiplier; for example, ID 4 gives a multiplier of 1.8
	/// and a result of 900.
	/// </summary>
	public int CoinPerUnitForTournamentWin
	{
		get
		{
			int retVal = 0;

			float tournamentMultiplier = 1 + GameConfig.Instance.CurrentTournamentID * (20f / 100f);

			retVal = Mathf.RoundToInt(COINS_FOR_TOURNAMENT_WIN * tournamentMultiplier );

			return retVal;
		}
	}

	/// <summary>
	/// Shows whose serve it is and restarts a two-second hide timer. Stopping the previous routine
	/// keeps a quick second serve message from being hidden by the first timer.
	/// </summary>
	public void ShowServeText(GamePlayManager.PlayerType playerName)
	{
        m_serveText.gameObject.SetActive (true);

        if (playerName == GamePlayManager.PlayerType.Player)
            m_serveText.text = "YOUR SERVE";
        else
			m_serveText.text = "OPPONENT TO SERVE";

		if (m_hideServeTextRoutine != null)
			StopCoroutine (m_hideServeTextRoutine);
		m_hideServeTextRoutine = StartCoroutine (HideServeText ());
    }

    
	/// <summary>
	/// WaitForSeconds uses scaled time, so while Time.timeScale is zero the text stays visible
	/// until play resumes.
	/// </summary>
	private IEnumerator HideServeText()
	{
        yield return new WaitForSeconds(2f);
        m_serveText.gameObject.SetActive(false);
		StopCoroutine (HideServeText ());
    }
}
