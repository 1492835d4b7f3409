/*
 * Drives the training match's HUD, its pause panel and its end-of-match scorecard. It keeps two
 * dictionaries of shot counters, one for the player and one for the opponent, keyed by the string
 * constants below. Other scripts bump the counters through IncrementPlayerStats and
 * IncrementOpponenetStats, and showAllStats writes them into their Text fields. Awake publishes
 * the singleton and fills both dictionaries, so counters can be incremented from any Start onward.
 * Pausing, the powerups screen and game over all freeze play by setting Time.timeScale to 0 and
 * later back to 1. At game over the player's counters and the match result are packed into a
 * GameplayStats record for GameConfig, along with coin and experience rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Facebook.Unity;

public class Train_UIGameManager : MonoBehaviour {

	//variables for statistics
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
	/// Flipped by each "Pause" action; while true the pause panel is shown and Time.timeScale is 0.
	/// </summary>
	bool isPaused;
	
	
	public Text PlayerScore;
	public Text EnemyScore;
	
	/// <summary>
	/// Singleton handle assigned in Awake; other scripts reach this manager through it, and the
	/// last instance to wake replaces any earlier one.
	/// </summary>
	public static Train_UIGameManager objTrain_UIGameManager;
	
	public GameObject mPauseGmPanel;
	public GameObject mRestartButton;
	[SerializeField] private GameObject mBackButton;
	[SerializeField] private Text mPausePanelTitle;

	//Variables for statistics//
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
	/// Filled once by InitializeDictionary. A new statistic needs an Add there, a SetTextfield call
	/// in showAllStats and, to be saved, a line in UpdateGlobalStats.
	/// </summary>
	private Dictionary<string, StatisticsData> player_statisticsDictionary;
	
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
	
	private Dictionary<string, StatisticsData> oppo_statisticsDictionary;
	
	public ScoreTextAnimation scoreTextAnim;
	public ScoreTextAnimation faultTextAnim;

    [SerializeField] private GameObject m_powerUpsScreen;
		
	/// <summary>
	/// Cached copies of the GameConfig audio flags. The UI toggles show the inverse, so a checked
	/// toggle means that sound is off.
	/// </summary>
	private bool _bIsSFXOn;
	private bool _bIsMusicOn;
	
	[SerializeField] private Toggle m_musicToggle;
	[SerializeField] private Toggle m_sfxToggle;

	[SerializeField] private ConfirmationPopup m_replayConfirmation;
	[SerializeField] private ConfirmationPopup m_menuConfirmation;
	
	[SerializeField] private GameOverScreen m_gameOverScreen;
	/// <summary>
	/// Set by ShowGameOver. Once true, the "Pause" action returns to the game over screen instead
	/// of toggling pause.
	/// </summary>
	private bool m_bIsGameOver;
	
	[SerializeField] private Button m_menuButton;

	[SerializeField] private ScoreTextAnimation m_outTextAnim;

	/// <summary>
	/// Selects the kind of message ShowWinFlashText shows; that method resets it to None after each
	/// use.
	/// </summary>
	public enum WinType
	{
		None =0,
		GoodShot=1,
		Smash=2,
		Powershot=3,
	}

	public WinType m_winType = WinType.None;
	[SerializeField] private Text m_serveText;
	/// <summary>
	/// Handle to the pending hide, kept so a new serve message can cancel it and restart the
	/// two-second timer.
	/// </summary>
	private Coroutine m_hideServeTextRoutine;

	/******************************************/
	void Awake() 
	{
		objTrain_UIGameManager = this;
		
		player_statisticsDictionary = new Dictionary<string, StatisticsData>();
		oppo_statisticsDictionary = new Dictionary<string, StatisticsData>();

		// Must run after both dictionaries are constructed, because it only adds entries to them.
		InitializeDictionary();
		
		m_bIsGameOver = false;
	}
	/******************************************/
	void Start () 
	{
	
		isPaused = false;
		// Time.timeScale is global and survives scene loads, so it is set back to 1 here in case
		// the previous scene left play frozen.
		Time.timeScale = 1;
		mPauseGmPanel.SetActive(false);

        HidePowerupsScreen();

		m_replayConfirmation.CloseCallbackFunction += OnReplayConfirmationClosed;
		// Each popup is subscribed once per instance and starts hidden; its close callback decides
		// from IsYesClicked whether to act.
		m_replayConfirmation.HidePopup();
		
		m_menuConfirmation.CloseCallbackFunction += OnMenuConfirmationClosed;
		m_menuConfirmation.HidePopup();
		
		m_gameOverScreen.gameObject.SetActive(false);
	}

	private void OnReplayConfirmationClosed()
	{
		m_replayConfirmation.HidePopup();
		
		if (m_replayConfirmation.IsYesClicked)
		{
			// Reloading the active scene restarts the match from scratch, and Start then restores
			// the time scale.
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
	}
	private void OnMenuConfirmationClosed()
	{
		m_menuConfirmation.HidePopup();
		
		if (m_menuConfirmation.IsYesClicked)
		{
			if (GameConfig.Instance)
			{
				GameConfig.Instance.DidPlayerWinLastMatch = false;
			}
			
			// Unfreezes time before leaving, because a paused or game-over scene would otherwise
			// carry a time scale of 0 into the menu.
			Time.timeScale = 1;
			SceneManager.LoadScene("MainMenu");
		}
	}
	
	/********** Pause Panel Functioning *************/
	void OnPausePanelEnabled()
	{
		// Refreshes the audio toggles from GameConfig each time the panel opens. Each toggle is
		// set to the inverse flag, so with music on the music toggle is unchecked. Without a
		// GameConfig, the last cached values are used.
		DFAnalyticsManager.CustomEvent("Screen_PausePanel");
		m_menuButton.gameObject.SetActive(true);
		if (GameConfig.Instance)
		{
			_bIsSFXOn = GameConfig.Instance.IsSFXOn;
			_bIsMusicOn = GameConfig.Instance.IsMusicOn;
		}
		m_musicToggle.isOn = !_bIsMusicOn;
		m_sfxToggle.isOn = !_bIsSFXOn;
		
		if (AudioManager.Instance)
		{
			// Swaps the crowd noise for background music while the panel is open;
			// OnPausePanelDisabled swaps them back.
			AudioManager.Instance.StopAudio(GameSounds.CrowdNoiseSound);
			AudioManager.Instance.PlayAudio(GameSounds.BackgroundSound);

		}
	}
	
	void OnPausePanelDisabled()
	{
		if (GameConfig.Instance)
		{
			Debug.Log("Requesting to save file");
			// Persists any audio toggle changes made while the panel was open.
			GameConfig.Instance.RequestToSaveFile();
		}
		
		if (AudioManager.Instance)
		{
			AudioManager.Instance.StopAudio(GameSounds.BackgroundSound);
			AudioManager.Instance.PlayAudio(GameSounds.CrowdNoiseSound);

		}
	}
	
	/// <summary>
	/// Inverted mapping: an unchecked toggle turns SFX on and a checked one turns it off. For
	/// example, checking the box gives isOn true, which stores IsSFXOn false.
	/// </summary>
	public void OnSFXToggled(Toggle a_toggle)
	{
		if (!a_toggle.isOn)
		{
			_bIsSFXOn = true;
			Debug.Log($"UIGameManager :: OnSFXToggled :: _bIsSFXOn : {_bIsSFXOn}");
			
			if (GameConfig.Instance)
			{
				GameConfig.Instance.IsSFXOn = _bIsSFXOn;
			}
		}
		else
		{
			_bIsSFXOn = false;
			Debug.Log($"UIGameManager :: OnSFXToggled :: _bIsSFXOn : {_bIsSFXOn}");
			
			if (GameConfig.Instance)
			{
				GameConfig.Instance.IsSFXOn = _bIsSFXOn;
			}
		}
	}
	
	/// <summary>
	/// Same inverted mapping as OnSFXToggled, applied to music.
	/// </summary>
	public void OnMusicToggled(Toggle a_toggle) 
	{
		if (!a_toggle.isOn)
		{
			_bIsMusicOn = true;
			Debug.Log($"UIGameManager :: OnMusicToggled :: _bIsMusicOn : {_bIsMusicOn}");
			
			if (GameConfig.Instance)
			{
				GameConfig.Instance.IsMusicOn = _bIsMusicOn;
			}
		}
		else
		{
			_bIsMusicOn = false;
			Debug.Log($"UIGameManager :: OnMusicToggled :: _bIsMusicOn : {_bIsMusicOn}");
			
			if (GameConfig.Instance)
			{
				GameConfig.Instance.IsMusicOn = _bIsMusicOn;
			}
		}
	}

	/// <summary>
	/// Freezes play, grants the reward (500 coins plus 25 experience for a win, 200 coins for a
	/// loss), saves, records the match stats and then shows the game over screen. The reward is
	/// granted again on every call.
	/// </summary>
	public void ShowGameOver()
	{
		Time.timeScale = 0;
		m_bIsGameOver = true;
		
		if (GameConfig.Instance)
		{
			if (Train_GameManager.objTrain_GameManager.isPlayerWin)
			{
				GameConfig.Instance.IncreaseCurrentCoins(500);
				GameConfig.Instance.IncreaseCurrentExperience(25);
				GameConfig.Instance.RequestToSaveFile();
			}
			else
			{
				GameConfig.Instance.IncreaseCurrentCoins(200);
				GameConfig.Instance.RequestToSaveFile();
			}
		}
		
		UpdateGlobalStats();
		
		m_gameOverScreen.gameObject.SetActive(true);
	}

	/// <summary>
	/// Reuses the pause panel as the scorecard. OnPausePanelEnabled switches the menu button on, so
	/// it is switched off again right after that call.
	/// </summary>
	public void ShowScorecardUI()
	{
		m_gameOverScreen.gameObject.SetActive(false);
		mPauseGmPanel.SetActive(true);
		OnPausePanelEnabled();
			
		m_menuButton.gameObject.SetActive(false);
		if (GameConfig.Instance)
		{
			if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch)
			{
				mRestartButton.SetActive(true);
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
			
		showAllStats();
	}

	/// <summary>
	/// Returns from the scorecard to the game over screen; time stays frozen from ShowGameOver.
	/// </summary>
	void HideScorecardUI()
	{
		mPauseGmPanel.SetActive(false);
        m_gameOverScreen.gameObject.SetActive(true);
	}
	
	public void UpdateWinnerText(string a_strTitleText)
	{
		mPausePanelTitle.text = a_strTitleText.ToUpper();
	}

	/// <summary>
	/// Each match adds exactly one win or one loss. Only the player's counters are copied; the
	/// opponent dictionary is not saved.
	/// </summary>
	void UpdateGlobalStats()
	{
		if (GameConfig.Instance)
		{
			GameplayStats stats = new GameplayStats();
		
			if (Train_GameManager.objTrain_GameManager.isPlayerWin)
			{
				stats.iWins = 1;
			}
			else
			{
				stats.iLosses = 1;
			}
			
			stats.iProtectionCount = player_statisticsDictionary[PROTECTIONUSED_KEY].Counter;
			stats.iSmashCount = player_statisticsDictionary[SMASH_KEY].Counter;
			stats.iBackhandCount = player_statisticsDictionary[BACKHANDSHOTS_KEY].Counter;
			stats.iForehandCount = player_statisticsDictionary[FOREHANDSHOTS_KEY].Counter;
			stats.iLoftCount = player_statisticsDictionary[LOFTSHOTS_KEY].Counter;
			stats.iNetCount = player_statisticsDictionary[NETSHOTS_KEY].Counter;
			stats.iOutCount = player_statisticsDictionary[OUTSHOTS_KEY].Counter;
			stats.iVeryEarlyCount = player_statisticsDictionary[VERYEARLY_KEY].Counter;
			stats.iEarlyCount = player_statisticsDictionary[EARLY_KEY].Counter;
			stats.iGoodCount = player_statisticsDictionary[GOOD_KEY].Counter;
			stats.iLateCount = player_statisticsDictionary[LATE_KEY].Counter;
			stats.iVeryLateCount = player_statisticsDictionary[VERYLATE_KEY].Counter;
			stats.iMissCount = player_statisticsDictionary[MISSEDSHOTS_KEY].Counter;
			stats.iHealthCount = player_statisticsDictionary[HEALTHUSED_KEY].Counter;
			stats.iInvestmentCount = player_statisticsDictionary[INVESTMENTUSER_KEY].Counter;

			GameConfig.Instance.AddStats(stats);
		}
	}
	
	/******************/
	public void Action(string action) {
		// Called with a string from UI buttons. Any string other than the three handled cases does
		// nothing.
		switch (action) {
			case "Pause":
				// After game over, the pause button acts as a back button from the scorecard
				// instead of pausing.
				if (m_bIsGameOver)
				{
					HideScorecardUI();
					m_gameOverScreen.gameObject.SetActive(true);
					break;
				}
				
				UpdateWinnerText("Paused");
			// The first press pauses and freezes time; the next one resumes. The panel's
			// visibility follows isPaused.
			isPaused = !isPaused;
			if(isPaused == true){
					OnPausePanelEnabled();
					Time.timeScale = 0;
			}else{
					OnPausePanelDisabled();
					Time.timeScale = 1;
			}
			mRestartButton.SetActive(true);
			mPauseGmPanel.SetActive(isPaused);
				mBackButton.SetActive(true);
			// Rewrites every stat text on each press, so the panel shows the current counts.
			showAllStats();
			break;
			
			case "Restart":
				m_replayConfirmation.ShowPopup();
			break;
			
			case "MainMenu":
				m_menuConfirmation.ShowPopup();
			break;
		}
	}
	/******************/
	public void MainMenu(){
		SceneManager.LoadScene("MainMenu");
	}
	
	public void IncrementPlayerStats(string key)
	{
		// Throws KeyNotFoundException unless key is one of the constants added in
		// InitializeDictionary.
		player_statisticsDictionary[key].IncrementCounter();
	}
	
	public void IncrementOpponenetStats(string key)
	{
		oppo_statisticsDictionary[key].IncrementCounter();
	}
	
	/// <summary>
	/// Writes every counter for both sides into its Text field and shows the current game score
	/// from Train_GameManager.
	/// </summary>
	public void showAllStats()
	{
		player_statisticsDictionary[PROTECTIONUSED_KEY].SetTextfield();
		player_statisticsDictionary[SMASH_KEY].SetTextfield();
		player_statisticsDictionary[BACKHANDSHOTS_KEY].SetTextfield();
		player_statisticsDictionary[FOREHANDSHOTS_KEY].SetTextfield();
		player_statisticsDictionary[LOFTSHOTS_KEY].SetTextfield();
		player_statisticsDictionary[NETSHOTS_KEY].SetTextfield();
		player_statisticsDictionary[OUTSHOTS_KEY].SetTextfield();
		player_statisticsDictionary[VERYEARLY_KEY].SetTextfield();
		player_statisticsDictionary[EARLY_KEY].SetTextfield();
		player_statisticsDictionary[GOOD_KEY].SetTextfield();
		player_statisticsDictionary[LATE_KEY].SetTextfield();
		player_statisticsDictionary[VERYLATE_KEY].SetTextfield();
		player_statisticsDictionary[MISSEDSHOTS_KEY].SetTextfield();
		player_statisticsDictionary[HEALTHUSED_KEY].SetTextfield();
		player_statisticsDictionary[INVESTMENTUSER_KEY].SetTextfield();
		
		PlayerScore.text = Train_GameManager.objTrain_GameManager.PlayerScore + "";
		EnemyScore.text = Train_GameManager.objTrain_GameManager.AIScore + "";
				
		// Right after a set ends, shows that set's final score from the per-set arrays at index
		// currentSet-1 (currentSet 2 reads index 1). It also clears isSetOver, so only the first
		// of this method or ShowGameScoreAnim to run after a set ends sees the flag.
		if(Train_GameManager.objTrain_GameManager.isSetOver){
			Train_GameManager.objTrain_GameManager.isSetOver = false;
			PlayerScore.text = Train_GameManager.objTrain_GameManager.playerScoreArray[Train_GameManager.objTrain_GameManager.currentSet-1] + "";
			EnemyScore.text = Train_GameManager.objTrain_GameManager.AIScoreArray[Train_GameManager.objTrain_GameManager.currentSet-1] + "";
		}
		
		oppo_statisticsDictionary[PROTECTIONUSED_KEY].SetTextfield();
		oppo_statisticsDictionary[SMASH_KEY].SetTextfield();
		oppo_statisticsDictionary[BACKHANDSHOTS_KEY].SetTextfield();
		oppo_statisticsDictionary[FOREHANDSHOTS_KEY].SetTextfield();
		oppo_statisticsDictionary[LOFTSHOTS_KEY].SetTextfield();
		oppo_statisticsDictionary[NETSHOTS_KEY].SetTextfield();
		oppo_statisticsDictionary[OUTSHOTS_KEY].SetTextfield();
		oppo_statisticsDictionary[VERYEARLY_KEY].SetTextfield();
		oppo_statisticsDictionary[EARLY_KEY].SetTextfield();
		oppo_statisticsDictionary[GOOD_KEY].SetTextfield();
		oppo_statisticsDictionary[LATE_KEY].SetTextfield();
		oppo_statisticsDictionary[VERYLATE_KEY].SetTextfield();
		oppo_statisticsDictionary[MISSEDSHOTS_KEY].SetTextfield();
		oppo_statisticsDictionary[HEALTHUSED_KEY].SetTextfield();
		oppo_statisticsDictionary[INVESTMENTUSER_KEY].SetTextfield();
		
	}
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so this method must run only once per instance.
	/// The boolean passed to StatisticsData is false on the opponent side for protection, the five
	/// timing keys, health and investment, and true everywhere else.
	/// </summary>
	void InitializeDictionary()
	{
		//initializing statistics of player
		player_statisticsDictionary.Add(PROTECTIONUSED_KEY, new StatisticsData(player_ProtectionUsedText, true));
		player_statisticsDictionary.Add(SMASH_KEY, new StatisticsData(player_SmashText, true));
		player_statisticsDictionary.Add(BACKHANDSHOTS_KEY, new StatisticsData(player_BackHandShotsText, true));
		player_statisticsDictionary.Add(FOREHANDSHOTS_KEY, new StatisticsData(player_ForeHandShotsText, true));
		player_statisticsDictionary.Add(LOFTSHOTS_KEY, new StatisticsData(player_LoftShotsText, true));
		player_statisticsDictionary.Add(NETSHOTS_KEY, new StatisticsData(player_NetShotsText, true));
		player_statisticsDictionary.Add(OUTSHOTS_KEY, new StatisticsData(player_OutShotsText, true));
		player_statisticsDictionary.Add(VERYEARLY_KEY, new StatisticsData(player_VeryEarlyText, true));
		player_statisticsDictionary.Add(EARLY_KEY, new StatisticsData(player_EarlyText, true));
		player_statisticsDictionary.Add(GOOD_KEY, new StatisticsData(player_GoodText, true));
		player_statisticsDictionary.Add(LATE_KEY, new StatisticsData(player_LateText, true));
		player_statisticsDictionary.Add(VERYLATE_KEY, new StatisticsData(player_VeryLateText, true));
		player_statisticsDictionary.Add(MISSEDSHOTS_KEY, new StatisticsData(player_MissedShotText, true));
		player_statisticsDictionary.Add(HEALTHUSED_KEY, new StatisticsData(player_HeathUsedText, true));
		player_statisticsDictionary.Add(INVESTMENTUSER_KEY, new StatisticsData(player_InvestmentUsedText, true));
		
		//intializing statistics of opponent
		oppo_statisticsDictionary.Add(PROTECTIONUSED_KEY, new StatisticsData(oppo_ProtectionUsedText, false));
		oppo_statisticsDictionary.Add(SMASH_KEY, new StatisticsData(oppo_SmashText, true));
		oppo_statisticsDictionary.Add(BACKHANDSHOTS_KEY, new StatisticsData(oppo_BackHandShotsText, true));
		oppo_statisticsDictionary.Add(FOREHANDSHOTS_KEY, new StatisticsData(oppo_ForeHandShotsText, true));
		oppo_statisticsDictionary.Add(LOFTSHOTS_KEY, new StatisticsData(oppo_LoftShotsText, true));
		oppo_statisticsDictionary.Add(NETSHOTS_KEY, new StatisticsData(oppo_NetShotsText, true));
		oppo_statisticsDictionary.Add(OUTSHOTS_KEY, new StatisticsData(oppo_OutShotsText, true));
		oppo_statisticsDictionary.Add(VERYEARLY_KEY, new StatisticsData(oppo_VeryEarlyText, false));
		oppo_statisticsDictionary.Add(EARLY_KEY, new StatisticsData(oppo_EarlyText, false));
		oppo_statisticsDictionary.Add(GOOD_KEY, new StatisticsData(oppo_GoodText, false));
		oppo_statisticsDictionary.Add(LATE_KEY, new StatisticsData(oppo_LateText, false));
		oppo_statisticsDictionary.Add(VERYLATE_KEY, new StatisticsData(oppo_VeryLateText, false));
		oppo_statisticsDictionary.Add(MISSEDSHOTS_KEY, new StatisticsData(oppo_MissedShotText, true));
		oppo_statisticsDictionary.Add(HEALTHUSED_KEY, new StatisticsData(oppo_HeathUsedText, false));
		oppo_statisticsDictionary.Add(INVESTMENTUSER_KEY, new StatisticsData(oppo_InvestmentUsedText, false));
	}
		
	public void ShowGameScoreAnim()
	{
		// Animates the live score as "player-AI", for example "3-1". If a set has just ended, it
		// animates again with that set's stored score and consumes isSetOver.
		scoreTextAnim.StartAnimation(Train_GameManager.objTrain_GameManager.PlayerScore + "-" + Train_GameManager.objTrain_GameManager.AIScore);
		
		if(Train_GameManager.objTrain_GameManager.isSetOver){
			Train_GameManager.objTrain_GameManager.isSetOver = false;
			scoreTextAnim.StartAnimation(Train_GameManager.objTrain_GameManager.playerScoreArray[Train_GameManager.objTrain_GameManager.currentSet-1] + "-" + Train_GameManager.objTrain_GameManager.AIScoreArray[Train_GameManager.objTrain_GameManager.currentSet-1]);
		}
	}

	public void ShowFaultAnim(string message)
	{
		faultTextAnim.StartAnimation(message);
	}

    public void ShowPowerupsScreen()
    {
        // Freezes play while the powerups screen is open; HidePowerupsScreen restores the time
        // scale.
        Time.timeScale = 0;
        m_powerUpsScreen.SetActive(true);
    }

    public void HidePowerupsScreen()
    {
        m_powerUpsScreen.SetActive(false);
        Time.timeScale = 1;
        
        // Refreshes the player's powerup counters after a choice. Start also calls this method, so
        // the Train_playerManager singleton must already exist by then.
        Train_playerManager.objTrain_playerManager.UpdatePowerupsCounters();
    }

	public void ShowWinFlashText()
	{
		Debug.Log($"ShowWinFlashText :: {m_winType}");
		string flashText = string.Empty;
		switch (m_winType)
		{
			case WinType.GoodShot:
				// The integer overload of Random.Range excludes the upper bound, so this yields 0
				// to 3, one value for each of the four messages.
				int random = UnityEngine.Random.Range(0,4);
				if (random == 0)
				{
					flashText = "GREAT SHOT!";
				}
				if (random == 1)
				{
					flashText = "CRAFTY WINNER!";
				}
				if (random == 2)
				{
					flashText = "WHAT A BEAUTY!";
				}
				if (random == 3)
				{
					flashText = "TOP SHOT!!";
				}
				break;
			
			case WinType.Powershot:
				flashText = "DAZZLING!!!";
				break;
			
			case WinType.Smash:
				// Yields 0 to 2, one value for each of the three smash messages.
				int randomSmash = UnityEngine.Random.Range(0,3);
				if (randomSmash == 0)
				{
					flashText = "SMOKING HOT!";
				}
				if (randomSmash == 1 )
				{
					flashText = "THATS A RIPPER!";
				}
				if (randomSmash == 2 )
				{
					flashText = "DECIMATED!";
				}
				break;
			
			default:
				break;
		}
		
		ShowFlashText(flashText);

		// Cleared so the next point does not reuse this win type unless it is set again.
		m_winType = WinType.None;
	}
	
	public void ShowFlashText(string message)
	{
		m_outTextAnim.StartAnimation(message);
	}

	public void ShowServeText(string playerName)
	{
		m_serveText.gameObject.SetActive(true);
		// Any name other than exactly "Player" gets the opponent message.
		if (playerName == "Player")
		{
			m_serveText.text = "YOUR SERVE";
		}
		else
		{
			m_serveText.text = "OPPONENT TO SERVE";
		}
		// Cancels a pending hide so that serve messages shown in quick succession each stay
		// visible for the full two seconds.
		if (m_hideServeTextRoutine != null)
			StopCoroutine(m_hideServeTextRoutine);
		m_hideServeTextRoutine = StartCoroutine(HideServeText());
	}

	IEnumerator HideServeText()
	{
		// WaitForSeconds runs on scaled time, so while Time.timeScale is 0 the serve text stays
		// visible until play resumes.
		yield return new WaitForSeconds(2);
		m_serveText.gameObject.SetActive(false);
		StopCoroutine(HideServeText());
	}
}
