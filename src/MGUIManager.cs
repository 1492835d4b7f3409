/*
 * Drives the in-match UI as a scene-wide singleton: score, shuttle and swipe-timing readouts, a
 * pause panel that also serves as the end-of-challenge scorecard, confirmation popups for leaving
 * or replaying, and a power-up panel. Pausing, the power-up panel and the health popups all stop
 * play by setting Time.timeScale to 0, and resume it by setting it to 1. At game over it judges
 * win or loss against the par score, computes coin and experience rewards from the selected
 * sub-challenge, writes them to GameConfig and asks it to save. Per-shot statistics live in a
 * dictionary keyed by the string constants, built once in Awake and incremented through
 * IncrementPlayerStats.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MGUIManager : MonoBehaviour
{
    /// <summary>
    /// Chooses the pool of flash messages in ShowWinFlashText; None produces an empty message.
    /// </summary>
    public enum WinType
    {
        None,
        GoodShot,
        Smash,
        Powershot
    }

    /// <summary>
    /// Awake overwrites this on every new instance, so the last manager to wake is the one
    /// returned, and Instance is null before any Awake has run.
    /// </summary>
    private static MGUIManager _instance;
    public static MGUIManager Instance { get { return _instance; } }

    [SerializeField]
    Text _shuttleCounterText;
    [SerializeField]
    Text _playerScoreText;
    [SerializeField]
    Slider _swipeTimingSlider;
    [SerializeField]
    Text _swipeTimingText;

    /// <summary>
    /// Flipped by OnPauseButtonToggled; ShowGameOver clears it so that the next toggle opens the
    /// panel rather than closing it.
    /// </summary>
    private bool _bIsPaused;

    [SerializeField]
    GameObject _pausePanel;

    [SerializeField]
    Text m_titleText;

    [SerializeField]
    Button m_backButton;

    [SerializeField]
    Button m_menuBtn;
    [SerializeField]
    Button m_restartBtn;

    /// <summary>
    /// Keys into the statistics dictionary. The five timing keys are also the labels
    /// UpdateSwipeTiming shows, so editing their text changes both the on-screen label and the key
    /// callers must pass.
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

    public Text panel_player_ScoreText;
    public Text panel_shuttleLeftText;
    public Text player_ProtectionUsedText;
    public Text player_HeathUsedText;
    public Text player_InvestmentUsedText;
    public Text player_SmashText;
    public Text player_BackHandShotsText;
    public Text player_ForeHandShotsText;
    public Text player_LoftShotsText;
    public Text player_NetShotsText;
    public Text player_OutShotsText;
    public Text player_VeryEarlyText;
    public Text player_EarlyText;
    public Text player_GoodText;
    public Text player_LateText;
    public Text player_VeryLateText;
    public Text player_MissedShotText;
    private Dictionary<string, StatisticsData> player_statisticsDictionary;

    /// <summary>
    /// Stay 0 until ShowGameOver computes them.
    /// </summary>
    private int m_iCoinsToGive;
    private int m_iEXPToGive;

    [SerializeField]
    GameObject m_gameOverScreen;
    /// <summary>
    /// Set only by ShowGameOver and never cleared here; once true, the pause panel acts as the
    /// scorecard, hides menu and restart and keeps time frozen.
    /// </summary>
    private bool m_bIsGameOver;

    [SerializeField]
    ConfirmationPopup m_menuConfirmation;

    [SerializeField]
    ConfirmationPopup m_replayConfirmation;

    [SerializeField]
    Text m_parScoreText;

    [SerializeField]
    ScoreTextAnimation m_scoreAnim;

    public const int COINS_PER_GOOD_SMASH = 5;
    public const int COINS_PER_GOOD_NORMAL = 1;
    public const int COINS_PER_POINT_SCORED = 5;
    public const int COINS_FOR_VICTORY = 20;
    public const int COINS_FOR_NO_ERROR = 100;
    public const int COINS_FOR_DOMINATION = 50;
    public const int COINS_FOR_TOURNAMENT_WIN = 500;

    MinigameManager _minigameManager;
    public int CoinsToGive { get { return m_iCoinsToGive; } }
    public int EXPToGive { get { return m_iEXPToGive; } }

    void Awake()
    {
        // A reloaded scene creates a fresh manager, so Instance then points at the new one.
        _instance = this;
        _bIsPaused = false;
        player_statisticsDictionary = new Dictionary<string, StatisticsData>();
        m_bIsGameOver = false;

        // Each popup's close callback is subscribed before it is hidden, so the handler is in
        // place before the popup can first be shown.
        m_healthPerMatchFinished.CloseCallbackFunction += OnHealthPerMatchPopupClosed;
        m_healthPerMatchFinished.HidePopup();
        m_maxHealthUserPopup.CloseCallbackFunction += OnMaxHealthUserPopupClosed;
        m_maxHealthUserPopup.HidePopup();

        m_gCoinDetailsScreen.SetActive(false);

        // Must run exactly once per dictionary: Dictionary.Add throws on a repeated key, and later
        // lookups throw if any of the fifteen keys is missing.
        InitializeDictionary();

        m_replayConfirmation.CloseCallbackFunction += OnReplayConfirmationClosed;
        m_replayConfirmation.HidePopup();

        m_menuConfirmation.CloseCallbackFunction += OnMenuConfirmationClosed;
        m_menuConfirmation.HidePopup();
    }

    /// <summary>
    /// Must be called before OnClosePoweupPanel, which calls into this manager without a null
    /// check.
    /// </summary>
    public void SetParentManager(MinigameManager a_manager)
    {
        _minigameManager = a_manager;
    }

    // Use this for initialization
    void Start()
    {
        // Brings the panel in line with _bIsPaused, which Awake set to false.
        _pausePanel.SetActive(false);
    }

    /// <summary>
    /// Runs each time the panel opens. It reloads the audio flags, shows them on the toggles
    /// inverted (a checked toggle means muted) and swaps crowd noise for background music.
    /// </summary>
    void OnPausePanelEnabled()
    {
        DFAnalyticsManager.CustomEvent("Screen_PausePanel");
        if (GameConfig.Instance)
        {
            // Without GameConfig the flags keep their last values, false at first, so both toggles
            // show as checked (muted).
            _bIsSFXOn = GameConfig.Instance.IsSFXOn;
            _bIsMusicOn = GameConfig.Instance.IsMusicOn;
        }

        m_musicToggle.isOn = !_bIsMusicOn;
        m_sfxToggle.isOn = !_bIsSFXOn;

        if (AudioManager.Instance)
        {
            AudioManager.Instance.StopAudio(GameSounds.CrowdNoiseSound);
            AudioManager.Instance.PlayAudio(GameSounds.BackgroundSound);
        }
    }

    /// <summary>
    /// Asks GameConfig to persist any audio change made while paused and swaps the menu music back
    /// to crowd noise.
    /// </summary>
    void OnPausePanelDisabled()
    {
        if (GameConfig.Instance)
        {
            Debug.Log("Requesting to save file");
            GameConfig.Instance.RequestToSaveFile();
        }
        if (AudioManager.Instance)
        {
            AudioManager.Instance.StopAudio(GameSounds.BackgroundSound);
            AudioManager.Instance.PlayAudio(GameSounds.CrowdNoiseSound);
        }
    }

    private bool _bIsSFXOn;
    private bool _bIsMusicOn;
    [SerializeField]
    Toggle m_musicToggle;
    [SerializeField]
    Toggle m_sfxToggle;
    [SerializeField]
    Text m_scoreTargetText;

    /// <summary>
    /// A checked toggle means sound off: isOn false turns effects on and isOn true turns them off,
    /// and the result is pushed to GameConfig when it exists.
    /// </summary>
    public void OnSFXToggled(Toggle a_toggle)
    {
        if (!a_toggle.isOn)
        {
            _bIsSFXOn = true;
            Debug.Log("UIGameManager :: OnSFXToggled :: _bIsSFXOn : " + _bIsSFXOn);
            if (GameConfig.Instance)
            {
                GameConfig.Instance.IsSFXOn = _bIsSFXOn;
            }
        }
        else
        {
            _bIsSFXOn = false;
            Debug.Log("UIGameManager :: OnSFXToggled :: _bIsSFXOn : " + _bIsSFXOn);
            if (GameConfig.Instance)
            {
                GameConfig.Instance.IsSFXOn = _bIsSFXOn;
            }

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
            Debug.Log("MGUIManager :: OnMusicToggled :: _bIsMusicOn : " + _bIsMusicOn);
            if (GameConfig.Instance)
            {
                GameConfig.Instance.IsMusicOn = _bIsMusicOn;
            }
        }
        else
        {
            _bIsMusicOn = false;
            Debug.Log("MGUIManager :: OnMusicToggled :: _bIsMusicOn : " + _bIsMusicOn);
            if (GameConfig.Instance)
            {
                GameConfig.Instance.IsMusicOn = _bIsMusicOn;
            }

        }
    }

    /// <summary>
    /// Writes the target into both the intro banner and the lasting score label; for example, 12
    /// gives "SCORE 12 POINTS TO WIN" and "SCORE (TARGET : 12)". HideParScoreText hides only the
    /// banner.
    /// </summary>
    public void ShowParScoreText(int a_iParScore)
    {
        m_parScoreText.text = "SCORE " + a_iParScore.ToString() + " POINTS TO WIN";
        m_parScoreText.gameObject.SetActive(true);
        m_scoreTargetText.text = "SCORE (TARGET : " + a_iParScore + ")";
    }

    public void HideParScoreText()
    {
        m_parScoreText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows score over shot number; for example, score 3 on shot 7 animates "3 / 7".
    /// </summary>
    public void AnimateScoreText(int a_iScore, int a_iShotNumber)
    {
        m_scoreAnim.StartAnimation(a_iScore + " / " + a_iShotNumber);
    }

    public void UpdateShuttlesRemaining(int value)
    {
        panel_shuttleLeftText.text = value.ToString();
    }

    public void UpdateAttemptsDone(int value)
    {
        _shuttleCounterText.text = value.ToString();
    }

    /// <summary>
    /// Keeps the HUD score and the pause-panel score in step.
    /// </summary>
    public void UpdatePlayerScore(int value)
    {
        _playerScoreText.text = value.ToString();
        panel_player_ScoreText.text = value.ToString();
    }

    /// <summary>
    /// The slider always takes the value, but only 0 to 4 map to a label, from very early through
    /// good timing (2) to very late. Any other value leaves the previous label showing.
    /// </summary>
    public void UpdateSwipeTiming(int value)
    {
        _swipeTimingSlider.value = value;

        switch (value)
        {
            case 0:
                _swipeTimingText.text = VERYEARLY_KEY;
                break;
            case 1:
                _swipeTimingText.text = EARLY_KEY;
                break;
            case 2:
                _swipeTimingText.text = GOOD_KEY;
                break;
            case 3:
                _swipeTimingText.text = LATE_KEY;
                break;
            case 4:
                _swipeTimingText.text = VERYLATE_KEY;
                break;
        }
    }

    /// <summary>
    /// During play this flips pause and sets timeScale to 0 or 1 to match. After game over it still
    /// toggles the panel, but it keeps time at 0 and hides menu and restart.
    /// </summary>
    public void OnPauseButtonToggled()
    {
        _bIsPaused = !_bIsPaused;

        TogglePausePanel(_bIsPaused);

        if (!m_bIsGameOver)
        {
            m_menuBtn.gameObject.SetActive(true);
            m_restartBtn.gameObject.SetActive(true);

            if (_bIsPaused)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
        else
        {
            m_menuBtn.gameObject.SetActive(false);
            m_restartBtn.gameObject.SetActive(false);

            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Opening the panel refreshes the audio toggles and every statistic text. The title depends
    /// only on m_bIsGameOver, so it reads "CHALLENGE OVER" once the match has ended.
    /// </summary>
    void TogglePausePanel(bool value)
    {
        _pausePanel.SetActive(value);
        if (value)
        {
            OnPausePanelEnabled();
            showStatsPanel();
        }
        else
        {
            OnPausePanelDisabled();
        }
        
        if (!m_bIsGameOver)
        {
            m_titleText.text = "PAUSED";
        }
        else
        {
            m_titleText.text = "CHALLENGE OVER";
        }
    }

    private bool m_bIsPlayerWin;

    public bool isPlayerWin { get { return m_bIsPlayerWin; } }

    /// <summary>
    /// Freezes play and marks the match over. When GameConfig exists it settles rewards, and a
    /// score equal to par counts as a win. Only a win unlocks the next challenge, adds experience
    /// and submits the experience total to PlayFab when logged in. A loss still calls
    /// IncreaseCurrentCoins, with the 0 that CalculateCoinsToGive returns for a loss.
    /// </summary>
    public void ShowGameOver(int a_iScore, int a_iParScore)
    {
        DFAnalyticsManager.CustomEvent("Screen_GameOver");
        // Cleared so that the next OnPauseButtonToggled, as from ShowScorecardUI, sets it to true
        // and opens the panel.
        _bIsPaused = false;
        Time.timeScale = 0.0f;
        m_bIsGameOver = true;

        if (GameConfig.Instance)
        {
            if (a_iScore >= a_iParScore)
            {
                // Must be set before the two calculations, which both read m_bIsPlayerWin.
                m_bIsPlayerWin = true;
                m_iCoinsToGive = CalculateCoinsToGive();
                m_iEXPToGive = CalculateExpToGive();

                //Unlock next challenge
                GameConfig.Instance.IncrementChallengeUnlockedCounterByChallengeID(
                    GameConfig.Instance.CurrentChallengeSelected);

                //Give Coins
                GameConfig.Instance.IncreaseCurrentCoins(m_iCoinsToGive);
                GameConfig.Instance.IncreaseCurrentExperience(m_iEXPToGive);
                GameConfig.Instance.RequestToSaveFile();

                if (GameConfig.Instance.IsLoggedInForCurrentSession)
                {
                    // Submits the experience total after it has been increased above.
                    PlayFabManager.Instance.SubmitScore(GameConfig.Instance.CurrentExperiencePoints);
                }
                else
                {
                    Debug.Log("User is not logged in to PlayFab");
                }
            }
            else
            {
                m_bIsPlayerWin = false;
                m_iCoinsToGive = CalculateCoinsToGive();
                m_iEXPToGive = CalculateExpToGive();
                GameConfig.Instance.IncreaseCurrentCoins(m_iCoinsToGive);
                GameConfig.Instance.RequestToSaveFile();
            }
        }

        // Shown even without GameConfig; rewards and the win flag then keep their earlier values,
        // which are zero and false in a fresh scene.
        m_gameOverScreen.gameObject.SetActive(true);
    }

    public const int BASE_COINS_WIN_DEFAULT = 50;
    private int m_iBaseCoins;
    private int m_iDifficultyCoins;
    private int m_iTotalCoinsIfWon;
    public int BaseCoins { get { return m_iBaseCoins; } }
    public int DifficultyCoins { get { return m_iDifficultyCoins; } }

    /// <summary>
    /// Meaningful only after CalculateCoinsToGive has set m_iTotalCoinsIfWon; before that it yields
    /// 0 - 50 = -50.
    /// </summary>
    public int WinnableCoinsWonForDifficulty { get { return m_iTotalCoinsIfWon - BASE_COINS_WIN_DEFAULT; } }

    /// <summary>
    /// The total is 25 * ((n*n + n + 4) / 2) for sub-challenge n, and since n*n + n is always even
    /// the integer division is exact. For n = 0 this gives 50, and for n = 2 it gives 25 * 5 = 125,
    /// split into 50 base and 75 difficulty coins. The total is recorded on every call, but only a
    /// win returns it.
    /// </summary>
    private int CalculateCoinsToGive()
    {
        int iCoinsToGive = 0;
        m_iTotalCoinsIfWon = 25*((GameConfig.Instance.CurrentSubChallengeSelected * GameConfig.Instance.CurrentSubChallengeSelected
        + GameConfig.Instance.CurrentSubChallengeSelected + 4) / 2);
        if (m_bIsPlayerWin)
        {
            iCoinsToGive = m_iTotalCoinsIfWon;
            m_iBaseCoins = BASE_COINS_WIN_DEFAULT;
            m_iDifficultyCoins = m_iTotalCoinsIfWon - m_iBaseCoins;
        }

        return iCoinsToGive;
    }

    /// <summary>
    /// A win earns 10 plus 10 per sub-challenge level, so n = 3 gives 40; a loss earns 0.
    /// </summary>
    private int CalculateExpToGive()
    {
        int iExpToGive = 0;
        if (m_bIsPlayerWin)
        {
            iExpToGive = 10 + (GameConfig.Instance.CurrentSubChallengeSelected * 10);
        }

        return iExpToGive;
    }

    public void OnMainMenuButtonClicked()
    {
        m_menuConfirmation.ShowPopup();
    }

    /// <summary>
    /// Sets timeScale back to 1 before loading, because Time.timeScale is global and carries over
    /// into the next scene. The win flag is copied into GameConfig before this scene unloads.
    /// </summary>
    void OnMenuConfirmationClosed()
    {
        m_menuConfirmation.HidePopup();
        if (m_menuConfirmation.IsYesClicked)
        {
            if (GameConfig.Instance)
            {
                GameConfig.Instance.DidPlayerWinLastMatch = isPlayerWin;
            }
            Time.timeScale = 1;
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void OnRestartButtonClicked()
    {
        m_replayConfirmation.ShowPopup();
    }

    /// <summary>
    /// Reloading the active scene rebuilds this manager, and with it the statistics dictionary,
    /// through a fresh Awake.
    /// </summary>
    void OnReplayConfirmationClosed()
    {
        m_replayConfirmation.HidePopup();
        if (m_replayConfirmation.IsYesClicked)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// Pushes each counter into its text field; the indexer throws KeyNotFoundException if
    /// InitializeDictionary has not run.
    /// </summary>
    private void showStatsPanel()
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
    }

    private void InitializeDictionary()
    {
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
    }

    /// <summary>
    /// key must be one of the fifteen constants, or the indexer throws KeyNotFoundException.
    /// </summary>
    public void IncrementPlayerStats(string key)
    {
        player_statisticsDictionary[key].IncrementCounter();
    }

    //**** INGAME PANEL CONTROLS ***//
    #region powerup panel

    [SerializeField]
    GameObject m_panelPowerUp;

    [SerializeField]
    PopupMessage m_maxHealthUserPopup;

    [SerializeField]
    PopupMessage m_healthPerMatchFinished;


    /// <summary>
    /// Freezes play while the panel is open; OnClosePoweupPanel resumes play and notifies the
    /// parent manager.
    /// </summary>
    public void OpenPowerupPanel()
    {
        Time.timeScale = 0.0f;
        m_panelPowerUp.SetActive(true);
    }

    public void OnClosePoweupPanel()
    {
        m_panelPowerUp.SetActive(false);
        Time.timeScale = 1;

        _minigameManager.OnPowerupsPanelClosed();
    }

    /// <summary>
    /// Both health popups freeze play when shown and resume normal speed when their close
    /// callbacks, subscribed in Awake, fire.
    /// </summary>
    void OnHealthPerMatchPopupClosed()
    {
        m_healthPerMatchFinished.HidePopup();
        Time.timeScale = 1;
    }

    void OnMaxHealthUserPopupClosed()
    {
        m_maxHealthUserPopup.HidePopup();
        Time.timeScale = 1;
    }

    public void OnShowHealthPerMatchFinished()
    {
        Time.timeScale = 0.0f;
        m_healthPerMatchFinished.ShowPopup();
    }

    public void OnShowMaxHealthReachedPopup()
    {
        Time.timeScale = 0.0f;
        m_maxHealthUserPopup.ShowPopup();
    }
    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    #endregion
    //************END***************/

    //**** COIN DETAILS SCREEN ***/

    [SerializeField]
    GameObject m_gCoinDetailsScreen;

    /// <summary>
    /// Swaps the game-over screen for the coin breakdown; OnBackClickedInCoinDetails swaps them
    /// back.
    /// </summary>
    public void ShowCoinDetailsScreen()
    {
        m_gameOverScreen.gameObject.SetActive(false);
        m_gCoinDetailsScreen.SetActive(true);
    }

    public void OnBackClickedInCoinDetails()
    {
        m_gCoinDetailsScreen.SetActive(false);
        m_gameOverScreen.gameObject.SetActive(true);
    }

    //*********************/


    public void ShowScorecardUI()
    {
        // Reuses the pause toggle; after ShowGameOver this opens the panel titled "CHALLENGE OVER"
        // with time kept at 0.
        OnPauseButtonToggled();
    }

    [SerializeField]
    ScoreTextAnimation m_outTextAnim;

    /// <summary>
    /// Set by callers before ShowWinFlashText, which resets it to None after every use.
    /// </summary>
    public WinType m_winType = WinType.None;
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so a good shot picks one of four messages
    /// and a smash one of three.
    /// </summary>
    public void ShowWinFlashText()
    {
        Debug.Log("ShowWinFlashText :: " + m_winType);
        string strMessage = string.Empty;

        switch (m_winType)
        {
            case WinType.GoodShot:
                int clipIndex = UnityEngine.Random.Range(0, 4);

                if (clipIndex == 0)
                {
                    strMessage = "GREAT SHOT!";
                }
                if (clipIndex == 1)
                {
                    strMessage = "CRAFTY WINNER!";
                }
                if (clipIndex == 2)
                {
                    strMessage = "WHAT A BEAUTY!";
                }
                if (clipIndex == 3)
                {
                    strMessage = "TOP SHOT!!";
                }
                break;
            case WinType.Powershot:
                strMessage = "DAZZLING!!!";
                break;
            case WinType.Smash:
                int clipIndex2 = UnityEngine.Random.Range(0, 3);
                if (clipIndex2 == 0)
                {
                    strMessage = "SMOKING HOT!";
                }
                if (clipIndex2 == 1)
                {
                    strMessage = "THATS A RIPPER!";
                }
                if (clipIndex2 == 2)
                {
                    strMessage = "DECIMATED!";
                }
                break;
            default:
                break;
        }

        ShowFlashText(strMessage);
        // Reset here, so a later call with no new win type shows an empty message.
        m_winType = WinType.None;
    }

    public void ShowFlashText(string message)
    {
        m_outTextAnim.StartAnimation(message);
    }
}
