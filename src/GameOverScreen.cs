/*
 * Fills the end-of-match results screen and routes its buttons. OnEnable picks banner, title,
 * stars and the reward texts from whichever match manager exists, then syncs the sound toggles and
 * restarts background audio. The menu and next buttons both save the match result into GameConfig
 * before loading MainMenu; the flag NextPressed is what tells the two apart. The skip-challenge
 * popup is hidden and wired in Awake, so it is ready when OnEnable asks for it after repeated
 * challenge losses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Results screen shown at the end of a match. Each time it is enabled it reads the outcome and
/// rewards from GamePlayManager or, failing that, MGUIManager; the first time, it bumps the ad
/// pacing counters in GameConfig.
/// </summary>
public class GameOverScreen : MonoBehaviour
{
	[Header("Black Banner")]
	[SerializeField]
	private Sprite			m_sYouWinBlackBanner;
	[SerializeField]
	private Sprite			m_sYouLoseBlackBanner;
	
	[SerializeField]
	private Image			m_imgblackBanner;
	
	[Space(5)]
	[Header("TitleText")]
	[SerializeField]
	private Sprite			m_sYouWonTitle;
	[SerializeField]
	private Sprite			m_sYouLoseTitle;
	[SerializeField]
	private Sprite			m_sYouDominatedTitle;
	[SerializeField]
	private Image			m_imgTitle;
	
	[Space(5)]
	[Header("Stars")]
	[SerializeField]
	private GameObject		m_gMainStarHolder;
	[SerializeField]
	private GameObject		m_gSideStars;
	
	[Space(5)]
	[Header("KeepTrying")]
	[SerializeField]
	private GameObject		m_gKeepTryingText;

	[Space(5)]
	[Header("Coins And Experience")]
	[SerializeField]
	private Text			m_tCoinsText;
	[SerializeField]
	private Text			m_tExperienceText;
	
	[Space(5)]
	[Header("Next")]
	[SerializeField]
	private Button			m_btnNext;
	
	[Space(5)]
	[Header("Next")]
	[SerializeField]
	private Button			m_btnReplay;

    bool _bIsSFXOn;
    bool _bIsMusicOn;

    [SerializeField] private Toggle m_musicToggle;
    [SerializeField] private Toggle m_sfxToggle;

    bool m_bIsFirstTimeEnabled;

    [SerializeField] private ConfirmationPopup m_skipChallengeConfirmation;

    void Awake()
    {
        // Ad Listener
        if (m_skipChallengeConfirmation != null)
        {
            m_skipChallengeConfirmation.HidePopup();
            // The popup reports its close through this callback, which decides whether a video ad
            // follows.
            m_skipChallengeConfirmation.CloseCallbackFunction += OnSkipChallengeClosed;
        }
    }

	private void OnEnable() {
		
		if(GameConfig.Instance) {
			if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
				// Championship results offer no replay; any other type, or no GameConfig at all,
				// shows the button.
				m_btnReplay.gameObject.SetActive(false);
			} else {
				m_btnReplay.gameObject.SetActive(true);
			}
		} else {
			m_btnReplay.gameObject.SetActive(true);
		}
		
		if(GamePlayManager.objGamePlayManager) {
			m_imgblackBanner.sprite = GamePlayManager.objGamePlayManager.isPlayerWin ? m_sYouWinBlackBanner : m_sYouLoseBlackBanner;
			m_imgblackBanner.SetNativeSize();
			
			m_imgTitle.sprite = GamePlayManager.objGamePlayManager.isPlayerWin ? GetSpriteForWin(): m_sYouLoseTitle;
			m_imgTitle.SetNativeSize();
			
			if(GamePlayManager.objGamePlayManager.isPlayerWin) {
				m_gMainStarHolder.SetActive(true);
				// The side stars appear only on a dominating win, the same test that selects the
				// dominated title.
				m_gSideStars.SetActive(IsPlayerDominated());
				m_gKeepTryingText.SetActive(false);
				m_btnNext.gameObject.SetActive(true);
				
				// In this branch the rewards come from UIGameManager, not GamePlayManager, so that
				// instance must exist too.
				m_tCoinsText.text = UIGameManager.objUIGameManager.CoinsToGive.ToString();
				m_tExperienceText.text = UIGameManager.objUIGameManager.EXPToGive.ToString();
			} else {
				
				m_tCoinsText.text = UIGameManager.objUIGameManager.CoinsToGive.ToString();
				m_tExperienceText.text = UIGameManager.objUIGameManager.EXPToGive.ToString();

				m_gMainStarHolder.SetActive(false);
				m_gKeepTryingText.SetActive(true);
				m_btnNext.gameObject.SetActive(false);
			}
		} else if(MGUIManager.Instance) {
			
			// This branch runs only when GamePlayManager is absent, and IsPlayerDominated then
			// returns false. So here the title is always the plain won title and the side stars
			// stay hidden.
			m_imgblackBanner.sprite = MGUIManager.Instance.isPlayerWin ? m_sYouWinBlackBanner : m_sYouLoseBlackBanner;
			m_imgblackBanner.SetNativeSize();
			
			m_imgTitle.sprite = MGUIManager.Instance.isPlayerWin ? GetSpriteForWin(): m_sYouLoseTitle;
			m_imgTitle.SetNativeSize();
			
			if(MGUIManager.Instance.isPlayerWin) {
				m_gMainStarHolder.SetActive(true);
				m_gSideStars.SetActive(IsPlayerDominated());
				m_gKeepTryingText.SetActive(false);
				m_btnNext.gameObject.SetActive(true);
				
				m_tCoinsText.text = MGUIManager.Instance.CoinsToGive.ToString();
				m_tExperienceText.text = MGUIManager.Instance.EXPToGive.ToString();
			} else {
				
				m_tCoinsText.text = MGUIManager.Instance.CoinsToGive.ToString();
				m_tExperienceText.text = MGUIManager.Instance.EXPToGive.ToString();
				
				m_gMainStarHolder.SetActive(false);
				m_gKeepTryingText.SetActive(true);
				m_btnNext.gameObject.SetActive(false);
			}
		}
        // Ad Popup Handling, once per match: coming back from the scorecard or the coin details enables the screen again
        if (!m_bIsFirstTimeEnabled)
        {
            if (GameConfig.Instance)
            {
                if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch)
                {
                    GameConfig.Instance.AdsQuickMatchCounter += 1;
                }
                else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship)
                {
                    GameConfig.Instance.AdsChampionshipCounter += 1;

                    // All three conditions must hold. The result is read from GamePlayManager even
                    // though this is inside the GameConfig check.
                    if (GameConfig.Instance.CurrentTournamentID == 9 && GameConfig.Instance.ChampionshipMatchNumber == 2 && GamePlayManager.objGamePlayManager.isPlayerWin)
                    {// if user won finals
                        GameConfig.Instance.OnAdsChampionshipWon();
                    }
                }
                else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Challenges)
                {
                    GameConfig.Instance.AdsChallengeCounter += 1;
                    // Challenge results are read from MGUIManager, unlike quick match and
                    // championship.
                    Debug.Log("MGUIManager.Instance.isPlayerWin : " + MGUIManager.Instance.isPlayerWin);
                    if (!MGUIManager.Instance.isPlayerWin)
                    {
                        GameConfig.Instance.AdsChallengeLostCounter += 1;
                        Debug.Log("GameConfig.Instance.AdsChallengeLostCounter : " + GameConfig.Instance.AdsChallengeLostCounter);
                        // Only losses in a row count: a win resets to zero. For example, after
                        // four losses the fifth one brings the counter to 5, shows the popup and
                        // starts again from 0.
                        if (GameConfig.Instance.AdsChallengeLostCounter >= 5)
                        {
                            ShowSkipChallengeConfirmation();
                            GameConfig.Instance.AdsChallengeLostCounter = 0;
                        }
                    }
                    else
                    {
                        GameConfig.Instance.AdsChallengeLostCounter = 0;
                    }
                }

            }
            m_bIsFirstTimeEnabled = true;
        }



        //Setting up Sound and Music Config
        if (GameConfig.Instance)
        {
            // If GameConfig is missing, the fields keep their last values, which start as false.
            _bIsSFXOn = GameConfig.Instance.IsSFXOn;
            _bIsMusicOn = GameConfig.Instance.IsMusicOn;
        }

        // The toggles are inverted: checked means muted. So sound that is on shows as an unchecked
        // toggle.
        m_musicToggle.isOn = !_bIsMusicOn;
        m_sfxToggle.isOn = !_bIsSFXOn;

        if(AudioManager.Instance) {
            // Stopping everything first leaves only the background sound playing on this screen.
            AudioManager.Instance.StopAllSFXAudio();
            AudioManager.Instance.StopAllMusicAudio();
			
			AudioManager.Instance.PlayAudio(GameSounds.BackgroundSound);
		}
    }

    /// <summary>
    /// Maps the inverted toggle back to a sound state: unchecked means SFX on. The new value is
    /// written to GameConfig when one exists.
    /// </summary>
    public void OnSFXToggled(Toggle a_toggle)
    {
        if (a_toggle.isOn == false)
        {
            _bIsSFXOn = true;
            Debug.Log("GameOverScreen :: OnSFXToggled :: _bIsSFXOn : " + _bIsSFXOn);

            if(GameConfig.Instance) {
                GameConfig.Instance.IsSFXOn = _bIsSFXOn;
            }
            
        }
        else
        {
            _bIsSFXOn = false;
            Debug.Log("GameOverScreen :: OnSFXToggled :: _bIsSFXOn : " + _bIsSFXOn);

            if(GameConfig.Instance) {
                GameConfig.Instance.IsSFXOn = _bIsSFXOn;
            }
        }
    }

    /// <summary>
    /// Same inversion as OnSFXToggled, applied to music.
    /// </summary>
    public void OnMusicToggled(Toggle a_toggle)
    {
        if (a_toggle.isOn == false)
        {
            _bIsMusicOn = true;
            Debug.Log("GameOverScreen :: OnMusicToggled :: _bIsMusicOn : " + _bIsMusicOn);
            if(GameConfig.Instance) {
                GameConfig.Instance.IsMusicOn = _bIsMusicOn;
            }
        }
        else
        {
            _bIsMusicOn = false;
            Debug.Log("GameOverScreen :: OnMusicToggled :: _bIsMusicOn : " + _bIsMusicOn);
            if(GameConfig.Instance) {
                GameConfig.Instance.IsMusicOn = _bIsMusicOn;
            }
        }
    }

    void ShowSkipChallengeConfirmation()
    {
        m_skipChallengeConfirmation.ShowPopup();
    }

    /// <summary>
    /// Hides the popup on any close. Only a yes answer starts the rewarded video, tagged as a
    /// lost-challenge source.
    /// </summary>
    void OnSkipChallengeClosed()
    {
        m_skipChallengeConfirmation.HidePopup();
        if (m_skipChallengeConfirmation.IsYesClicked)
        {
            RewardedAds.instance.ShowVideoAd(VideoAdSource.LostChallenge);
        }
    }

	/// <summary>
	/// Falls back to the plain won title whenever IsPlayerDominated is false, including when there
	/// is no GamePlayManager.
	/// </summary>
	private Sprite GetSpriteForWin()
	{
		if(IsPlayerDominated())
		{
			return m_sYouDominatedTitle;
		}

		return m_sYouWonTitle;
	}

	/// <summary>
	/// With no GamePlayManager in the scene, the result is never dominated.
	/// </summary>
	private bool IsPlayerDominated()
	{
		if(GamePlayManager.objGamePlayManager)
		{
			return GamePlayManager.objGamePlayManager.DidPlayerDominate();
		}
		
		return false;
	}

	/// <summary>
	/// UIGameManager takes priority. MGUIManager is used only when UIGameManager is absent.
	/// </summary>
	public void OnScorecardClicked() {
		if(UIGameManager.objUIGameManager) {
			UIGameManager.objUIGameManager.ShowScorecardUI();
		} else if(MGUIManager.Instance) {
			MGUIManager.Instance.ShowScorecardUI();
		}
	}

	public void OnMenuClicked() {
		
		if(GameConfig.Instance) {
			// The result is taken from the manager that owns each game type: GamePlayManager for
			// quick match and championship, MGUIManager for challenges.
			if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch || GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
				GameConfig.Instance.DidPlayerWinLastMatch = GamePlayManager.objGamePlayManager.isPlayerWin;
			} else if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Challenges) {
				GameConfig.Instance.DidPlayerWinLastMatch = MGUIManager.Instance.isPlayerWin;
			}	
			// False marks a plain return to the menu, as opposed to OnNextButtonClicked, which
			// sets it to true.
			GameConfig.Instance.NextPressed = false;
		}

        // Time.timeScale is global and survives the scene load, so normal speed is restored before
        // leaving.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
	}

	public void OnNextButtonClicked() {
        Time.timeScale = 1;
        if (GameConfig.Instance) {
			
			// Same result bookkeeping as OnMenuClicked. Only the NextPressed value below differs.
			if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch || GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
				GameConfig.Instance.DidPlayerWinLastMatch = GamePlayManager.objGamePlayManager.isPlayerWin;
			} else if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Challenges) {
				GameConfig.Instance.DidPlayerWinLastMatch = MGUIManager.Instance.isPlayerWin;
			}
			
			GameConfig.Instance.NextPressed = true;
		}
        SceneManager.LoadScene("MainMenu");
    }

	public void OnReplayClicked() {
        if (AudioManager.Instance) {
            // The background sound is stopped before reloading, because OnEnable in the reloaded
            // scene starts it again.
            AudioManager.Instance.StopAudio(GameSounds.BackgroundSound);
        }
        // Reloading the active scene by name restarts the same match scene.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
	
	public void OnCoinDetailsButtonClicked() {
		// Routes to the coin details screen of the manager that owns the current game type. For
		// any other game type, nothing happens.
		if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch || GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
			UIGameManager.objUIGameManager.ShowCoinDetailsScreen();
		} else if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Challenges) {
			MGUIManager.Instance.ShowCoinDetailsScreen();
		}
	}
}
