/*
 * Runs the main menu scene as a state machine driven by UI button strings and by CurrentState. It
 * shows and hides panel GameObjects, keeps a navigation depth counter, and loads the Gameplay or
 * Training scene after writing match settings into GameConfig. Awake either starts a silent email,
 * Facebook or Google login, whose callbacks later open the m_bCanStartGame gate and call
 * StartGame, or calls StartGame at once. StartGame reopens a screen based on the game type and
 * flags left by the last match. SelectAction moves forward into screens and BackHandler (also
 * bound to Escape) moves back; both finish by setting the background image and the sign-in sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class Mainmenu : MonoBehaviour
{
    [Header("Current Window")]
    [Space(5)]
    public states CurrentState;

    [Header("Menu Objects")]
    [Space(5,order = 0)]
    public GameObject MainMenu;
    public GameObject CharacterSelectionScreen;
    public GameObject MapSelection;
    public GameObject Shop;
    public GameObject Challenges;
    public GameObject Tournament;
    public GameObject EarnMoreCoins;
    public GameObject Leaderboard;
    public GameObject Notifications;
    public GameObject Settings;
    public GameObject CharacterCustomization;
    public GameObject DailyBonus;
    public GameObject LoginScreen;

    [Header("Leaderboard Objects")]
    [Space(5)]
    public GameObject[] Leaderboards;
    /// <summary>
    /// Index 0 is the leaderboard home menu and index 1 the choose menu, as LeaderboardOptions
    /// toggles them.
    /// </summary>
    public GameObject[] LeaderboardMenus;

    [Header("3D Character Gameobjets")]
    [Space(5)]
    public GameObject CharacterSelection;

    [Header("Tournament Class")]
    [Space(5)]
    public TournamentManager TournamentClass;

    [Header("Current Hierarchy")]
    [Space(5)]
    public int Hierarchy;

    [Header("Rotator Class for Character rotation")]
    [Space(5)]
    public Rotator rotate;

    private string gender;

    [Header("Player Coins")]
    [Space(5)]
    public Text CoinText;

    [Header("Player Experience")]
    [Space(5)]
    public Text ExperienceText;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened menu.
    /// </summary>
    public static Mainmenu Instance;

    public int sets;

    [Header("BG Images")]
    public Image[] Bg_images;

    [Header("Loading Screen")]
    public GameObject LoadingScreen;

    [Header("Logging inScreen")]
    public GameObject LoggingInScreen;


    public enum states
    {
        MainMenu,
        QuickMatch,
        TrainingMode,
        Challenge,
        Career,
        LockerRoom,
        EarnMoreCoins,
        Settings,
        Leaderboard,
        Notifications,
        MapSelection,
        Tournament,
        CustomizeMatch,
        Powerups,
        ShowVideoAds,
        Login,
        ShowStaticInterstitialAd
    }

    [Header("Leaderboard States")]
    [Space(5)]
    public LeaderboardState currentLeaderboardstate;

    public enum LeaderboardState
    {
        Home,
        Choose,
        Global,
        Friend
    }

    public states LastState
    {
        get
        {
            return _lastState;
        }
    }

    #region Private Variables

    /// <summary>
    /// The screen that Back returns to from LockerRoom, Powerups and Login. The value LockerRoom
    /// means the character screen was opened from the shop.
    /// </summary>
    private states _lastState;

    #endregion
    #region Facebook

    /// <summary>
    /// Both boards are filled by GetBothLeaderboards.
    /// </summary>
    public Leaderboard GlobalLeaderboard;
    public FacebookLeaderboard FriendLeaderboard;

    #endregion

    [SerializeField]
    private GameObject m_gPowerUpsScreen;

    [SerializeField]
    private GameObject m_TournamentLostPopup;

    /// <summary>
    /// Gate for StartGame. It stays false while a silent login is pending, and each login outcome
    /// handler sets it to true.
    /// </summary>
    private bool m_bCanStartGame;

    [SerializeField]
    private PopupMessage m_internetNotAvailablePopupMessage;


    [Header("Sign In/My Account")]
    [SerializeField]
    private Image m_signInAccountImage;

    [SerializeField]
    private Sprite m_signInSprite;

    [SerializeField]
    private Sprite m_myAccountSprite;

    [SerializeField]
    private PopupMessage m_SignInForLeaderboard;

    [SerializeField]
    private ConfirmationPopup m_exitConfirmation;

    [SerializeField]
    private RulesScreen m_rulesScreen;

    /// <summary>
    /// Hides popups and wires their close callbacks, then either starts a silent login or opens the
    /// menu immediately.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        CharacterSelection.SetActive(false);
        // Each popup is hidden before its callback is attached, so the handler runs only on a
        // later close and never during setup.
        m_internetNotAvailablePopupMessage.HidePopup();
        m_internetNotAvailablePopupMessage.CloseCallbackFunction += OnInternetNotAvailablePopupClosed;

        // HideRules also sets Time.timeScale back to 1, so a pause from the rules screen cannot
        // carry into this scene.
        HideRules();

        SetLoggingInScreenState(false);

        // Popup to exit Game
        m_exitConfirmation.HidePopup();
        m_exitConfirmation.CloseCallbackFunction += OnExitConfirmationClosed;

        Debug.Log("Mainmenu :: Awake :: GameConfig.Instance.IsLoggedInToPlayFab : " + GameConfig.Instance.IsLoggedInToPlayFab);

        // Only to be loggedInSilently in the very first time game is opened in that session
        if (!GameConfig.Instance.IsLoggedInForCurrentSession)
        {
            // Only login if the user has logged into our app and not played as a guest
            if (GameConfig.Instance.IsLoggedInToPlayFab)
            {
                // The logging-in screen stays up until a success or failure callback hides it.
                SetLoggingInScreenState(true);
                // Only these three login methods send a request. For any other value no request is
                // made here.
                switch(GameConfig.Instance.LoginMethodUsed)
                {
                    case LoginMethod.Email:
                    {
                        string strEmail = GameConfig.Instance.EmailAddress;
                        string strPassword = GameConfig.Instance.Password;
                        // Logs in again with the stored email and password.
                        // OnPlayFabLoginWithEmailSilentlySuccessful and
                        // OnPlayFabLoginWithEmailSilentlyFailed in this class are the handlers for
                        // the two outcomes.
                        PlayFabManager.Instance.RequestLoginUsingEmailID(LoginSource.Silent, strEmail, strPassword);
                        break;
                    }

                    case LoginMethod.Facebook:
                    {
                        // This is only the first step. OnFacebookLoginSilentlyComplete then logs
                        // into PlayFab with the Facebook token, and OnFacebookLoginSilentlyError
                        // handles failure.
                        FBManager.Instance.RequestLoginToFacebook(LoginSource.Silent);
                        break;
                    }

                    case LoginMethod.Google:
                    {
                        GoogleHandler.Instance.RequestLoginToGoogle(LoginSource.Silent);
                        break;
                    }
                }
            }
            else
            {
                // A guest has nothing to log into, so the menu opens straight away.
                m_bCanStartGame = true;
                StartGame();
            }
        }
        else
        {
            // A login already happened earlier in this session, for example before a match, so
            // none is repeated.
            m_bCanStartGame = true;
            StartGame();
        }
    }

    /// <summary>
    /// Quits the application only when the player answered yes; otherwise the popup just closes.
    /// </summary>
    private void OnExitConfirmationClosed()
    {
        m_exitConfirmation.HidePopup();
        if (m_exitConfirmation.IsYesClicked)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Only toggles the loading overlay. Callers decide when it shows.
    /// </summary>
    public void SetLoadingScreenState(bool isEnabled)
    {
        LoadingScreen.SetActive(isEnabled);
    }

    public void SetLoggingInScreenState(bool isEnabled)
    {
        LoggingInScreen.SetActive(isEnabled);
    }

    /// <summary>
    /// The sign-in-for-leaderboard popup starts hidden. Its close callback routes to the login
    /// screen.
    /// </summary>
    void Start()
    {
        m_SignInForLeaderboard.HidePopup();
        m_SignInForLeaderboard.CloseCallbackFunction += OnSignInForLeaderboardClosed;
    }

    /// <summary>
    /// Chooses the first screen after the scene loads, using what the last match left in
    /// GameConfig. It returns without effect until m_bCanStartGame is true.
    /// </summary>
    private void StartGame()
    {
        if (!m_bCanStartGame)
            return;

        // Hidden first, so that only the loss branch below shows it.
        m_TournamentLostPopup.SetActive(false);
        if (GameConfig.Instance)
        {
            if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship)
            {
                // After a won championship match the tournament is reloaded and the rest of the
                // round is simulated. After a loss, or when coming back without a result, its data
                // is reset first and the tournament lost popup says so. Either way the win flag is
                // cleared so the result is never applied twice.
                if (GameConfig.Instance.DidPlayerWinLastMatch == true)
                {
                    TournamentClass.LoadTournament(GameConfig.Instance.CurrentTournamentID);
                    TournamentClass.Simulate();
                    GameConfig.Instance.DidPlayerWinLastMatch = false;
                }
                else
                {
                    TournamentClass.ResetData(GameConfig.Instance.CurrentTournamentID);
                    TournamentClass.LoadTournament(GameConfig.Instance.CurrentTournamentID);
                    GameConfig.Instance.DidPlayerWinLastMatch = false;
                    m_TournamentLostPopup.SetActive(true);
                }

                // NextPressed is cleared as it is used. Depth 3 matches the full path main menu,
                // character select, map, tournament.
                if (GameConfig.Instance.NextPressed == true)
                {
                    GameConfig.Instance.NextPressed = false;
                    CurrentState = states.Tournament;
                    Debug.Log("GameConfig.Instance.CurrentTournamentID : " + GameConfig.Instance.CurrentTournamentID);
                    Tournament.SetActive(true);
                    Hierarchy = 3;
                    Debug.Log("GameConfig.Instance.DidPlayerWinLastMatch : " + GameConfig.Instance.DidPlayerWinLastMatch);
                    MainMenu.SetActive(false);
                    Bg_images[0].gameObject.SetActive(false);
                    Bg_images[1].gameObject.SetActive(true);
                }
                else
                {
                    // When the daily bonus panel is already up, the menu is left alone, because
                    // the MainMenu reset would hide that panel.
                    if (!this.DailyBonus.activeInHierarchy)
                    {
                        CurrentState = states.MainMenu;
                        SelectAction("MainMenu");
                    } 
                }
            }
            else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Challenges)
            {
                if (GameConfig.Instance.NextPressed == true)
                {
                    GameConfig.Instance.NextPressed = false;
                    // Reopens the challenge list and counts one level of depth.
                    SelectAction("Challenge");
                }
                else
                {
                    if (!this.DailyBonus.activeInHierarchy)
                    {
                        CurrentState = states.MainMenu;
                        SelectAction("MainMenu");
                    }
                }
            }
            else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch)
            {
                // Returns to match customization at depth 2 (main menu, character select,
                // customization) and asks GameConfig for a new opponent.
                if (GameConfig.Instance.NextPressed == true)
                {
                    GameConfig.Instance.NextPressed = false;
                    CurrentState = states.CustomizeMatch;
                    GameConfig.Instance.ShouldChangeQuickMatchOpponent = true;
                    MainMenu.SetActive(false);
                    CharacterSelection.SetActive(false);
                    CharacterSelectionScreen.gameObject.SetActive(false);
                    CharacterCustomization.SetActive(true);
                    Hierarchy = 2;
                    Bg_images[0].gameObject.SetActive(false);
                    Bg_images[1].gameObject.SetActive(true);
                }
                else
                {
                    if (!this.DailyBonus.activeInHierarchy)
                    {
                        CurrentState = states.MainMenu;
                        SelectAction("MainMenu");
                    }
                }
            }
            else
            {
                // Training and any other game type return to the main menu.
                if (!this.DailyBonus.activeInHierarchy)
                {
                    CurrentState = states.MainMenu;
                    SelectAction("MainMenu");
                }
            }
        }
        else if (!this.DailyBonus.activeInHierarchy)
        {
            CurrentState = states.MainMenu;
            SelectAction("MainMenu");
        }
    }

    public void OnBackInTournamentLostPopupClicked()
    {
        m_TournamentLostPopup.SetActive(false);
    }


    /// <summary>
    /// Button strings map to screens. An unknown string changes no panel, but the closing
    /// background block still runs. The key "Notification" is singular while the state is
    /// Notifications.
    /// </summary>
    public void SelectAction(string myState)
    {
        switch(myState)
        {
            // Resets the menu completely: every panel is hidden, the depth goes back to 0 and the
            // last state is the main menu. This is the recovery path used after gameplay and after
            // login.
            case "MainMenu":
            {
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.BackgroundSound);
                }

                CurrentState = states.MainMenu;
                _lastState = states.MainMenu;
                DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                MainMenu.SetActive(true);
                CharacterSelectionScreen.SetActive(false);
                CharacterSelection.SetActive(false);
                MapSelection.SetActive(false);
                Shop.SetActive(false);
                Tournament.SetActive(false);
                EarnMoreCoins.SetActive(false);
                Leaderboard.SetActive(false);
                Notifications.SetActive(false);
                Settings.SetActive(false);
                Challenges.gameObject.SetActive(false);
                DailyBonus.SetActive(false);
                CharacterCustomization.SetActive(false);
                m_gPowerUpsScreen.SetActive(false);
                LoginScreen.SetActive(false);
                Hierarchy = 0;

                // Refreshes coins and experience here because a match or a purchase may have
                // changed them.
                UpdateCoinsAndExperience();
                break;
            }

            // SelectCharacter later continues from here into customization, because the state is
            // not Career.
            case "QuickMatch":
            {
                DFAnalyticsManager.CustomEvent("Button_MainMenu_QuickMatch");
                CurrentState = states.QuickMatch;
                CharacterSelectionScreen.SetActive(true);
                Hierarchy++;
                MainMenu.SetActive(false);
                CharacterSelection.SetActive(true);
                break;
            }

            // Only the game type is set before loading. The opponent's looks are not chosen here.
            case "PlayQuickMatch":
            {
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.StopAudio(GameSounds.BackgroundSound);
                }

                GameConfig.Instance.CurrentGameType = GameConfig.GameType.QuickMatch;

                DFAnalyticsManager.CustomEvent("Screen_QuickMatchGameplay");

                SceneManager.LoadScene("Gameplay");
                break;
            }

            case "PlayCareerMatch":
            {
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.StopAudio(GameSounds.BackgroundSound);
                }

                // The AI's looks come from the image ID at the current bracket position, in the
                // player's gender.
                GameConfig.Instance.CurrentAIPhysicalAttribute = GetAIPhysicalAttributesFromImageIDSameGender(TournamentManager.instance.GetImageIDFromCurrentHierarchy());

                GameConfig.Instance.CurrentAIAttributes = GameConfig.Instance.GetAICareerAttributesForCurrentTournament();

                GameConfig.Instance.CurrentGameType = GameConfig.GameType.Championship;
                // Each game is played to 21 points.
                GameConfig.Instance.CurrentPoints = 21;

                // Example: tournament ID 4 gives a single set, and ID 5 or higher gives best of
                // three sets.
                if (GameConfig.Instance.CurrentTournamentID < 5)
                {
                    GameConfig.Instance.CurrentSets = 1;
                }
                else
                {
                    GameConfig.Instance.CurrentSets = 3;
                }



                // Records which bracket match this is, from the tournament's own depth counter.
                GameConfig.Instance.ChampionshipMatchNumber = TournamentManager.instance.Hierarchy;

                DFAnalyticsManager.CustomEvent("Screen_ChampionshipGameplay");

                SceneManager.LoadScene("Gameplay");
                break;
            }

            case "TrainingMode":
            {
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.StopAudio(GameSounds.BackgroundSound);
                }

                GameConfig.Instance.CurrentAIPhysicalAttribute = GetRandomAIPhysicalAttributesSameGender();

                CurrentState = states.TrainingMode;
                GameConfig.Instance.CurrentGameType = GameConfig.GameType.Training;

                DFAnalyticsManager.CustomEvent("Screen_Training");

                // The return skips the background update at the end of this method, since the
                // scene is being replaced.
                SceneManager.LoadScene("Training");
                return;
            }

            case "Challenge":
            {
                CurrentState = states.Challenge;
                // The game type is set on entry, so StartGame can bring the player back to this
                // list after a challenge match.
                GameConfig.Instance.CurrentGameType = GameConfig.GameType.Challenges;
                MainMenu.gameObject.SetActive(false);
                Challenges.gameObject.SetActive(true);
                Hierarchy++;
                break;
            }

            case "Career":
            {
                DFAnalyticsManager.CustomEvent("Button_MainMenu_Championship");
                CurrentState = states.Career;

                // With a tournament in progress, character selection is skipped. SelectCharacter
                // sees Career, opens the map and adds the only level of depth.
                if (TournamentManager.instance.IsAnyTournamentActive)
                {
                    Debug.Log("Tournament is active, showing Map directly");
                    SelectCharacter();
                }
                else
                {
                    CharacterSelectionScreen.SetActive(true);
                    CharacterSelection.SetActive(true);
                    MainMenu.SetActive(false);
                    Hierarchy++;
                }

                break;
            }

            case "EarnMoreCoins":
            {
                CurrentState = states.EarnMoreCoins;
                EarnMoreCoins.SetActive(true);
                MainMenu.SetActive(false);
                Hierarchy++;
                break;
            }

            case "LockerRoom":
            {
                // Remembers where the shop was opened from. For example, from MapSelection,
                // BackHandler reopens the map.
                _lastState = CurrentState;
                CurrentState = states.LockerRoom;
                Shop.SetActive(true);
                MainMenu.SetActive(false);
                Hierarchy++;
                break;
            }

            case "Settings":
            {
                CurrentState = states.Settings;
                MainMenu.SetActive(false);
                Settings.SetActive(true);
                Hierarchy++;
                break;
            }

            case "Leaderboard":
            {
                // Without a session login the state and panels stay as they are and only the
                // sign-in popup appears.
                if (GameConfig.Instance.IsLoggedInForCurrentSession)
                {
                    CurrentState = states.Leaderboard;
                    Leaderboard.SetActive(true);
                    MainMenu.SetActive(false);
                    currentLeaderboardstate = LeaderboardState.Home;
                    Hierarchy++;
                }
                else
                {
                    m_SignInForLeaderboard.ShowPopup();
                }
                break;
            }

            case "Notification":
            {
                CurrentState = states.Notifications;
                Notifications.SetActive(true);
                MainMenu.SetActive(false);
                Hierarchy++;
                break;
            }

            case "Tournament":
            {
                CurrentState = states.Tournament;
                Tournament.SetActive(true);
                MapSelection.SetActive(false);
                CharacterSelectionScreen.SetActive(false);
                CharacterSelection.SetActive(false);
                Hierarchy++;
                break;
            }
            
            // Neither CurrentState nor Hierarchy changes. From the main menu, the closing block
            // sees DailyBonus active and shows background 1.
            case "DailyBonus":
            {
                DFAnalyticsManager.CustomEvent("Screen_DailyBonus");
                DailyBonus.SetActive(true);
                EarnMoreCoins.SetActive(false);
                MainMenu.SetActive(false);
                break;
            }

            case "Powerups":
            {
		        // Remembers CustomizeMatch or LockerRoom so that BackHandler can return there.
		        // Depth is not changed on entry.
		        _lastState = CurrentState;
                CurrentState = states.Powerups;
                m_gPowerUpsScreen.SetActive(true);
                CharacterCustomization.SetActive(false);
                Shop.SetActive(false);
                break;
            }

            case "LoginScreen":
            {
                // Remembers the screen that opened the login. Only the panels that can open it are
                // hidden.
                _lastState = CurrentState;
                CurrentState = states.Login;
                if (MainMenu.activeInHierarchy)
                    MainMenu.SetActive(false);

                if (EarnMoreCoins.activeInHierarchy)
                    EarnMoreCoins.SetActive(false);


                if (Leaderboard.activeInHierarchy)
                    Leaderboard.SetActive(false);
                
                LoginScreen.SetActive(true);
                break;
            }

            case "ShowStaticInterstitialAd":
            {
                // Shows an ad without changing state or panels.
                RewardedAds.instance.ShowStaticInterstitialAd();
                break;
            }
        }

        // Runs after every action. It refreshes the sign-in sprite, and on the main menu picks the
        // background depending on whether the daily bonus is covering it.
        if (CurrentState == states.MainMenu) 
        {
            if (GameConfig.Instance.IsLoggedInForCurrentSession)
            {
                m_signInAccountImage.sprite = m_myAccountSprite;
            }
            else
            {
                m_signInAccountImage.sprite = m_signInSprite;
            }

            if (this.DailyBonus.activeInHierarchy)
            {
                Bg_images[0].gameObject.SetActive(false);
                Bg_images[1].gameObject.SetActive(true);
            }
            else
            {
                UpdateCoinsAndExperience();
                Bg_images[0].gameObject.SetActive(true);
                Bg_images[1].gameObject.SetActive(false);
            }
        }
        else
        {
            Bg_images[0].gameObject.SetActive(false);
            Bg_images[1].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// CurrentState stays LockerRoom while _lastState also becomes LockerRoom. BackHandler reads
    /// that pair as the character screen sitting on top of the shop.
    /// </summary>
    public void OnSelectCharacterFromLockerRoomClicked()
    {
        _lastState = CurrentState;
        CharacterSelectionScreen.SetActive(true);
        CharacterSelection.SetActive(true);
        Shop.SetActive(false); 
    }

    /// <summary>
    /// Resets _lastState to MainMenu, so the next Back from the shop goes to the main menu.
    /// </summary>
    public void OnCloseSelectCharacterFromLockerRoom()
    {
        _lastState = states.MainMenu;
        CharacterSelectionScreen.SetActive(false);
        CharacterSelection.SetActive(false);
        Shop.SetActive(true); 
    }

    public void GetBothLeaderboards(string a_strLocalUserPlayFabID)
    {
        // Only the global board gets the local player's PlayFab ID; the friends board is requested
        // without it.
        GlobalLeaderboard.GetLeaderboard(a_strLocalUserPlayFabID);

        FriendLeaderboard.GetLeaderboard();
    }

    /// <summary>
    /// Hides the given panel. Other work happens only in the MainMenu and EarnMoreCoins states.
    /// Example for EarnMoreCoins: depth 1 becomes 0, then the reopen brings it back to 1.
    /// </summary>
    public void Close(GameObject panel)
    {
        panel.SetActive(false);
        if(CurrentState == states.MainMenu)
        {
            SelectAction("MainMenu");
        }
        else if (CurrentState == states.EarnMoreCoins)
        {
            // The setup counts the screen again, so its count is undone first.
            Hierarchy--;
            SelectAction("EarnMoreCoins");
        }
    }

    #region Social Connect

    /// <summary>
    /// Awards 500 coins only when the share was neither cancelled nor failed. Saves, then refreshes
    /// the counters. The other outcomes only log an analytics event.
    /// </summary>
    private void ShareCallback(Facebook.Unity.IShareResult result)
    {
        if (result.Cancelled == false && string.IsNullOrEmpty(result.Error) == true)
        {
            DFAnalyticsManager.CustomEvent("Event_MainMenu_Share_Facebook_Successful");
            GameConfig.Instance.IncreaseCurrentCoins(500);
            GameConfig.Instance.RequestToSaveFile();
            UpdateCoinsAndExperience();
        }
        else 
        {
            if (result.Cancelled == true)
            {
                DFAnalyticsManager.CustomEvent("Event_MainMenu_Share_Facebook_Canceled");
            }
            else
            {
                DFAnalyticsManager.CustomEvent("Event_MainMenu_Share_Facebook_Failed");
            }
        }
    }


    #endregion

    #region Leaderboard Methods  

    // Used in Social Buttons

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    

    /// <summary>
    /// "Choose" goes from the home menu to the choose menu. "Back" goes up one level: Global or
    /// Friend to Choose, and Choose to Home. At Home, "Back" does nothing here.
    /// </summary>
    public void LeaderboardOptions(string action)
    {
        switch (action)
        {
            case "Choose":
                {
                    LeaderboardMenus[0].SetActive(false);
                    LeaderboardMenus[1].SetActive(true);
                    currentLeaderboardstate = LeaderboardState.Choose;
                    Hierarchy++;
                    break;
                }

            case "Back":
                {
                    if (currentLeaderboardstate == LeaderboardState.Choose)
                    {
                        LeaderboardMenus[0].SetActive(true);
                        LeaderboardMenus[1].SetActive(false);
                        Leaderboards[0].SetActive(false);
                        Leaderboards[1].SetActive(false);
                        currentLeaderboardstate = LeaderboardState.Home;
                        Hierarchy--;
                    }
                    else if (currentLeaderboardstate == LeaderboardState.Global || currentLeaderboardstate == LeaderboardState.Friend)
                    {
                        LeaderboardMenus[0].SetActive(false);
                        LeaderboardMenus[1].SetActive(true);
                        Leaderboards[0].SetActive(false);
                        Leaderboards[1].SetActive(false);
                        currentLeaderboardstate = LeaderboardState.Choose;
                        Hierarchy--;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// The key "Friends" selects index 1 and the Friend state. Each call adds one level of depth.
    /// </summary>
    public void ShowLeaderboard(string type)
    {
        switch (type)
        {
            case "Global":
                {
                    Leaderboards[0].SetActive(true);
                    Leaderboards[1].SetActive(false);
                    currentLeaderboardstate = LeaderboardState.Global;
                    Hierarchy++;
                    break;  
                }

            case "Friends":
                {
                    Leaderboards[0].SetActive(false);
                    Leaderboards[1].SetActive(true);
                    currentLeaderboardstate = LeaderboardState.Friend;
                    Hierarchy++;
                    break;
                }
        }
    }

    #endregion

    /// <summary>
    /// Records the gender from the rotator. In Career the map opens and TournamentManager is told;
    /// otherwise match customization opens. Either way depth grows by one.
    /// </summary>
    public void SelectCharacter()
    {
        if (CurrentState == states.Career)
        {
            gender = rotate.Gender;
            CurrentState = states.MapSelection;
            MainMenu.SetActive(false);
            CharacterSelection.SetActive(false);
            CharacterSelectionScreen.SetActive(false);
            MapSelection.SetActive(true);
            TournamentManager.instance.OnMapSelectionEnabled();
            Hierarchy++;
        }
        else
        {
            gender = rotate.Gender;
            CurrentState = states.CustomizeMatch;
            MainMenu.SetActive(false);
            CharacterSelection.SetActive(false);
            CharacterSelectionScreen.gameObject.SetActive(false);
            CharacterCustomization.SetActive(true);
            Hierarchy++;
        }
    }
    
    void Update()
    {
        // Unity reports the Android back button as Escape, so hardware back also goes through
        // BackHandler.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackHandler();
        }
    }

    /// <summary>
    /// Closes the topmost thing: first the instruction overlay, then the rules screen, then the
    /// screen for CurrentState.
    /// </summary>
    public void BackHandler ()
	{
        if(InstructionHandler.Instance.gameObject.activeInHierarchy)
        {
            InstructionHandler.Instance.OnBackClicked();
            return;
        }

        if (m_rulesScreen.gameObject.activeInHierarchy)
        {
            HideRules();
            return;
        }

        switch (CurrentState) 
		{
		    case states.QuickMatch:
			{
                Hierarchy--;
			    CharacterSelectionScreen.SetActive(false);
			    CharacterSelection.SetActive(false);
                DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                MainMenu.SetActive(true);
			    CurrentState = states.MainMenu;
			    break;
			}

            // Back from customization always returns to quick match character selection.
            case states.CustomizeMatch:
            {
                Hierarchy--;
                CurrentState = states.QuickMatch;
                CharacterSelectionScreen.SetActive(true);
                CharacterSelection.SetActive(true);
                CharacterCustomization.SetActive(false);
                break;
            }

            case states.Career:
		    {
                Hierarchy--;
			    CharacterSelectionScreen.SetActive(false);
			    CharacterSelection.SetActive(false);
                DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                MainMenu.SetActive(true);
			    CurrentState = states.MainMenu;
			    break;
		    }

		    case states.Challenge:
		    {
                Hierarchy--;
			    CurrentState = states.MainMenu;
			    Challenges.SetActive(false);
                DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                MainMenu.SetActive(true);
			    break;
		    }

            case states.EarnMoreCoins:
		    {
                Hierarchy--;
			    CurrentState = states.MainMenu;
                DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                MainMenu.SetActive(true);
			    EarnMoreCoins.SetActive(false); 
                // The daily bonus can be opened from this screen, so it is closed along with it.
                if(DailyBonus.activeInHierarchy)
                {
                    DailyBonus.SetActive(false);
                }

			    break;
		    }

		    case states.Leaderboard:
		    {
                Hierarchy--;
			    Leaderboard.SetActive(false);
                DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                MainMenu.SetActive(true);
			    CurrentState = states.MainMenu;
			    break;
		    }
 
            case states.LockerRoom:
		    {
                // On the character screen opened from the shop, back does what that screen's BACK
                // does.
                if(_lastState == states.LockerRoom)
                {
                    OnCloseSelectCharacterFromLockerRoom();
                    break;
                }
                Hierarchy--;
                Shop.SetActive(false);
                Debug.Log("lastState : " + _lastState);
                // A shop opened from the map returns to the map and tells TournamentManager the
                // map is showing again.
                if(_lastState == states.MapSelection)
                {
                    MapSelection.SetActive(true);
                    CurrentState = states.MapSelection;
                    TournamentManager.instance.OnMapSelectionEnabled();
                }
                else
                {
                    DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                    MainMenu.SetActive(true);
                    CurrentState = states.MainMenu;
                }
 			    break;
		    }

            case states.MainMenu:
            {
                // On the main menu, Back asks before quitting instead of navigating.
                m_exitConfirmation.ShowPopup();
                break;
            }


            case states.MapSelection:
            {
                Hierarchy--;
                MapSelection.SetActive(false);

                // Mirrors the Career entry. With an active tournament, character selection was
                // skipped, so Back goes straight to the main menu.
                if (TournamentManager.instance.IsAnyTournamentActive)
                {
                    DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                    MainMenu.SetActive(true);
                    CurrentState = states.MainMenu;
                }
                else
                {   
                    CharacterSelectionScreen.SetActive(true);
                    CharacterSelection.SetActive(true);
                    CurrentState = states.Career;
                }

                break;
            }

            case states.Notifications:
		    {
                Hierarchy--;
                DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                MainMenu.SetActive(true);
			    Notifications.SetActive(false);
			    CurrentState = states.MainMenu;
			    break;
		    }

		    case states.Settings:
		    {
                Hierarchy--;
                DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                MainMenu.SetActive(true);
			    Settings.SetActive(false);
			    CurrentState = states.MainMenu;
			    break;
		    }

		    case states.Tournament:
		    {
                Hierarchy--;
			    MapSelection.SetActive(true);
			    Tournament.SetActive(false);
			    CurrentState = states.MapSelection;
                TournamentManager.instance.OnMapSelectionEnabled();
                // Clears the loaded tournament before unlocking tournaments on the map.
                TournamentManager.instance.LoadedTournamentId = 0;
			    TournamentManager.instance.UnlockTournament();
			    break;
		    }

		    // No action is taken for these states.
		    case states.TrainingMode:
		    {
			    break;
		    }

            case states.Powerups:
            {
                m_gPowerUpsScreen.SetActive(false);
                Debug.Log("lastState : " + _lastState);
                // SelectCharacter adds one level and the subtraction here removes it, so the depth
                // ends where it was. The state is reset to CustomizeMatch in case SelectCharacter
                // chose the map.
                if (_lastState == states.CustomizeMatch)
                {
                    SelectCharacter();
                    CurrentState = states.CustomizeMatch;
                    Hierarchy--;
                }
                else if (_lastState == states.LockerRoom)
                {
                    // Subtracted first because SelectAction("LockerRoom") adds one level. That
                    // call also makes _lastState Powerups.
                    Hierarchy--;
                    SelectAction("LockerRoom");
                }
                break;
            }

            case states.Login:
            {
                LoginScreen.SetActive(false);
                // For any other remembered state, only the login screen is hidden and the state
                // stays Login.
                if (_lastState == states.MainMenu)
                {
                    DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                    MainMenu.SetActive(true);
                    CurrentState = states.MainMenu;
                    Hierarchy = 0;
                }
                else if (_lastState == states.EarnMoreCoins)
                {
                    SelectAction("EarnMoreCoins");
                }
                else if (_lastState == states.Leaderboard)
                {
                    // The leaderboard reopens only if the login succeeded; otherwise the player
                    // lands on the main menu.
                    if(GameConfig.Instance.IsLoggedInForCurrentSession)
                    {
                        SelectAction("Leaderboard");
                    }
                    else
                    {
                        DFAnalyticsManager.CustomEvent("Screen_MainMenu");
                        MainMenu.SetActive(true);
                        CurrentState = states.MainMenu;
                        Hierarchy = 0;
                    }
                }

                break;
            }

            case states.ShowVideoAds:
            {
                break;
            }

            case states.ShowStaticInterstitialAd:
            {
                break;
            }
        }

	    // Same closing block as in SelectAction, applied to whatever state the back step produced.
	    if (CurrentState == states.MainMenu) 
	    {
            if (GameConfig.Instance.IsLoggedInForCurrentSession)
            {
                m_signInAccountImage.sprite = m_myAccountSprite;
            }
            else
            {
                m_signInAccountImage.sprite = m_signInSprite;
            }

            if(DailyBonus.activeInHierarchy)
            {
                Bg_images[0].gameObject.SetActive(false);
                Bg_images[1].gameObject.SetActive(true);
            }
            else
            {
                UpdateCoinsAndExperience();
                Bg_images[0].gameObject.SetActive(true);
                Bg_images[1].gameObject.SetActive(false);
            }
	    }
	    else 
	    {
		    Bg_images[0].gameObject.SetActive(false);
		    Bg_images[1].gameObject.SetActive(true);
	    }
	}

    /// <summary>
    /// Copies GameConfig's coin and experience values into the header texts.
    /// </summary>
    private void UpdateCoinsAndExperience()
    {
        CoinText.text = GameConfig.Instance.CurrentCoins.ToString();
        ExperienceText.text = GameConfig.Instance.CurrentExperiencePoints.ToString();
    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent with plain text through JNI and starts it from Unity's
    /// current activity. It awards 100 coins once the intent is started, without waiting for a
    /// result.
    /// </summary>
    public void ShareAndroidText()
    {
        DFAnalyticsManager.CustomEvent("Button_MainMenu_Share_Others");
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "3D Pro Badminton Challenge");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Download the Android Game Now!");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Join the rally with 3D Pro Badminton Challenge a fast paced real life like mobile game. Try now!\n\nFor Android - http://bit.ly/2ldKD7y");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
        GameConfig.Instance.IncreaseCurrentCoins(100);
        GameConfig.Instance.RequestToSaveFile();
        UpdateCoinsAndExperience();
    }

    public void shareFacebook()
    {
        DFAnalyticsManager.CustomEvent("Button_MainMenu_Share_Facebook");

        // The reward is granted in ShareCallback, so the refresh below still shows the balance
        // before any reward.
        FB.FeedShare(
        string.Empty,
        new Uri("http://bit.ly/2ldKD7y"),
        "ELRANIX DrataTia 3D Pro Badminton Challenge PlayStore",
        "Download the Android Game",
        "Join the rally with 3D Pro Badminton Challenge a fast paced real life like mobile game. Try now!\n\nFor Android - http://bit.ly/2ldKD7y",
        new Uri("http://i67.tinypic.com/33ljew6.png"),
        string.Empty,
        ShareCallback
        );
        UpdateCoinsAndExperience();
    }

    static Dictionary<string, int> ra;
    /// <summary>
    /// Base address for the tweet web intent and the language code added to its query.
    /// </summary>
    const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    const string TWEET_LANGUAGE = "en";

    /// <summary>
    /// Opens the tweet page with the message and language escaped into the query string. It awards
    /// 500 coins as soon as the page is opened.
    /// </summary>
    public void ShareTwitter()
    {
        DFAnalyticsManager.CustomEvent("Button_MainMenu_Share_Twitter");
        Application.OpenURL(TWITTER_ADDRESS + "?text=" + WWW.EscapeURL("Join the rally with 3D Pro Badminton Challenge a fast paced real life like mobile game. Try now!\n\nFor Android - http://bit.ly/2ldKD7y") + "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
        GameConfig.Instance.IncreaseCurrentCoins(500);
        GameConfig.Instance.RequestToSaveFile();
        UpdateCoinsAndExperience();
    }

    public void OnYoutubeClicked()
    {
        Application.OpenURL(GameConfig.Instance.YoutubeUrl);
    }

    /// <summary>
    /// Stores the session login with the saved email and password plus the returned user name,
    /// removes the overlay, opens the gate and starts the menu.
    /// </summary>
    public void OnPlayFabLoginWithEmailSilentlySuccessful(string a_strUserName)
    {
        GameConfig.Instance.OnPlayFabLoginSuccess(GameConfig.Instance.LoginMethodUsed,
                                                  GameConfig.Instance.EmailAddress,
                                                  a_strUserName, GameConfig.Instance.Password);

        Debug.Log("Mainmenu :: OnPlayFabLoginWithEmailSilentlySuccessful :: Silently Logged into PlayFab Success");

        

        SetLoggingInScreenState(false);
        m_bCanStartGame = true;
        StartGame();
    }

    /// <summary>
    /// The menu is not started here. It starts when the player closes the popup, through
    /// OnInternetNotAvailablePopupClosed.
    /// </summary>
    public void OnPlayFabLoginWithEmailSilentlyFailed(LoginErrorCode a_loginErrorCode)
    {
        SetLoggingInScreenState(false);
        m_internetNotAvailablePopupMessage.ShowPopup();
        m_bCanStartGame = true;
    }

    /// <summary>
    /// The gate was opened before the popup was shown, so this StartGame call proceeds.
    /// </summary>
    private void OnInternetNotAvailablePopupClosed()
    {
        m_internetNotAvailablePopupMessage.HidePopup();
        StartGame();
    }

    public void OnFacebookLoginSilentlyComplete()
    {
        Debug.Log("Mainmenu :: OnFacebookLoginSilentlyComplete :: Successfully logged into Facebook");
        // The logging-in overlay stays up because the PlayFab step is still pending.
        PlayFabManager.Instance.RequestLoginWithFacebook(LoginSource.Silent, FBManager.Instance.FBAccessToken);
    }

    public void OnFacebookLoginSilentlyError()
    {
        SetLoggingInScreenState(false);
        m_internetNotAvailablePopupMessage.ShowPopup();
        m_bCanStartGame = true;
    }

    /// <summary>
    /// Same completion steps as the email path, using the stored email and password values.
    /// </summary>
    public void OnPlayFabLoginWithFacebookSilentlySuccessful(string a_strUserName)
    {
        GameConfig.Instance.OnPlayFabLoginSuccess(GameConfig.Instance.LoginMethodUsed, 
                                                  GameConfig.Instance.EmailAddress,
                                                  a_strUserName, GameConfig.Instance.Password);
        Debug.Log("Mainmenu :: OnPlayFabLoginWithFacebookSilentlySuccessful :: Silently Logged into PlayFab using Facebook Success");
        SetLoggingInScreenState(false);
        m_bCanStartGame = true;
        StartGame();
    }

    /// <summary>
    /// Closing the profile screen is handled as a normal back step.
    /// </summary>
    public void CloseProfileScreen()
    {
        BackHandler();
    }


    #region Sign In For Leaderboard

    private void OnSignInForLeaderboardClosed()
    {
        m_SignInForLeaderboard.HidePopup();

        // SelectAction("LoginScreen") stores the current state in _lastState, so it must be
        // overwritten afterwards. Then Back from login can reopen the leaderboard.
        SelectAction("LoginScreen");
        _lastState = states.Leaderboard;
    }
    #endregion

    #region AI Physical Attributes

    /// <summary>
    /// Random.Range with ints excludes its upper bound. Outfit, racquet and shoe each get a value
    /// from 1 to 5, skin gets 0 to 2, and gender is copied from the player.
    /// </summary>
    private GameConfig.PhysicalAttribute GetRandomAIPhysicalAttributesSameGender()
    {
        GameConfig.OutfitTypes randomOutfit = (GameConfig.OutfitTypes)UnityEngine.Random.Range(1, 6);
        GameConfig.RaquetTypes randomRaquet = (GameConfig.RaquetTypes)UnityEngine.Random.Range(1, 6);
        GameConfig.ShoeTypes randomShoe = (GameConfig.ShoeTypes)UnityEngine.Random.Range(1, 6);
        GameConfig.SkinColor randomSkin = (GameConfig.SkinColor)UnityEngine.Random.Range(0, 3);

        return new GameConfig.PhysicalAttribute(GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender, randomOutfit, randomRaquet, randomShoe, randomSkin);
    }

    public GameConfig.PhysicalAttribute GetAIPhysicalAttributesFromImageIDSameGender(int a_iImageID)
    {
        GameConfig.AvatarGender genderType = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender;
        GameConfig.RaquetTypes raquetType = (GameConfig.RaquetTypes.Default);
        GameConfig.ShoeTypes shoeType = (GameConfig.ShoeTypes.Default);
        GameConfig.OutfitTypes outfitType = (GameConfig.OutfitTypes.Default);
        GameConfig.SkinColor skinType = GameConfig.SkinColor.Skin1;

        // Skin is the image ID divided by 5 in integer division. Example: ID 7 gives 1, and with
        // ID mod 5 equal to 2 it gets Racquet3, Shoes3 and Outfit3.
        skinType = (GameConfig.SkinColor)Mathf.FloorToInt(a_iImageID / 5);

        // The five branches pick the gear set from the ID mod 5. IDs outside 0 to 14 keep the
        // Default gear.
        if (a_iImageID == 0 || a_iImageID == 5 || a_iImageID == 10)
        {
            raquetType = (GameConfig.RaquetTypes.Raquet1);
            shoeType = (GameConfig.ShoeTypes.Shoes1);
            outfitType = (GameConfig.OutfitTypes.Outfit1);
        }
        else if (a_iImageID == 1 || a_iImageID == 6 || a_iImageID == 11)
        {
            raquetType = (GameConfig.RaquetTypes.Racquet2);
            shoeType = (GameConfig.ShoeTypes.Shoes2);
            outfitType = (GameConfig.OutfitTypes.Outfit2);

        }
        else if (a_iImageID == 2 || a_iImageID == 7 || a_iImageID == 12)
        {
            raquetType = (GameConfig.RaquetTypes.Racquet3);
            shoeType = (GameConfig.ShoeTypes.Shoes3);
            outfitType = (GameConfig.OutfitTypes.Outfit3);
        }
        else if (a_iImageID == 3 || a_iImageID == 8 || a_iImageID == 13)
        {
            raquetType = (GameConfig.RaquetTypes.Racquet4);
            shoeType = (GameConfig.ShoeTypes.Shoes4);
            outfitType = (GameConfig.OutfitTypes.Outfit4);
        }
        else if (a_iImageID == 4 || a_iImageID == 9 || a_iImageID == 14)
        {
            raquetType = (GameConfig.RaquetTypes.Racquet5);
            shoeType = (GameConfig.ShoeTypes.Shoes5);
            outfitType = (GameConfig.OutfitTypes.Outfit5);
        }

        return new GameConfig.PhysicalAttribute(genderType, outfitType, raquetType, shoeType, skinType);
    }
    #endregion

    #region Triva

    /// <summary>
    /// Gives 100 coins only while IsTriviaActive is true, then reports the click to GameConfig. The
    /// page opens in both cases.
    /// </summary>
    public void OnTriviaClicked(bool a_bFromMainMenu)
    {
        if (a_bFromMainMenu)
        {
            DFAnalyticsManager.CustomEvent("Button_MainMenu_Trivia");
        }

        if (GameConfig.Instance.IsTriviaActive)
        {
            GameConfig.Instance.IncreaseCurrentCoins(100);
            GameConfig.Instance.RequestToSaveFile();
            GameConfig.Instance.OnTriviaClickedForDay();
            UpdateCoinsAndExperience();
            DFToastMessage.Instance.ShowMessage("Congrats! 100 coins credited.");
        }
        else
        {
            Debug.Log("Trivia done for the day");
            DFToastMessage.Instance.ShowMessage("Come back tomorrow to earn free coins");
        }

        OpenUrl("http://badmintoncampaign.example/trivia/");
    }

    #endregion

    #region PlanYourGoal


    /// <summary>
    /// Same flow as trivia, gated by IsPlanYourGoalActive.
    /// </summary>
    public void OnPlanYourGoalClicked(bool a_bFromMainMenu)
    {
        if (a_bFromMainMenu)
        {
            DFAnalyticsManager.CustomEvent("Button_MainMenu_PlanYourGoal");
        }

        if (GameConfig.Instance.IsPlanYourGoalActive)
        {
            GameConfig.Instance.IncreaseCurrentCoins(100);
            GameConfig.Instance.RequestToSaveFile();
            GameConfig.Instance.OnPlanYourGoalClickedForDay();
            UpdateCoinsAndExperience();
            DFToastMessage.Instance.ShowMessage("Congrats! 100 coins credited.");
        }
        else
        {
            Debug.Log("Plan Your Goal done for the day");
            DFToastMessage.Instance.ShowMessage("Come back tomorrow to earn free coins");
        }

        OpenUrl("https://www.pnbdratatia.com/wps/portal/dm/fna");
    }

    #endregion

    #region Planner

    /// <summary>
    /// Logs the click and opens the event calendar page.
    /// </summary>
    public void OnCalendarClicked()
    {
        DFAnalyticsManager.CustomEvent("Button_MainMenu_Calender");
        OpenUrl("http://badmintoncampaign.example/event-calendar/");
    }

    #endregion

    /// <summary>
    /// A time scale of 0 pauses time-driven updates until HideRules sets it back to 1. BackHandler
    /// calls HideRules before handling any state.
    /// </summary>
    public void ShowRules()
    {
        Time.timeScale = 0;
        m_rulesScreen.ShowRulesScreen();
    }

    public void HideRules()
    {
        Time.timeScale = 1;
        m_rulesScreen.HideRulesScreen();
    }
}
