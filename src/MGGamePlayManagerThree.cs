/*
 * Runs a twenty-round badminton drill: a shuttlecock is launched to a random spot, the player
 * swipes left or right to aim the return, and a point is scored only when the swipe timing matches
 * the required timing. Start reads difficulty, powerup counts and attributes from GameConfig when
 * it exists, otherwise fixed defaults, and the countdown then calls OnCountdownFinished to launch
 * the first round. Each frame, Update turns swipes and the player-to-shuttle distance into the
 * swing and then OnPlayerHitShuttle. The shuttle manager reports landings through
 * ShuttleTouchedGround or OnShuttleTouchedNet, and RoundFinished either starts the next round or
 * ends the game. The health, protection and investment buttons share flags with Update and
 * StartNewRound: protection and investment force the required timing and send the shot straight to
 * the coloured target, and StartNewRound resets those flags and re-enables the buttons each round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MGGamePlayManagerThree : MinigameManager 
{
	/// <summary>
	/// Reasons passed to RoundFinished; ShuttleTouchedGround maps collider names onto them, and
	/// OnShuttleTouchedNet always uses PLAYER_MISS_TARGET.
	/// </summary>
	public const uint PLAYER_MISSED = 0;
	public const uint PLAYER_HIT_TARGET = 1;
	public const uint PLAYER_MISS_TARGET = 2;
	/// <summary>
	/// Side tags passed from Update to HandleSwipe, which compares them by string equality to
	/// choose the near or far landing zones.
	/// </summary>
	public const string RIGHT_SIDE = "right";
	public const string LEFT_SIDE = "left";

    
    /// <summary>
    /// Four anchor points for the coloured target; changeTargetAndRandomColor reads indices 0 to 3,
    /// so the array needs at least four entries.
    /// </summary>
    [SerializeField]
    private GameObject[] referenceForColorTarget;

    /// <summary>
    /// Point the returned shot flies toward. SetShuttlecockToGoToFromPlayer places it inside a
    /// swipe zone, and OnPlayerHitShuttle moves it onto targetToHit for protected or invested
    /// shots. Update compares its x position with _referenceForPlayerToMove to choose forehand or
    /// backhand.
    /// </summary>
    [SerializeField]
    private Transform _tPlayerToHitToObject;

    /// <summary>
    /// Coloured target that is moved onto one of referenceForColorTarget each round; its colour
    /// index is compared with the swipe zone to decide on the splash effect.
    /// </summary>
    [SerializeField]
    private Transform targetToHit;

    
    /// <summary>
    /// Two corner objects bounding where the launched shuttle lands; only elements 0 and 1 are
    /// read.
    /// </summary>
    [SerializeField]
    private GameObject[] playerBoundary;

    /// <summary>
    /// Spot the shuttle is launched to and the player runs to; it is shown during the incoming
    /// flight and hidden once the player hits.
    /// </summary>
    [SerializeField]
    private Transform _referenceForPlayerToMove;


    /// <summary>
    /// Starts at 20 and drops at the start of each round, so the game ends after the round that
    /// brings it to 0.
    /// </summary>
    private int _iRoundsRemaining;
	private int _iRoundCount;
	private int _iScore;
	/// <summary>
	/// Par shown before the countdown and passed to the game-over screen; it is not compared with
	/// _iScore here.
	/// </summary>
	private int _iParScore;
	/// <summary>
	/// Set when a round starts and cleared on the hit; until then every swipe is accepted and
	/// re-aims the shot and re-reads the timing.
	/// </summary>
	private bool _bCanPlayerSwipe;
	private float _fMinimumSwipeDistance;

	/// <summary>
	/// Corner markers for the four swipe zones; indices 0, 1, 2, 3 and 6 are read, so at least
	/// seven entries are needed.
	/// </summary>
	[SerializeField]
	private GameObject[] _gPlayerToHitToObjects;

    /// <summary>
    /// The hit radius of 3 is smaller than the animation radius of 6, so the swing starts before
    /// the shuttle comes within hitting distance.
    /// </summary>
    private float _fDistanceRequiredBetweenPlayerAndShuttleToHit;
	private float _fDistanceRequiredToAnimate;
	/// <summary>
	/// Per-round flags: _bHasPlayerHit stops repeated hits, _bPlayerHasSwiped records that a swipe
	/// was taken, and _hasPlayerAnimated stops the swing from replaying. StartNewRound clears all
	/// three.
	/// </summary>
	private bool _bHasPlayerHit;
	private bool _bPlayerHasSwiped;
	private bool _hasPlayerAnimated;
	/// <summary>
	/// Launch power for the current round, recomputed in StartNewRound and multiplied by 5 for an
	/// investment shot.
	/// </summary>
	private float _fShuttlePower;
   
    /// <summary>
    /// Base launch power and the step per difficulty level; for sub-challenge 2 the power is 2 * 10
    /// + 30 = 50.
    /// </summary>
    private int _fMinimumShuttlePower = 30;
    private int _fIncreasePerDifficultyLevel = 10;

	// Player Hit Time
	private int _iShotTiming;

    /// <summary>
    /// Attribute sliders on a 0 to 100 scale. Health raises their secondary value, protection sets
    /// it to the maximum, and ResetToPrevious undoes the protection boost.
    /// </summary>
    public ValueImageFillers accuracySlider;
    public ValueImageFillers agilitySlider;
    public ValueImageFillers powerSlider;

    /// <summary>
    /// Defaults used only when GameConfig is absent; otherwise Start overwrites them with the
    /// player's total attributes.
    /// </summary>
    private float mPlayerAccuracy = 60.0f;
    private float mPlayerPower = 60.0f;
    private float mPlayerAgility = 60.0f;

    // powerups variable
    public Button heartButton;
    public Button heartCounterBtn;
    public Text heartCounterText;
    /// <summary>
    /// Local copy of the health counter, re-read from GameConfig after each use and when the
    /// powerups panel closes.
    /// </summary>
    private int heartRemaining;
    /// <summary>
    /// Timing band from 0 (very early) to 4 (very late) set by the last CheckSwipeTiming, or
    /// requiredTiming for protected and invested shots; UpdateScore awards a point only when it
    /// equals requiredTiming.
    /// </summary>
    private int timingValue;
    private bool _canHeartBeUsed;
    /// <summary>
    /// Becomes true on the fourth health press in a match; after that it blocks both enabling the
    /// heart button and any further use.
    /// </summary>
    private bool _isHeartUsed;

    public Button protectionButton;
    public Button protectionCount;
    private Color protectionButtonDisabledColor;
    private Color protectionCountDisabledColor;

    /// <summary>
    /// Agility saved in Start and after each health use; resetPlayerAgility restores it when
    /// protection ends.
    /// </summary>
    private float currentAgility;

    public bool isProtectionClicked;
	/// <summary>
	/// Cleared at each round start; enableProtectionbutton will not enable the buttons while it is
	/// true.
	/// </summary>
	public bool isProtectionUsed;
	public bool hitProtection;

    private int protectionsRemaining;
    private int investmentRemaining;

    private int bhShots;

    private bool enableInvestmentPanel;

    [SerializeField]
    private Button investmentButton;

    private int heartButtonUsedCounter;

    /// <summary>
    /// Attribute cap and the number of health uses allowed per match; Start assigns the same values
    /// again. The clamp in healthButtonClicked uses a literal 90, so changing maxAttributesLimit
    /// alone does not move the clamp.
    /// </summary>
    private int maxAttributesLimit = 90;
    private int maxHeathButtonUse = 3;

    public Button investmentCountButton;

    public GameObject mPlayerShiled;

    private bool exactShot;

    /// <summary>
    /// Timing band needed to score; changeTimingForTarget sets it to 2 (Good Timing) every round.
    /// </summary>
    private int requiredTiming;

    public ParticleSystem particleShotAtPlayerHand;


    [SerializeField]
    private Text requiredTimingText;

    [SerializeField]
    private CountdownTextAnimator _countDownAnim;

    public SplashAnimation mSplashAnim;

    /// <summary>
    /// Set when protection is used, so that the next StartNewRound calls onProtectionUseComplete
    /// once to restore the attributes.
    /// </summary>
    private bool m_bProtectionUsedLastShot;

    /// <summary>
    /// Set by the protection and investment buttons so that CheckSwipeTiming replaces the measured
    /// band with requiredTiming; both are cleared at each round start.
    /// </summary>
    private bool isProtectionButtonClicked;
    private bool isInvestmentButtonClicked;

    public Transform mHittngPoint;

    [SerializeField]
    private ScoreTextAnimation m_TimingText;
    /// <summary>
    /// Label played by m_TimingText on the hit, set by CheckSwipeTiming.
    /// </summary>
    private string p_TimingTString;

    /// <summary>
    /// Index 0 to 3 that picks the target colour and anchor; a splash plays when it equals
    /// playerHitQuadIndex and the timing matched.
    /// </summary>
    private int RandomTargetIndex;

    private int playerHitQuadIndex;

    /// <summary>
    /// Label used in place of the measured one for protected and invested shots.
    /// </summary>
    private string timingTextOnProtectionInvestment;

    /// <summary>
    /// True from the protection press until the next round starts; Update ignores swipes while it
    /// is set.
    /// </summary>
    private bool isProtectionRunning;

    /// <summary>
    /// Glows started by the health and protection buttons; onProtectionUseComplete stops them only
    /// if no health has been used this match.
    /// </summary>
    [SerializeField]
    private List<RotateImageConstant> m_lstPowerUpsGlow;

    [SerializeField]
    private GameObject m_investmentGlow;

    [SerializeField]
    private GameObject m_healthGlow;

    [SerializeField]
    private GameObject m_protectionGlow;

    [SerializeField]
    private GameObject m_attributePanelGlow;

    void Start () 
	{
        isProtectionRunning = false;
        _iShotTiming = 3;
        _iRoundCount = 0;
        _fShuttlePower = 1f;
        // Clears any pause left at 0, for example by the health popups in healthButtonClicked.
        Time.timeScale = 1;
		
		// Twenty shuttles per game; the first StartNewRound decrements before launching, so the
		// display reads 19 once play begins.
		_iRoundsRemaining = 20;
		_iScore = 0;
        if (GameConfig.Instance)
        {
            // Par grows by 2 per sub-challenge: sub-challenge 3 gives 3 * 2 + 10 = 16.
            _iParScore = GameConfig.Instance.CurrentSubChallengeSelected * 2 + 10;
        }
        else
        {
            _iParScore = 10;
        }

        // The UI manager gets this manager before any score text is shown.
        MGUIManager.Instance.SetParentManager(this);
        MGUIManager.Instance.ShowParScoreText(_iParScore);
		MGUIManager.Instance.UpdatePlayerScore(_iScore);

        _bCanPlayerSwipe = false;
        // Near/far swipe threshold scaled to screen width: on a 1920-pixel screen it is 1920 /
        // 5.33 ≈ 360 pixels.
        _fMinimumSwipeDistance = Screen.width / 5.33f;

        _fDistanceRequiredBetweenPlayerAndShuttleToHit = 3f;
        _fDistanceRequiredToAnimate = 6f;
        _bHasPlayerHit = false;
        _bPlayerHasSwiped = false;
        _hasPlayerAnimated = false;

		// The countdown calls back OnCountdownFinished, so no round starts until it ends.
		_countDownAnim.SetParent (this);
		_countDownAnim.StartAnimation ();

        maxAttributesLimit = 90;
        maxHeathButtonUse = 3;

        heartButtonUsedCounter = 0;

        MGShuttlecockManager.Instance.SetParent(this);

		UpdateShuttlesRemainingText();

        // Each powerup counter comes from GameConfig or defaults to 10. A count of 0 or less shows
        // "+" instead of a number, and pressing that button then opens the powerup panel.
        if (GameConfig.Instance)
        {
            heartRemaining = GameConfig.Instance.CurrentHealthCounter;
        }
        else
        {
            heartRemaining = 10;
        }
        
        heartCounterText.text = heartRemaining.ToString();

        if(heartRemaining <= 0)
        {
            heartCounterText.text = "+";
        }
       
        _canHeartBeUsed = true;
        _isHeartUsed = false;

        if (GameConfig.Instance)
        {
            protectionsRemaining = GameConfig.Instance.CurrentProtectionCounter;
        }
        else
        {
            protectionsRemaining = 10;
        }
        protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();
        if (protectionsRemaining <= 0)
        {
            protectionCount.GetComponentInChildren<Text>().text = "+";
        }

        if (GameConfig.Instance)
        {
            investmentRemaining = GameConfig.Instance.CurrentInvestmentCounter;
        }
        else
        {
            investmentRemaining = 10;
        }

        investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();

        if(investmentRemaining <= 0)
        {
            investmentCountButton.GetComponentInChildren<Text>().text = "+";
        }
        if (GameConfig.Instance)
        {
            mPlayerAccuracy = GameConfig.Instance.TotalPlayerAttributes.Accuracy;
            mPlayerAgility = GameConfig.Instance.TotalPlayerAttributes.Agility;
            mPlayerPower = GameConfig.Instance.TotalPlayerAttributes.Power;
        }

        // Sliders display the attributes on a 0 to 100 range.
        accuracySlider.setPrimaryInitialValue(0, 100, mPlayerAccuracy);
        agilitySlider.setPrimaryInitialValue(0, 100, mPlayerAgility);
        powerSlider.setPrimaryInitialValue(0, 100, mPlayerPower);



        // buttons intial setting
        enableProtectionbutton(false);
        // All powerup buttons stay disabled during the countdown; StartNewRound enables them when
        // the first shuttle is launched.
        enableInvestmentButton(false);
        EnableHeartButton(false);
        // Baseline agility that protection restores to.
        currentAgility = mPlayerAgility;
        // Both markers stay hidden until the first round shows the launch spot.
        _tPlayerToHitToObject.gameObject.SetActive(false);
        _referenceForPlayerToMove.gameObject.SetActive(false);

        EnableShieldOnPlayer (false);
        requiredTimingText.gameObject.SetActive(false);
        m_investmentGlow.SetActive(false);
        m_healthGlow.SetActive(false);
        m_attributePanelGlow.SetActive(false);
        m_protectionGlow.SetActive(false);
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayAudio(GameSounds.CrowdNoiseSound);
        }

        // The difficulty label is one-based: sub-challenge 0 is reported as Difficulty_1.
        if (GameConfig.Instance)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("Challenge_Number", "Challenge_3");
            dict.Add("Challenge_Difficulty", "Difficulty_" + (GameConfig.Instance.CurrentSubChallengeSelected + 1));
            dict.Add("Gender", GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender.ToString());
            DFAnalyticsManager.CustomEvent("Event_ChallengeStarted", dict);
        }
    }

	/// <summary>
	/// Called by the countdown animator; it hides the par, shows the shuttle shadow and launches
	/// the first round.
	/// </summary>
	public override void OnCountdownFinished ()
	{
		MGUIManager.Instance.HideParScoreText ();
        MGShuttlecockManager.Instance.ShowShadow();
        StartNewRound ();
	}

	/// <summary>
	/// Each frame this turns swipes into HandleSwipe calls, starts the swing within 6 units of the
	/// shuttle and triggers the hit within 3 units. Normal shots need a swipe; protected and
	/// invested shots swing and hit without one. Swipes are ignored while protection runs.
	/// </summary>
	private void Update () 
	{
        if ( MGSwipeHandleManager.Instance.isSwip(MGSwipeDirections.Right) && !isProtectionRunning)
		{
			HandleSwipe(RIGHT_SIDE);
		}
		if ( MGSwipeHandleManager.Instance.isSwip(MGSwipeDirections.Left) && !isProtectionRunning )
		{
			HandleSwipe(LEFT_SIDE);
		}

        // Normal shot: the swing needs a swipe, the player inside the hittable area and the
        // shuttle within 6 units. A negative x offset of the aim point from the launch spot plays
        // forehand; zero or positive plays backhand, because Mathf.Sign returns 1 for 0.
        if (isprotectionEnable == false &&  _bPlayerHasSwiped && !_hasPlayerAnimated && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredToAnimate)
        {
            _hasPlayerAnimated = true;
            float swipeDirectionToMove = _tPlayerToHitToObject.position.x - _referenceForPlayerToMove.position.x;
            if (Mathf.Sign(swipeDirectionToMove) == -1)
            {
                AnimatePlayer("forehand");
                MGUIManager.Instance.IncrementPlayerStats("forehandshots");
            }
            else
            {
                AnimatePlayer("backhand");
                MGUIManager.Instance.IncrementPlayerStats("backhandshots");
            }
        }
        else if ((isprotectionEnable == true && !_hasPlayerAnimated && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance (MGplayerManager.Instance.GetPlayerPosition (), MGShuttlecockManager.Instance.GetShuttlecockPosition ()) <= _fDistanceRequiredToAnimate) || (isInvestmentEnable == true && !_hasPlayerAnimated && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance (MGplayerManager.Instance.GetPlayerPosition (), MGShuttlecockManager.Instance.GetShuttlecockPosition ()) <= _fDistanceRequiredToAnimate))
		{
            
			// Protected or invested shot: the swing plays without a swipe, and no forehand or
			// backhand stat is counted.
			Debug.Log ("protection enable");
			_hasPlayerAnimated = true;
			float swipeDirectionToMove = _tPlayerToHitToObject.position.x - _referenceForPlayerToMove.position.x;
            if (Mathf.Sign(swipeDirectionToMove) == -1)
			{
				AnimatePlayer("forehand");
			}
			else
			{
				AnimatePlayer("backhand");
			}
		}
		
        // A swiped shot hits once per round. Clearing _bCanPlayerSwipe stops later swipes from
        // moving the aim point after contact.
        if (isprotectionEnable == false && _bPlayerHasSwiped && !_bHasPlayerHit && MGplayerManager.Instance.HasReachedHittableArea())
        {
            if (Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredBetweenPlayerAndShuttleToHit)
            {
                Debug.Log("Player Hit");
                _bHasPlayerHit = true;
                _bCanPlayerSwipe = false;
                _bPlayerHasSwiped = false;

                OnPlayerHitShuttle();
            }
        }
        else if ((isprotectionEnable == true && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance (MGplayerManager.Instance.GetPlayerPosition (), MGShuttlecockManager.Instance.GetShuttlecockPosition ()) <= _fDistanceRequiredBetweenPlayerAndShuttleToHit) || (isInvestmentEnable == true && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance (MGplayerManager.Instance.GetPlayerPosition (), MGShuttlecockManager.Instance.GetShuttlecockPosition ()) <= _fDistanceRequiredBetweenPlayerAndShuttleToHit))
		{
			// This branch has no _bHasPlayerHit check; it stops firing because OnPlayerHitShuttle
			// clears both powerup flags on its first call.
			OnPlayerHitShuttle ();
		}
	}

    /// <summary>
    /// Adds 10 to each attribute, clamped at 90, at most three times per match. With no hearts it
    /// opens the powerup panel instead. When all three attributes are already at the cap, or on a
    /// fourth use, it pauses time and shows a popup without spending a heart.
    /// </summary>
    public void healthButtonClicked()
    {
        Debug.Log("health button clicked");
        if(heartRemaining > 0)
        {
            if(!_isHeartUsed)
            {
                // code for health 
                float tempAccuracy = mPlayerAccuracy + 10;
                float tempAgility = mPlayerAgility + 10;
                float tempPower = mPlayerPower + 10;


                //setting a limit on health button 
                if ((mPlayerAccuracy >= maxAttributesLimit) && (mPlayerAgility >= maxAttributesLimit) && (mPlayerPower >= maxAttributesLimit))
                {
                    // A time scale of 0 pauses the game while the popup is open.
                    Time.timeScale = 0f;
                    MGUIManager.Instance.OnShowHealthPerMatchFinished();
                    return;
                }
                else
                {
                    // Presses 1 to 3 pass and are counted; the fourth marks the heart as used for
                    // the rest of the match.
                    if(heartButtonUsedCounter < maxHeathButtonUse)
                    {
                        heartButtonUsedCounter++;
                    }
                    else
                    {
                        _isHeartUsed = true;
                        Time.timeScale = 0f;
                        MGUIManager.Instance.OnShowMaxHealthReachedPopup();
                        return;
                    }
                }
                // GameConfig subtracts the spent heart and the count is re-read; without
                // GameConfig the count is decremented locally.
                if (GameConfig.Instance)
                {
                    GameConfig.Instance.OnHealthUsed();
                    heartRemaining = GameConfig.Instance.CurrentHealthCounter;
                }
                else
                {
                    heartRemaining--;
                }
               
                heartCounterBtn.GetComponentInChildren<Text>().text = heartRemaining.ToString();
                EnableHeartButton(false);
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);
                }
                Debug.Log("HeartClicked");
                foreach (var glow in m_lstPowerUpsGlow)
                {
                    glow.StartRotation();
                }
                // Clamp example: accuracy 85 becomes 95 and is cut to 90, while accuracy 92,
                // already over the cap, is kept at 92 rather than lowered.
                if (mPlayerAccuracy < 90)
                {
                    tempAccuracy = (tempAccuracy) > 90 ? 90 : tempAccuracy;
                }
                else
                {
                    tempAccuracy = mPlayerAccuracy;
                }
                if (mPlayerAgility < 90)
                {
                    tempAgility = (tempAgility) > 90 ? 90 : tempAgility;
                }
                else
                {
                    tempAgility = mPlayerAgility;
                }
                if (mPlayerPower < 90)
                {
                    tempPower = (tempPower) > 90 ? 90 : tempPower;
                }
                else
                {
                    tempPower = mPlayerPower;
                }
                mPlayerAccuracy = tempAccuracy;
                accuracySlider.IncreaseSecondaryValueTo(mPlayerAccuracy, true, false, true);

                mPlayerAgility = tempAgility;
                agilitySlider.IncreaseSecondaryValueTo(mPlayerAgility, true,false, true);

                mPlayerPower = tempPower;
                powerSlider.IncreaseSecondaryValueTo(mPlayerPower, true, false, true);

                m_healthGlow.SetActive(true);
                m_attributePanelGlow.SetActive(true);
                // Restarting the hide routine gives the latest press the full two seconds of glow,
                // instead of letting an older routine hide it early.
                if (m_hideHealthGlowRoutine != null)
                    StopCoroutine(m_hideHealthGlowRoutine);
                m_hideHealthGlowRoutine = StartCoroutine(HideHealthGlow());
                // Stores the boosted agility as the value that protection will later restore to.
                currentAgility = mPlayerAgility;

                MGUIManager.Instance.IncrementPlayerStats("healthused");
                if(heartRemaining <= 0)
                {
                    heartCounterBtn.GetComponentInChildren<Text>().text = "+";
                }
            }
            else
            {
                MGUIManager.Instance.OnShowHealthPerMatchFinished();
                Debug.Log("Heart Was Used already. Cannot use it again");
            }

        }
        else
        {
            MGUIManager.Instance.OpenPowerupPanel();
        }
        
        
    }

    private Coroutine m_hideHealthGlowRoutine;
    /// <summary>
    /// Hides the health and attribute glows after two seconds of scaled time; the wait does not
    /// advance while Time.timeScale is 0.
    /// </summary>
    private IEnumerator HideHealthGlow()
    {
        yield return new WaitForSeconds(2.0f);
        m_healthGlow.SetActive(false);
        m_attributePanelGlow.SetActive(false);
        StopCoroutine(HideHealthGlow());
    }

    /// <summary>
    /// Enabling takes effect only before the heart is used up for the match. Disabling with no
    /// hearts left makes both buttons interactable instead, so a press reaches the branch of
    /// healthButtonClicked that opens the powerup panel.
    /// </summary>
    private void EnableHeartButton(bool enable)
    {

        if (enable)
        {
            if(!_isHeartUsed)
            {
                heartButton.interactable = enable;
                heartCounterBtn.interactable = enable;
            }
        }else if(!enable && heartRemaining <= 0)
        {
            heartButton.interactable = !enable;
            heartCounterBtn.interactable = !enable;
        }
        else
        {
            heartButton.interactable = enable;
            heartCounterBtn.interactable = enable;
        }
       
    }

    private void DisableHeartButton()
    {
        heartButton.interactable = false;
        heartCounterBtn.interactable = false;
    }

    /// <summary>
    /// Spends a protection: it shows the shield, disables all powerups, sets the sliders to maximum
    /// and forces the timing to requiredTiming through CheckSwipeTiming. isprotectionEnable then
    /// lets Update swing and hit without a swipe, and OnPlayerHitShuttle sends the shuttle to the
    /// target with a splash.
    /// </summary>
    public void onProtectionButtonClicked()
    {
        if (protectionsRemaining > 0)
        {
            // Blocks swipes in Update until the next round starts.
            isProtectionRunning = true;
            isProtectionButtonClicked = true;
            if (AudioManager.Instance)
            {
                AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);
            }
            if (GameConfig.Instance)
            {
                GameConfig.Instance.OnProtectionUsed();
                protectionsRemaining = GameConfig.Instance.CurrentProtectionCounter;
            }
            else
            {
                protectionsRemaining--;
            }
            
            isprotectionEnable = true;
            _canHeartBeUsed = false;
            EnableShieldOnPlayer(true);
            enableProtectionbutton(false);
            enableInvestmentButton(false);
            EnableHeartButton(false);
            // The sliders show maximum for the protected shot; onProtectionUseComplete reverts
            // them at the start of the next round.
            accuracySlider.setSecondaryToMax(true,false);
            agilitySlider.setSecondaryToMax(true,false);
            powerSlider.setSecondaryToMax(true,false);
            protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();
            m_bProtectionUsedLastShot = true;
            m_protectionGlow.SetActive(true);
            MGUIManager.Instance.IncrementPlayerStats("protectionused");
            foreach (var glow in m_lstPowerUpsGlow)
            {
                glow.StartRotation();
            }
            if (protectionsRemaining <= 0)
            {
                protectionCount.GetComponentInChildren<Text>().text = "+";
            }
            // Runs after isProtectionButtonClicked is set, so the measured timing is replaced by
            // requiredTiming.
            CheckSwipeTiming();
        }
        else
        {
            MGUIManager.Instance.OpenPowerupPanel();
        }
    }

    /// <summary>
    /// StartNewRound calls this on the round after a protected shot; it restores agility and the
    /// sliders.
    /// </summary>
    public void onProtectionUseComplete()
    {
        resetPlayerAgility();
        accuracySlider.ResetToPrevious();
        agilitySlider.ResetToPrevious();
        powerSlider.ResetToPrevious();
        if (heartButtonUsedCounter == 0)
        {
            foreach (var glow in m_lstPowerUpsGlow)
            {
                glow.StopRotation();
            }
        }
    }

    /// <summary>
    /// Spends an investment: the shot goes to the target with the required timing, as with
    /// protection, but without the shield, slider boost or swipe blocking. OnPlayerHitShuttle then
    /// plays a power shot at five times the launch power.
    /// </summary>
    public void investmentButtonClick()
    {
        if(investmentRemaining > 0)
        {
            isInvestmentEnable = true;

            if (AudioManager.Instance)
            {
                AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);
            }
            if (GameConfig.Instance)
            {
                GameConfig.Instance.OnInvestmentUsed();
                investmentRemaining = GameConfig.Instance.CurrentInvestmentCounter;
            }
            else
            {
                investmentRemaining--;
            }

            investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();

            enableProtectionbutton(false);
            enableInvestmentButton(false);
            EnableHeartButton(false);
            m_investmentGlow.SetActive(true);
            MGUIManager.Instance.IncrementPlayerStats("investmentused");
            if (investmentRemaining <= 0)
            {
                investmentCountButton.GetComponentInChildren<Text>().text = "+";
            }
            isInvestmentButtonClicked = true;
            CheckSwipeTiming();
        }
        else
        {
            MGUIManager.Instance.OpenPowerupPanel();
        }
    }

    /// <summary>
    /// Follows the same rules as EnableHeartButton, except that enabling is refused while an
    /// investment shot is pending.
    /// </summary>
    public void enableInvestmentButton(bool enable)
    {
        if (enable)
        {
            if (!isInvestmentEnable)
            {
                investmentButton.interactable = enable;
                investmentCountButton.interactable = enable;
            }
        }
        else if (!enable && investmentRemaining <= 0)
        {
            investmentButton.interactable = !enable;
            investmentCountButton.interactable = !enable;
        }
        else
        {
            investmentButton.interactable = enable;
            investmentCountButton.interactable = enable;
        }
    }

    private void resetPlayerAgility()
    {
        mPlayerAgility = currentAgility;
    }

    /// <summary>
    /// Enabling needs a protection in stock and isProtectionUsed false. Disabling with none left
    /// makes the buttons interactable, so a press opens the powerup panel.
    /// </summary>
    public void enableProtectionbutton(bool enable)
    {
        if (enable)
        {
            if (protectionsRemaining > 0 && !isProtectionUsed)
            {
                protectionButton.interactable = enable;
                protectionCount.interactable = enable;
            }
        }
        else if(!enable && protectionsRemaining <= 0)
        {
            protectionButton.interactable = !enable;
            protectionCount.interactable = !enable;
        }
        else
        {
            protectionButton.interactable = enable;
            protectionCount.interactable = enable;
        }
    }

    public void EnableShieldOnPlayer (bool isActive)
	{
        mPlayerShiled.SetActive (isActive);
	}

	private void AnimatePlayer(string a_strAnimation)
	{
		MGplayerManager.Instance.AnimatePlayer (a_strAnimation);
	}

    /// <summary>
    /// Swaps the launch marker for the aim marker, colours the trail by timing, plays the shot
    /// sound and timing label, then returns the shuttle toward _tPlayerToHitToObject. Powered shots
    /// go straight to targetToHit with the required timing; normal shots pick their arc height by
    /// timing band and log a timing stat.
    /// </summary>
    private void OnPlayerHitShuttle()
    {
        _tPlayerToHitToObject.gameObject.SetActive(true);
        _referenceForPlayerToMove.gameObject.SetActive(false);

        // The colour reads _iShotTiming, which CheckSwipeTiming set at the swipe or the button
        // press.
        ChangeTrailRenederColorBasedOnTiming();

        if (AudioManager.Instance)
        {
            if (isInvestmentEnable == false)
            {
                AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
            }
            else
            {
                AudioManager.Instance.PlayAudio(GameSounds.PowershotSound);
            }
        }

        m_TimingText.StartAnimation(p_TimingTString);
        // The default arc of 45 to 55 is kept for powered shots and replaced per timing band for
        // normal shots.
        float trajectoryHeight = UnityEngine.Random.Range(45f, 55f);

        if (isprotectionEnable)
        {
            splashAnimation();
        }



        if (isprotectionEnable == true || isInvestmentEnable == true)
        {
            _tPlayerToHitToObject.position = targetToHit.position;
            // Forcing the required timing makes UpdateScore award the point if the shuttle lands
            // on the target.
            timingValue = requiredTiming;
            if (isInvestmentEnable == true)
            {
                MGShuttlecockManager.Instance.StopTrailRenderer();
                particleShotAtPlayerHand.Play();
                // Example: at sub-challenge 2 the power of 50 becomes 250.
                _fShuttlePower = _fShuttlePower * 5.0f;
            }

            MGShuttlecockManager.Instance.SimulateReturnShuttle(trajectoryHeight, _tPlayerToHitToObject, _fShuttlePower);
            // Clearing both flags ends the powered branch in Update after this single call.
            isprotectionEnable = false;
            isInvestmentEnable = false;
            isInvestmentGoingOn = true;
        }
        else
        {
            // The late bands 3 and 4 use a higher arc of 50 to 60; the early and good bands use 48
            // to 55.
            if (timingValue == 0) {
                trajectoryHeight = UnityEngine.Random.Range (48f, 55f);
                MGUIManager.Instance.IncrementPlayerStats ("Very Early");
            } else if (timingValue == 1) {
                trajectoryHeight = UnityEngine.Random.Range (48f, 55f);
                MGUIManager.Instance.IncrementPlayerStats ("Early");
            } else if (timingValue == 2) {
                trajectoryHeight = UnityEngine.Random.Range (48f, 55f);
                MGUIManager.Instance.IncrementPlayerStats ("Good Timing");
            } else if (timingValue == 3) {
                trajectoryHeight = UnityEngine.Random.Range (50f, 60f);
                MGUIManager.Instance.IncrementPlayerStats ("Late");
            } else {
                trajectoryHeight = UnityEngine.Random.Range (50f, 60f);
                MGUIManager.Instance.IncrementPlayerStats ("Very Late");
            }
            SetSplashAnimation();
            MGShuttlecockManager.Instance.SimulateReturnShuttle(trajectoryHeight, _tPlayerToHitToObject, _fShuttlePower);
        }
    }
    /// <summary>
    /// The splash plays only when the timing matched and the swipe zone index equals the target
    /// colour index.
    /// </summary>
    private void SetSplashAnimation()
    {
        if (timingValue == requiredTiming && RandomTargetIndex == playerHitQuadIndex)
        {
            splashAnimation();
        }
    }
    /// <summary>
    /// Red for bands 0 and 4, yellow for 1 and 3, green for 2; any other value leaves the colour
    /// unchanged.
    /// </summary>
    private void ChangeTrailRenederColorBasedOnTiming()
    {
        switch (_iShotTiming)
        {
            case 0:
            case 4:
                MGShuttlecockManager.Instance.ChangeTrailRendererColor(Color.red);
                break;
            case 1:

            case 3:
                MGShuttlecockManager.Instance.ChangeTrailRendererColor(Color.yellow);
                break;
            case 2:
                MGShuttlecockManager.Instance.ChangeTrailRendererColor(Color.green);
                break;

        }
    }

	/// <summary>
	/// Resets the per-round flags, recomputes power, launches a shuttle to a random spot and sends
	/// the player there, picks a new target, re-enables the powerups and undoes last round's
	/// protection. RoundFinished calls this again after each landing while shuttles remain.
	/// </summary>
	private void StartNewRound()
	{
        _iRoundCount++;
        Debug.Log("Round Number : " + _iRoundCount);
        isProtectionRunning = false;
        isProtectionButtonClicked = false;
        isInvestmentButtonClicked = false;
        if (GameConfig.Instance)
        {
            // Power is difficulty * 10 + 30; without GameConfig it is 40, the value for
            // sub-challenge 1.
            _fShuttlePower = ((GameConfig.Instance.CurrentSubChallengeSelected) * _fIncreasePerDifficultyLevel + _fMinimumShuttlePower);
        }
        else
        {
            _fShuttlePower = (_fIncreasePerDifficultyLevel + _fMinimumShuttlePower);
        }
			
		// Decremented before the launch, so the display shows how many shuttles are left after
		// this one.
		_iRoundsRemaining--;
		UpdateShuttlesRemainingText();

		_bPlayerHasSwiped = false;
		_bCanPlayerSwipe = true;
		_bHasPlayerHit = false;
		_hasPlayerAnimated = false;
        isProtectionUsed = false;

		float trajectoryHeight = UnityEngine.Random.Range(35f, 55f);
		float shuttlePower = _fShuttlePower;

        isInvestmentGoingOn = false;
        isProtectionGoingOn = false;

		// Also sets requiredTiming and the powered-shot timing label for this round.
		Transform returnLocation = SetShuttlecockToGoPositionFromMachine();

		MGShuttlecockManager.Instance.StartShuttleSimuation(trajectoryHeight, returnLocation, shuttlePower);
		MovePlayerToPosition (returnLocation);

		// Update State
		_tPlayerToHitToObject.gameObject.SetActive(false);
		_referenceForPlayerToMove.gameObject.SetActive(true);

        // A new target position and colour are chosen every round.
        changeTargetAndRandomColor();
		deciableInvestmentEvent ();
        // Cleared before enableInvestmentButton(true), which refuses to enable while the flag is
        // set.
        isInvestmentEnable = false;
		enableProtectionbutton(true);
		enableInvestmentButton(true);
		EnableHeartButton(true);
		EnableShieldOnPlayer (false);

        // Restores the sliders and agility once, on the round after a protected shot.
        if(m_bProtectionUsedLastShot)
        {
            onProtectionUseComplete();
            m_bProtectionUsedLastShot = false;
        }
        m_investmentGlow.SetActive(false);
        m_protectionGlow.SetActive(false);


    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index is 0 to 3: 0 blue, 1
    /// red, 2 green, 3 yellow, each moving the target onto the matching anchor.
    /// </summary>
    private void changeTargetAndRandomColor()
    {
        RandomTargetIndex = UnityEngine.Random.Range(0, 4);
        Color randomcolor = Color.black;

        if (RandomTargetIndex == 0)
        {
            randomcolor = Color.blue;
            targetToHit.position = referenceForColorTarget[0].transform.position;
        }
        else if (RandomTargetIndex == 1)
        {
            randomcolor = Color.red;
            targetToHit.position = referenceForColorTarget[1].transform.position;
        }
        else if (RandomTargetIndex == 2)
        {
            randomcolor = Color.green;
            targetToHit.position = referenceForColorTarget[2].transform.position;
        }
        else
        { // RandomTargetIndex ==  3
            randomcolor = Color.yellow;
            targetToHit.position = referenceForColorTarget[3].transform.position;
        }
        // Reading material gives this renderer its own material instance, so only this target
        // changes colour.
        targetToHit.GetComponent<Renderer>().material.color = randomcolor;

    }

    /// <summary>
    /// requiredTiming is fixed at 2, so only that branch runs and powered shots are labelled "Good
    /// Timing".
    /// </summary>
    private void changeTimingForTarget()
    {
        requiredTiming = 2;
        requiredTimingText.gameObject.SetActive(true);
        if (requiredTiming == 1)
        {
            requiredTimingText.text = "Hit Early".ToUpper();
            timingTextOnProtectionInvestment = "Early";

        }
        else if(requiredTiming == 2)
        {
            requiredTimingText.text = "Hit Good".ToUpper();
            requiredTimingText.text = string.Empty.ToUpper();
            timingTextOnProtectionInvestment = "Good Timing";
        }
        else if(requiredTiming == 3)
        {
            requiredTimingText.text = "Hit Late".ToUpper();
            timingTextOnProtectionInvestment = "Late";
        }

    }

    /// <summary>
    /// Picks requiredTiming, plays the launch sound and places the launch marker at a random x and
    /// z between the two boundary objects, keeping its height.
    /// </summary>
    private Transform SetShuttlecockToGoPositionFromMachine()
	{
        changeTimingForTarget();
		if(AudioManager.Instance)
		{
			AudioManager.Instance.PlayAudio (GameSounds.MachineEject);
		}
		
		//get random point arround the shuttlemachine
		float x = UnityEngine.Random.Range(playerBoundary[0].transform.position.x, playerBoundary[1].transform.position.x);
		float z = UnityEngine.Random.Range(playerBoundary[0].transform.position.z, playerBoundary[1].transform.position.z);
		_referenceForPlayerToMove.position = new Vector3(x, _referenceForPlayerToMove.transform.position.y,z);

		return _referenceForPlayerToMove;
    }

    private void MovePlayerToPosition(Transform a_tReferenceForPlayerToMove)
	{
		MGplayerManager.Instance.MovePlayerToPosition (a_tReferenceForPlayerToMove);
	}

	/// <summary>
	/// Maps the collider the shuttle landed on to a round result; any other name is ignored and the
	/// round does not end.
	/// </summary>
	public override void ShuttleTouchedGround(string objName)
	{
		switch(objName)
		{
			case "PlayerMissCollider":
                    Debug.Log("Round Finished");
                    RoundFinished( PLAYER_MISSED );
				break;
			case "PlayerToHitTarget":
                    Debug.Log("Round Finished");
                    RoundFinished (PLAYER_HIT_TARGET);
				break;
			case "OutCollider":
				RoundFinished (PLAYER_MISS_TARGET);
				break;
		}
	}

	/// <summary>
	/// Touching the net counts as a missed target.
	/// </summary>
	public override void OnShuttleTouchedNet()
	{
		RoundFinished(PLAYER_MISS_TARGET);
	}

	/// <summary>
	/// Each result reports the attempt number, then starts another round while shuttles remain or
	/// ends the game. Only PLAYER_HIT_TARGET can score, and its sound depends on whether the timing
	/// matched. Example: the twentieth round leaves 0 remaining, so OnGameOver runs.
	/// </summary>
	private void RoundFinished (uint a_iEndReason)
	{
		switch(a_iEndReason)
		{
			case PLAYER_MISSED:
				if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
                }
				MGUIManager.Instance.IncrementPlayerStats("missedshots");
				MGUIManager.Instance.UpdateAttemptsDone (_iRoundCount);
				if ( _iRoundsRemaining > 0 )
				{
					StartNewRound();
				}
				else
				{
					OnGameOver ();
				}
				break;

			case PLAYER_HIT_TARGET:
				if (AudioManager.Instance)
                {
                    if (requiredTiming == timingValue)
                    {
                        AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);
                    }
                    else
                    {
                        AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
                    }
                }
				UpdateScore();
				MGUIManager.Instance.UpdateAttemptsDone (_iRoundCount);
				if ( _iRoundsRemaining > 0 )
				{
					StartNewRound();
				}
				else
				{
					OnGameOver ();
				}
				break;
			
			case PLAYER_MISS_TARGET:
				if(AudioManager.Instance)
				{
					AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
				}
				MGUIManager.Instance.UpdateAttemptsDone (_iRoundCount);
				if(_iRoundsRemaining > 0 )
				{
					StartNewRound();
				}
				else
				{
					OnGameOver();
				}
				break;
		}
	}

	/// <summary>
	/// One point per target hit with matching timing; otherwise the score and its text stay
	/// unchanged.
	/// </summary>
	private void UpdateScore()
	{
        if (requiredTiming != timingValue)
        {
            _iScore = _iScore;
        }
        else
        {
            _iScore++;
            UpdatePlayerScoreText();
        }
	}

	/// <summary>
	/// Accepts the swipe only while _bCanPlayerSwipe is set; it records the timing, then picks the
	/// near or far zone by swipe length.
	/// </summary>
	private void HandleSwipe(string side)
	{
		if(_bCanPlayerSwipe)
		{
			_bPlayerHasSwiped = true;
			CheckSwipeTiming();

			if (side == LEFT_SIDE)
			{
				// Left swipes are near when the distance is at most the threshold. Right swipes
				// compare against the negated threshold, so with a threshold of 360 a right
				// distance of -200 is near and -500 is far.
				if (MGSwipeHandleManager.Instance.getSwipeDistance() <= _fMinimumSwipeDistance)
                {
                    SetShuttlecockToGoToFromPlayer("LeftNear");
				}
				else
				{
					SetShuttlecockToGoToFromPlayer("LeftFar");
				}
			}
			else if (side == RIGHT_SIDE)
			{
				if (MGSwipeHandleManager.Instance.getSwipeDistance() >= -_fMinimumSwipeDistance)
				{
                    SetShuttlecockToGoToFromPlayer("RightNear");
				}
				else
				{
					SetShuttlecockToGoToFromPlayer("RightFar");
				}
			}
		}
	}

	/// <summary>
	/// Converts how far through its flight the shuttle is into bands: under 30% very early (0), 30
	/// to 60% early (1), 60 to 80% good (2), 80 to 90% late (3), beyond that very late (4).
	/// Example: with a duration of 2 s, an elapsed 1.4 s is 70%, so band 2. Shared boundaries go to
	/// the earlier band because the checks run in order.
	/// </summary>
	private void CheckSwipeTiming()
	{
		float shuttleDuration = MGShuttlecockManager.Instance.GetFlightDuration ();
		float elapsedTime = MGShuttlecockManager.Instance.GetElapsedTime ();
		timingValue = 0;
        
		if (elapsedTime < shuttleDuration * 0.3f) 
		{
            p_TimingTString = "Very Early";
            timingValue = 0;
		} 
		else if (elapsedTime >= shuttleDuration * 0.3f && elapsedTime <= shuttleDuration * 0.6f) 
		{
            p_TimingTString = "Early";
            timingValue = 1;
		} 
		else if (elapsedTime >= shuttleDuration * 0.6f && elapsedTime <= shuttleDuration  * 0.8f) 
		{
            p_TimingTString = "Good Timing";
            timingValue = 2;
		} 
		else if (elapsedTime >= shuttleDuration * 0.8f && elapsedTime <= shuttleDuration * 0.9f) 
		{
            p_TimingTString = "Late";
			timingValue = 3;
		} 
		else 
		{
            p_TimingTString = "Very Late";
            timingValue = 4;
		}
		// Protection or investment overrides the measured band and label.
		if (isProtectionButtonClicked || isInvestmentButtonClicked)
        {
            timingValue = requiredTiming;
            p_TimingTString = timingTextOnProtectionInvestment;

        }
        UpdateShotTimng(timingValue);
		UpdateSwipeSliderValue( timingValue );
    }

	private void UpdateShotTimng(int value)
	{
		_iShotTiming = value;
	}

	/// <summary>
	/// Records the zone index (LeftNear 0, RightFar 1, LeftFar 2, RightNear 3) and places the aim
	/// marker at a random point between that zone's markers, offset by 1 unit from each. Any
	/// unrecognised tag falls through to LeftNear.
	/// </summary>
	private void SetShuttlecockToGoToFromPlayer( string side )
	{
        float x, z;

        if (side == "RightFar")
        {
            SetPlayerHitQuad(1);
            x = UnityEngine.Random.Range(_gPlayerToHitToObjects[1].transform.position.x + 1f, _gPlayerToHitToObjects[2].transform.position.x - 1f);
            z = UnityEngine.Random.Range(_gPlayerToHitToObjects[6].transform.position.z - 1f, _gPlayerToHitToObjects[3].transform.position.z + 1f);
        }
        else if (side == "RightNear")
        {
            SetPlayerHitQuad(3);
            x = UnityEngine.Random.Range(_gPlayerToHitToObjects[1].transform.position.x + 1f, _gPlayerToHitToObjects[2].transform.position.x - 1f);
            z = UnityEngine.Random.Range(_gPlayerToHitToObjects[3].transform.position.z - 1f, _gPlayerToHitToObjects[2].transform.position.z + 1f);
        }
        else if (side == "LeftFar")
        {
            SetPlayerHitQuad(2);
            x = UnityEngine.Random.Range(_gPlayerToHitToObjects[0].transform.position.x + 1f, _gPlayerToHitToObjects[1].transform.position.x - 1f);
            z = UnityEngine.Random.Range(_gPlayerToHitToObjects[6].transform.position.z - 1f, _gPlayerToHitToObjects[3].transform.position.z + 1f);
        }
        else // LeftNear
        {
            SetPlayerHitQuad(0);
            x = UnityEngine.Random.Range(_gPlayerToHitToObjects[0].transform.position.x + 1f, _gPlayerToHitToObjects[1].transform.position.x - 1f);
            z = UnityEngine.Random.Range(_gPlayerToHitToObjects[3].transform.position.z - 1f, _gPlayerToHitToObjects[2].transform.position.z + 1f);
        }

        _tPlayerToHitToObject.position = new Vector3(x, _tPlayerToHitToObject.position.y, z);
    }

    private void SetPlayerHitQuad(int t_position)
    {
        playerHitQuadIndex = t_position;
    }

    /// <summary>
    /// Parks the shuttle and hands the final score and par to the game-over screen.
    /// </summary>
    private void OnGameOver()
	{
		Debug.Log ("GAME OVER");
		MGShuttlecockManager.Instance.ResetPosition ();
        
        Debug.Log("Final Score : " + _iScore);
        MGUIManager.Instance.ShowGameOver (_iScore, _iParScore);
	}
			
	private void UpdateShuttlesRemainingText()
	{
		MGUIManager.Instance.UpdateShuttlesRemaining( _iRoundsRemaining );
	}

	private void UpdatePlayerScoreText()
	{
		MGUIManager.Instance.AnimateScoreText( _iScore, _iRoundCount );
		MGUIManager.Instance.UpdatePlayerScore( _iScore );
	}

	private void UpdateSwipeSliderValue(int value)
	{
		MGUIManager.Instance.UpdateSwipeTiming(value);
	}

    /// <summary>
    /// Stops the investment particle effect; it is called at every round start.
    /// </summary>
    public void deciableInvestmentEvent()
	{
		particleShotAtPlayerHand.Stop ();
	}
    /// <summary>
    /// Plays the splash at the hitting point; protected shots always get it, and normal shots only
    /// through SetSplashAnimation.
    /// </summary>
    private void splashAnimation()
    {
        mSplashAnim.setSplashPostion(mHittngPoint);
        mSplashAnim.playSplashAnim("Normal");
    }
    /// <summary>
    /// After the powerups panel closes, the counters are re-read so that changes made there show on
    /// the buttons.
    /// </summary>
    public override void OnPowerupsPanelClosed()
    {
        base.OnPowerupsPanelClosed();
        UpdatePowerupsCounters();
    }

    /// <summary>
    /// Without GameConfig the local counts are kept and only the text is refreshed; a count of 0 or
    /// less shows "+".
    /// </summary>
    public void UpdatePowerupsCounters()
    {

        if (GameConfig.Instance)
        {
            heartRemaining = GameConfig.Instance.CurrentHealthCounter;
        }
        heartCounterBtn.GetComponentInChildren<Text>().text = heartRemaining.ToString();
        if (heartRemaining <= 0)
        {
            heartCounterBtn.GetComponentInChildren<Text>().text = "+";
        }

        if (GameConfig.Instance)
        {
            protectionsRemaining = GameConfig.Instance.CurrentProtectionCounter;
        }
        protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();
        if (protectionsRemaining <= 0)
        {
            protectionCount.GetComponentInChildren<Text>().text = "+";
        }

        if (GameConfig.Instance)
        {
            investmentRemaining = GameConfig.Instance.CurrentInvestmentCounter;
        }
        investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();
        if (investmentRemaining <= 0)
        {
            investmentCountButton.GetComponentInChildren<Text>().text = "+";
        }
    }
}
