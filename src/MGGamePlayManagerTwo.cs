/*
 * Runs one round-based shuttlecock minigame: a machine launches a shuttle toward a random spot,
 * the player swipes left or right, and a return shot lands on or off a target. Start loads
 * counters and attributes from GameConfig, with fixed defaults when it is absent, then starts a
 * countdown whose end calls StartNewRound. Each frame, Update grades swipes by how far the shuttle
 * is through its flight and fires OnPlayerHitShuttle once the player is near enough. Ground and
 * net callbacks feed RoundFinished, which scores target hits and starts the next round until 20
 * are used. The heart, protection and investment power-ups change attributes or force a
 * good-timing shot for one round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Facebook.Unity;


// Timing of a swipe against the shuttle. Cast to int and compared with 0..4, so the order must stay.
public enum ShotTimings
{
    veryEarly,
    early,
    /// <summary>
    /// Value 2 is the only timing that gets a green trail, the hand particle and the splash effect,
    /// and protection and investment both force it.
    /// </summary>
    goodShot,
    late,
    veryLate
}

public class MGGamePlayManagerTwo : MinigameManager
{
    #region Constants
    /// <summary>
    /// End reasons for RoundFinished, picked in ShuttleTouchedGround from the collider name, or
    /// from OnShuttleTouchedNet for PLAYER_HIT_NET.
    /// </summary>
    public const uint PLAYER_MISSED = 0;
    public const uint PLAYER_HIT_TARGET = 1;
    public const uint PLAYER_MISS_TARGET = 2;
    public const uint PLAYER_HIT_NET = 3;

    /// <summary>
    /// HandleSwipe compares against these lower-case values, while SetShuttlecockToGoToFromPlayer
    /// expects the capitalised "Right" and "Left" passed to it.
    /// </summary>
    public const string RIGHT_SIDE = "right";
    public const string LEFT_SIDE = "left";
    #endregion
    /// <summary>
    /// Shuttle power is sub-challenge × 10 + 30, so sub-challenge 2 gives 50; without GameConfig it
    /// is 10 + 30 = 40.
    /// </summary>
    private int _fMinimumShuttlePower = 30;
    private int _fIncreasePerDifficultyLevel = 10;

    #region Private Members from the Editor
    public float returnAngleAfterSwipe;
    [SerializeField]
    private GameObject[] referenceForColorTarget;
    [SerializeField]
    private Transform _tPlayerToHitToObject;
    [SerializeField]
    private Transform TargetToHit;
    [SerializeField]
    private Transform TargetToHitFake;
    [SerializeField]
    private GameObject[] playerBoundary;

    /// <summary>
    /// Landing marker for the incoming shuttle; the same transform is both the shuttle's aim and
    /// the player's move target.
    /// </summary>
    [SerializeField]
    private Transform _referenceForPlayerToMove;
    #endregion

    #region Private Members
    /// <summary>
    /// Last graded swipe timing as an int value of ShotTimings, read when choosing the return point
    /// and the stats entry.
    /// </summary>
    public int timingValue;

    private int _iRoundsRemaining;
    private int _iRoundCount;
    private int _iScore;
    /// <summary>
    /// Par score is sub-challenge × 2 + 10, so sub-challenge 3 gives 16; it goes to the game-over
    /// screen with the final score.
    /// </summary>
    private int _iParScore;

    private bool _bCanPlayerSwipe;
    private float _fMinimumSwipeDistance;

    /// <summary>
    /// Landing markers for very early and very late returns. The right side reads indexes 1–2 and
    /// the left side 0–1, so each array needs at least three entries.
    /// </summary>
    public GameObject[] veryEarly;
    public GameObject[] veryLate;

    [SerializeField]
    private GameObject[] _gPlayerToHitToObjects;
    /// <summary>
    /// Distance at which a swiped player hits the shuttle; Update compares against its absolute
    /// value.
    /// </summary>
    private float _fDistanceRequiredBetweenPlayerAndShuttleToHit;

    /// <summary>
    /// Distance at which the "canSmash" animation starts; _hasPlayerAnimated limits it to once per
    /// round.
    /// </summary>
    private float _fDistanceRequiredToAnimate;

    /// <summary>
    /// Per-round flags, all cleared in StartNewRound. _bHasPlayerHit blocks a second normal hit,
    /// and _hasPlayerAnimated blocks a second smash animation.
    /// </summary>
    private bool _bHasPlayerHit;
    private bool _bPlayerHasSwiped;
    private bool _hasPlayerAnimated;
    private bool mPlayerJump;
    private bool isRunning;

    /// <summary>
    /// Launch speed for the machine shot and base speed for the return shot, recomputed each round.
    /// </summary>
    private float _fShuttlePower;

    /// <summary>
    /// Timing that picks the trail colour, set by CheckSwipeTiming or forced to goodShot by a
    /// power-up.
    /// </summary>
    private int _iShotTiming;

    private float playerJumpHeight = -8.23f;
    private bool hasJump;

    private bool _jumpStarted;
    #endregion

    #region Power Up Variables

    public ValueImageFillers accuracySlider;
    public ValueImageFillers agilitySlider;
    public ValueImageFillers powerSlider;

    /// <summary>
    /// Attributes on a 0–100 scale, 60 by default when GameConfig is absent; heart boosts cap them
    /// at 90.
    /// </summary>
    private float mPlayerAccuracy = 60f;
    private float mPlayerPower = 60f;
    private float mPlayerAgility = 60f;

    public Button heartButton;  // health button
    public Button heartCounterBtn;
    public Text heartCounterText;

    /// <summary>
    /// Local copy of the heart count. GameConfig's counter is the source when present, and zero or
    /// less shows "+" on the counter.
    /// </summary>
    private int heartRemaining;//Heart remaining count
    private bool _canHeartBeUsed;
    private bool _isHeartUsed;
    public Button protectionButton;// button to click
    public Button protectionCount;
    private Color protectionButtonDisabledColor;
    private Color protectionCountDisabledColor;
    public Button investmentButton;//invest button


    /// <summary>
    /// Agility snapshot taken at start and after each heart use; resetPlayerAgility restores it
    /// once a protected shot is over.
    /// </summary>
    float currentAgility;  //to store the agility value of the player in current shuffle
    public bool isProtectionUsed;
    /// <summary>
    /// Public flag set from outside this class and not read in this file.
    /// </summary>
    public bool hitProtection;      //to store wheter protection is used or not updated in MGShittleManager
    private int protectionsRemaining;    //Protection remaining count

    private int bhShots;

    private bool enableInvestmentPanel;
    public GameObject batHittableObject;
    /// <summary>
    /// Counts heart boosts this match. With maxHeathButtonUse at 3, taps one to three boost and the
    /// fourth locks the heart for the match.
    /// </summary>
    private int heartButtonUsedCounter;
    private int maxAttributesLimit;
    private int maxHeathButtonUse;
    /// <summary>
    /// Set by a protection tap so that the next StartNewRound undoes the maxed bars through
    /// onProtectionUseComplete.
    /// </summary>
    private bool m_bProtectionUsedLastShot;
    /// <summary>
    /// Only stores the flag; Start resets it to false.
    /// </summary>
    public void enableInvestmentPanelButton(bool enableButton)
    {
        enableInvestmentPanel = enableButton;
    }

   private int investmentRemaining;
    public Button investmentCountButton;
    #endregion

    [SerializeField]
    private CountdownTextAnimator _countDownAnim;
    /// <summary>
    /// Hit distance used for an investment shot, tighter than the 6 used for normal and protected
    /// hits.
    /// </summary>
    private float _fdistanceRequiredBetweenBatAndShuttleToHit;
    public ParticleSystem particleShotAtPlayerHand;
    public ParticleSystem particleShotAtPlayerHandOnInvestment;
    public GameObject mPlayerShiled;
    public SplashAnimation mSplashAnim;
    public Transform mHittngPoint;
    /// <summary>
    /// Label for the last graded timing, played by m_TimingText only on a normal, unassisted hit.
    /// </summary>
    string p_TimingTString;
    [SerializeField]
    private ScoreTextAnimation m_TimingText;

    #region UnityClassMethods

    private void Awake()
    {
    }

    /// <summary>
    /// Order matters: the UI manager and shuttle manager get this instance as parent before any
    /// round starts. The countdown started here later calls OnCountdownFinished.
    /// </summary>
    void Start()
    {
        isProtectionRunning = false;
        m_bProtectionUsedLastShot = false;
        // Starts at 3, the late value, until the first swipe or power-up sets a timing.
        _iShotTiming = 3;
        _iRoundCount = 0;
        _fShuttlePower = 1;
        Time.timeScale = 1;
        // StartNewRound decrements this before each launch, so 20 here gives exactly 20 rounds.
        _iRoundsRemaining = 20;
        _iScore = 0;
        if (GameConfig.Instance)
            _iParScore = GameConfig.Instance.CurrentSubChallengeSelected * 2 + 10;
        else
            _iParScore = 10;
        MGUIManager.Instance.SetParentManager(this);
        MGUIManager.Instance.ShowParScoreText(_iParScore);
        MGUIManager.Instance.UpdatePlayerScore(_iScore);

        _bCanPlayerSwipe = false;
        // Scales with screen width, e.g. 1080 px wide gives about 202.6 px.
        _fMinimumSwipeDistance = Screen.width / (5.33f);
        _fDistanceRequiredBetweenPlayerAndShuttleToHit = 6;
        _fDistanceRequiredToAnimate = 6;
        _fdistanceRequiredBetweenBatAndShuttleToHit = 4.5f;
        maxAttributesLimit = 90;
        maxHeathButtonUse = 3;
        heartButtonUsedCounter = 0;
        _bHasPlayerHit = false;
        _bPlayerHasSwiped = false;
        _hasPlayerAnimated = false;
        isProtectionUsed = false;
        _countDownAnim.SetParent(this);
        _countDownAnim.StartAnimation();
        _canHeartBeUsed = true;
        _isHeartUsed = false;
        EnableShieldOnPlayer(false);
        MGShuttlecockManager.Instance.SetParent(this);
        UpdateShuttlesRemainingText();
        #region Heart Button/Counter
        if (GameConfig.Instance)
            heartRemaining = GameConfig.Instance.CurrentHealthCounter; //fetch health counter
        else
        heartRemaining = 10;//initialize heart count
        heartCounterText.text = heartRemaining.ToString();
        // A count of zero or less shows "+", and a tap then opens the power-up panel instead of
        // using one.
        if(heartRemaining <= 0)
        {
            heartCounterText.text = "+";
        }
        #endregion

        #region Protection Button/Counter
        if (GameConfig.Instance)
            protectionsRemaining = GameConfig.Instance.CurrentProtectionCounter; //fetch protection counter
        else
            protectionsRemaining = 10;
        protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();
        if (protectionsRemaining <= 0)
        {
            protectionCount.GetComponentInChildren<Text>().text = "+";
        }
        #endregion

        #region investment Button/Counter
        if (GameConfig.Instance)
            investmentRemaining = GameConfig.Instance.CurrentInvestmentCounter; //fetch investment counter
        else
            investmentRemaining = 10;
        investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();
        if (investmentRemaining <= 0)
        {
            investmentCountButton.GetComponentInChildren<Text>().text = "+";
        }
        #endregion

        #region Attribute determination
        // Attributes come from the player's totals when GameConfig exists; otherwise the 60
        // defaults stay.
        if (GameConfig.Instance)
        {
            mPlayerAccuracy = GameConfig.Instance.TotalPlayerAttributes.Accuracy;
            mPlayerAgility = GameConfig.Instance.TotalPlayerAttributes.Agility;
            mPlayerPower = GameConfig.Instance.TotalPlayerAttributes.Power;
        }

        accuracySlider.setPrimaryInitialValue(0f, 100f, mPlayerAccuracy);
        agilitySlider.setPrimaryInitialValue(0f, 100f, mPlayerAgility);
        powerSlider.setPrimaryInitialValue(0f, 100f, mPlayerPower);
        #endregion


        // All power-up buttons stay off until StartNewRound enables them for the first shot.
        enableProtectionbutton(false);
        enableInvestmentButton(false);
        EnableHeartButton(false);
        currentAgility = mPlayerAgility;
        _tPlayerToHitToObject.gameObject.SetActive(false);
        _referenceForPlayerToMove.gameObject.SetActive(false);
        enableInvestmentPanel = false;
        disableParticleAtPlayerHand();
        TargetToHit.gameObject.SetActive(true);

        m_investmentGlow.SetActive(false);
        m_healthGlow.SetActive(false);
        m_attributePanelGlow.SetActive(false);
        m_protectionGlow.SetActive(false);

        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayAudio(GameSounds.CrowdNoiseSound);
        }

        if (GameConfig.Instance)
        {
            Dictionary<string,object> _challenge2Details = new Dictionary<string, object>();
            _challenge2Details.Add("Challenge_Number", "Challenge_2");
            // Difficulty is reported 1-based, so sub-challenge 0 is sent as "Difficulty_1".
            _challenge2Details.Add("Challenge_Difficulty", "Difficulty_" + (GameConfig.Instance.CurrentSubChallengeSelected + 1));
            _challenge2Details.Add("Gender", GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender.ToString());
            DFAnalyticsManager.CustomEvent("Event_ChallengeStarted", _challenge2Details);
        }

    }

    /// <summary>
    /// Called by the countdown animator; hides the par text, shows the shuttle shadow and launches
    /// the first round.
    /// </summary>
    public override void OnCountdownFinished()
    {
        MGUIManager.Instance.HideParScoreText();
        MGShuttlecockManager.Instance.ShowShadow();
        StartNewRound();
    }

    /// <summary>
    /// SmashAnimation runs before the hit checks, so the jump starts no later than the frame of the
    /// hit. Swipes are ignored while a protected shot is running.
    /// </summary>
    void Update()
    {
        SmashAnimation();

        if (MGSwipeHandleManager.Instance.isSwip(MGSwipeDirections.Right) && !isProtectionRunning)
            HandleSwipe(RIGHT_SIDE);

        if (MGSwipeHandleManager.Instance.isSwip(MGSwipeDirections.Left) && !isProtectionRunning)
            HandleSwipe(LEFT_SIDE);

       
        // Starts the smash animation once per round, once the swiped player is in the hittable
        // area and within 6 units of the shuttle.
        if (!isprotectionEnable && !_hasPlayerAnimated && _bPlayerHasSwiped && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredToAnimate)
        {
            _hasPlayerAnimated = true;
            AnimatePlayer("canSmash");
        }

        // The normal hit needs a swipe. It clears both swipe flags so later swipes and this branch
        // stop until StartNewRound.
        if (!isprotectionEnable && _bPlayerHasSwiped && !_bHasPlayerHit && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= Mathf.Abs(_fDistanceRequiredBetweenPlayerAndShuttleToHit))
        {
            Debug.Log("Player Hit");
            _bHasPlayerHit = true;
            _bCanPlayerSwipe = false;
            _bPlayerHasSwiped = false;
            OnPlayerHitShuttle();
        }else if (isprotectionEnable && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredBetweenPlayerAndShuttleToHit)
        {
            // A protected hit needs no swipe. OnPlayerHitShuttle clears isprotectionEnable, so
            // this branch fires once.
            _bHasPlayerHit = true;
            OnPlayerHitShuttle();
        }else if (isInvestmentEnable&& MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= Mathf.Abs(_fdistanceRequiredBetweenBatAndShuttleToHit))
        {
            // An investment hit needs no swipe and uses the 4.5 distance. If the player also
            // swiped, the first branch fires instead, and OnPlayerHitShuttle still takes its
            // investment path because the flag is still set.
            OnPlayerHitShuttle();
        }
    }

    #endregion

    #region Unity Button Methods

    /// <summary>
    /// Spends one heart to add 10 to each attribute, capped at 90, at most three times a match.
    /// With no hearts left it opens the power-up panel, and after the cap it shows a popup.
    /// </summary>
    public void healthButtonClicked()
    {
        
        Debug.Log("health button clicked");
        if (heartRemaining > 0)
        {
            if (!_isHeartUsed)
            {
                float tempAccuracy = mPlayerAccuracy + 10f;
                float tempAgility = mPlayerAgility + 10f;
                float tempPower = mPlayerPower + 10f;
                // When all three attributes are already at 90 the game pauses and shows the popup,
                // and no heart is spent.
                if ((mPlayerAccuracy >= maxAttributesLimit) && (mPlayerAgility >= maxAttributesLimit) && (mPlayerPower >= maxAttributesLimit))
                {
                    Time.timeScale = 0;
                    MGUIManager.Instance.OnShowHealthPerMatchFinished();
                    return;
                }
                // Taps one to three raise the counter. The fourth sets _isHeartUsed, pauses and
                // shows the max-reached popup without spending a heart.
                if (heartButtonUsedCounter < maxHeathButtonUse)
                {
                    heartButtonUsedCounter++;
                }
                else
                {
                    _isHeartUsed = true;
                    Time.timeScale = 0;
                    MGUIManager.Instance.OnShowMaxHealthReachedPopup();
                    return;
                }
                // GameConfig owns the count when present, and the local value is re-read from it
                // after the use.
                if (GameConfig.Instance)
                {
                    GameConfig.Instance.OnHealthUsed();
                    heartRemaining = GameConfig.Instance.CurrentHealthCounter;
                }
                else
                    heartRemaining--;
                heartCounterBtn.GetComponentInChildren<Text>().text = heartRemaining.ToString();
                EnableHeartButton(false);   //Disbale button to prevent multiple tap
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);
                }
                Debug.Log("HeartClicked");
                foreach (RotateImageConstant item in m_lstPowerUpsGlow)
                {
                    item.StartRotation();
                }
                // Each attribute is raised by 10 but capped at 90, e.g. 85 becomes 90 and 72
                // becomes 82. A value already at or above 90 is left as it is.
                if (mPlayerAccuracy < 90)
                {
                    tempAccuracy = tempAccuracy > 90f ? 90f : tempAccuracy;
                }
                else
                {
                    tempAccuracy = mPlayerAccuracy;
                }

                if (mPlayerAgility < 90)
                {
                    tempAgility = tempAgility > 90 ? 90 : tempAgility;
                }
                else
                {
                    tempAgility = mPlayerAgility;
                }
                if (mPlayerPower < 90)
                {
                    tempPower = tempPower > 90 ? 90 : tempPower;
                }
                else
                {
                    tempPower = mPlayerPower;
                }

                mPlayerAccuracy = tempAccuracy;
                accuracySlider.IncreaseSecondaryValueTo(mPlayerAccuracy, true, false, true);
                mPlayerAgility = tempAgility;
                agilitySlider.IncreaseSecondaryValueTo(mPlayerAgility, true, false, true);
                mPlayerPower = tempPower;
                powerSlider.IncreaseSecondaryValueTo(mPlayerPower, true, false, true);

                m_healthGlow.SetActive(true);
                m_attributePanelGlow.SetActive(true);

                // Restarting the coroutine restarts the 2 s hide timer, so a second tap within two
                // seconds keeps the new glow for its full two seconds.
                if (m_hideHealthGlowRoutine != null)
                    StopCoroutine(m_hideHealthGlowRoutine);
                m_hideHealthGlowRoutine = StartCoroutine(HideHealthGlow());

                // Re-snapshots agility so a later protection reset returns to the boosted value,
                // not the old one.
                currentAgility = mPlayerAgility;

                MGUIManager.Instance.IncrementPlayerStats("healthused");

                if (heartRemaining <= 0)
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

    /// <summary>
    /// Handle for the running glow-hide coroutine, kept so a new heart tap can cancel it.
    /// </summary>
    Coroutine m_hideHealthGlowRoutine;
    /// <summary>
    /// Hides the health and attribute-panel glows two seconds after a heart use.
    /// </summary>
    IEnumerator HideHealthGlow()
    {
        yield return new WaitForSeconds(2);
        m_healthGlow.SetActive(false);
        m_attributePanelGlow.SetActive(false);
        StopCoroutine(HideHealthGlow());
    }

    /// <summary>
    /// Enabling is skipped once the heart is locked for the match. Disabling leaves both buttons
    /// interactable when no hearts remain, so a tap reaches the branch that opens the power-up
    /// panel.
    /// </summary>
    private void EnableHeartButton(bool enable)
    {
        if (enable)
        {
            if (!_isHeartUsed)
            {
                heartButton.interactable = enable;
                heartCounterBtn.interactable = enable;
            }
        }
        else
        {
            if (!enable && heartRemaining <= 0)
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
        

    }

    /// <summary>
    /// Spends one protection to make this round's hit an assured shot at the target. It forces good
    /// timing, maxes the secondary bars, shows the shield and disables every power-up button until
    /// the next round.
    /// </summary>
    public void onProtectionButtonClicked()
    {

        if (protectionsRemaining > 0)
        {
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
                protectionsRemaining--;

            // Blocks swipe handling in Update until StartNewRound clears it.
            isProtectionRunning = true;
            // The forced goodShot gives the green trail and the good-timing slider value.
            UpdateShotTimng((int)ShotTimings.goodShot);
            UpdateSwipeSliderValue((int)ShotTimings.goodShot);
            isprotectionEnable = true;
            _canHeartBeUsed = false;
            EnableShieldOnPlayer(true);
            enableProtectionbutton(false);
            enableInvestmentButton(false);
            EnableHeartButton(false);
            // set secondary accuracy, agility, power to 90
            accuracySlider.setSecondaryToMax(true, false);
            agilitySlider.setSecondaryToMax(true, false);
            powerSlider.setSecondaryToMax(true, false);
            protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();
            m_bProtectionUsedLastShot = true;
            m_protectionGlow.SetActive(true);
            MGUIManager.Instance.IncrementPlayerStats("protectionused");
            foreach (RotateImageConstant item in m_lstPowerUpsGlow)
            {
                item.StartRotation();
            }
            if (protectionsRemaining <= 0)
            {
                protectionCount.GetComponentInChildren<Text>().text = "+";
            }
        }
        else
        {
            MGUIManager.Instance.OpenPowerupPanel();

        }
    }
    /// <summary>
    /// Undoes a protected round from StartNewRound: it restores agility and the three secondary
    /// bars. The glow rotation stops only if no heart was used this match, since heart boosts share
    /// those glows.
    /// </summary>
    public void onProtectionUseComplete()
    {
        //set the agility value back to previous
        resetPlayerAgility();
        //set the accuracy, agility, power secondary bar to the previous value
        accuracySlider.ResetToPrevious();
        agilitySlider.ResetToPrevious();
        powerSlider.ResetToPrevious();

        if (heartButtonUsedCounter == 0)
        {
            foreach (RotateImageConstant item in m_lstPowerUpsGlow)
            {
                item.StopRotation();
            }
        }
    }
    /// <summary>
    /// Enabling needs protections left and isProtectionUsed false. Disabling with none left keeps
    /// the buttons interactable so a tap opens the power-up panel.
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
        else
        {
            if (!enable && protectionsRemaining <= 0)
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
    }

    /// <summary>
    /// Shows or hides the shield object; StartNewRound hides it each round.
    /// </summary>
    public void EnableShieldOnPlayer(bool isActive)
    {
        mPlayerShiled.SetActive(isActive);
    }
    /// <summary>
    /// Spends one investment so that this round's hit goes at the orange target with five times the
    /// shuttle power. The hit itself happens in Update once the player is within 4.5 units.
    /// </summary>
    public void investmentButtonClick()
    {
       
        if (investmentRemaining > 0)
        {
            isInvestmentEnable = true;
            // Forcing goodShot makes the trail green when the hit fires.
            UpdateShotTimng((int)ShotTimings.goodShot);
            UpdateSwipeSliderValue((int)ShotTimings.goodShot);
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
                investmentRemaining--;
            investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();
            //Disabling HitAndHighPower panel buttons
            enableProtectionbutton(false);
            enableInvestmentButton(false);
            EnableHeartButton(false);

            m_investmentGlow.SetActive(true);
            MGUIManager.Instance.IncrementPlayerStats("investmentused");
            if (investmentRemaining <= 0)
            {
                investmentCountButton.GetComponentInChildren<Text>().text = "+";
            }
        }
        else
        {
            MGUIManager.Instance.OpenPowerupPanel();
        }
        
    }
    /// <summary>
    /// Enabling is skipped while an investment is pending. Disabling with none left keeps the
    /// buttons interactable so a tap opens the power-up panel.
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
        else
        {
            if (!enable && investmentRemaining <= 0)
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
    }

    #endregion

    private void resetPlayerAgility()
    {
        mPlayerAgility = currentAgility;
        
    }

    /// <summary>
    /// Starts the jump sequence and "canJump" animation once per round, when the player is in the
    /// hittable area and closer than 12.02 units. StartNewRound clears _jumpStarted for the next
    /// round.
    /// </summary>
    private void SmashAnimation()
    {
        Vector3 _vShuttlecockPosition = MGShuttlecockManager.Instance.GetShuttlecockPosition();
        float distance = Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), _vShuttlecockPosition);
        if (MGplayerManager.Instance.HasReachedHittableArea() && !_jumpStarted && distance < 12.02f)
        {
            _jumpStarted = true;
            Debug.Log("inside range");
            MGplayerManager.Instance.StartJumpSeqence();
            AnimatePlayer("canJump");
        }

    }

    private void AnimatePlayer(string a_strAnimation)
    {
        MGplayerManager.Instance.AnimatePlayer(a_strAnimation);
    }

    /// <summary>
    /// Fires the return shot at a 37° angle along one of three paths. Protection and investment aim
    /// at the orange target and clear their enable flag, and set their "going on" flag until the
    /// next round. A normal hit uses the point chosen at swipe time and records timing stats.
    /// </summary>
    private void OnPlayerHitShuttle()
    {
        _tPlayerToHitToObject.gameObject.SetActive(true);
        _referenceForPlayerToMove.gameObject.SetActive(false);
		if (AudioManager.Instance) {
			if (!isInvestmentEnable) {
				AudioManager.Instance.PlayAudio (GameSounds.ShotSound);

			} else {
				AudioManager.Instance.PlayAudio (GameSounds.PowershotSound);
			}
		}
        // Runs before the branches, so forced goodShot timing from a power-up gives a green trail.
        ChangeTrailRenederColorBasedOnTiming();
        float _fAngle = 37;
        if(isprotectionEnable == true)
        {
            isprotectionEnable = false;
            isProtectionGoingOn = true;
            // Aims exactly at the orange target, overriding any point set by an earlier swipe.
            _tPlayerToHitToObject.position = TargetToHit.position;
            particleShotAtPlayerHand.Play();
            particleShotAtPlayerHandOnInvestment.Stop();
            MGShuttlecockManager.Instance.StopTrailRenderer();
            splashAnimation();
            AnimatePlayer("canSmash");
            MGShuttlecockManager.Instance.SimulateReturnShuttle(_fAngle, _tPlayerToHitToObject, _fShuttlePower);
        }
        else if (isInvestmentEnable == true)
        {
            isInvestmentEnable = false;
            isInvestmentGoingOn = true; 
            Debug.Log("investment used");
            _tPlayerToHitToObject.position = TargetToHit.position;
            AnimatePlayer("canSmash");
            // Five times the base power, e.g. 40 becomes 200.
            MGShuttlecockManager.Instance.SimulateReturnShuttle(_fAngle, _tPlayerToHitToObject, _fShuttlePower * 5);
            particleShotAtPlayerHand.Stop();
            particleShotAtPlayerHandOnInvestment.Play();
            MGShuttlecockManager.Instance.StopTrailRenderer();
        }
        else
        {
            // The landing point was already set by SetShuttlecockToGoToFromPlayer during the
            // swipe.
            MGShuttlecockManager.Instance.SimulateReturnShuttle(_fAngle, _tPlayerToHitToObject, _fShuttlePower);
            m_TimingText.StartAnimation(p_TimingTString);
            MGUIManager.Instance.IncrementPlayerStats("smash");
            if (timingValue == 0)
            {
                MGUIManager.Instance.IncrementPlayerStats("Very Early");
            }
            else if (timingValue == 1) {
                MGUIManager.Instance.IncrementPlayerStats("Early");
            }
            else if (timingValue == 2)
            {
                // Only good timing plays the hand particle and splash and stops the trail.
                particleShotAtPlayerHand.Play();
                particleShotAtPlayerHandOnInvestment.Stop();
                MGShuttlecockManager.Instance.StopTrailRenderer();
                splashAnimation();
                MGUIManager.Instance.IncrementPlayerStats("Good Timing");
            }
            else if (timingValue == 3)
            {
                MGUIManager.Instance.IncrementPlayerStats("Late");
            }
            else
            {
                MGUIManager.Instance.IncrementPlayerStats("Very Late");
            }
        }
			
    }
    private void disableParticleAtPlayerHand()
    {
        particleShotAtPlayerHand.Stop();
        particleShotAtPlayerHandOnInvestment.Stop();
    }
    /// <summary>
    /// Return shot at 30° with unmodified power, toward the current return point.
    /// </summary>
    void investmentReturnShuttleSimulateWhileSmash()
    {
        float _fAngle = 30;
        MGShuttlecockManager.Instance.SimulateReturnShuttle(_fAngle, _tPlayerToHitToObject, _fShuttlePower);
    }

    /// <summary>
    /// Maps timing to trail colour: 0 and 4 are red, 1 and 3 yellow, 2 green. Any other value
    /// leaves the previous colour.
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
    /// Resets every per-round flag before launching the shuttle, so that stale swipes, hits or
    /// power-up states cannot carry into the new shot. It then launches, moves the player,
    /// re-enables power-ups, and undoes a protection used on the previous shot.
    /// </summary>
    private void StartNewRound()
    {
        _iRoundCount++;
        Debug.Log("Round Number : " + _iRoundCount);

        isProtectionRunning = false;
        if (GameConfig.Instance)
            _fShuttlePower = GameConfig.Instance.CurrentSubChallengeSelected * _fIncreasePerDifficultyLevel + _fMinimumShuttlePower;
        else
            _fShuttlePower = _fIncreasePerDifficultyLevel+_fMinimumShuttlePower;
        // Decremented before the launch, so the first round shows 19 and the twentieth shows 0,
        // after which RoundFinished calls OnGameOver.
        _iRoundsRemaining--;

        TargetToHit.gameObject.SetActive(true);
        UpdateShuttlesRemainingText();

        isInvestmentGoingOn = false;
        isProtectionGoingOn = false;
        _bPlayerHasSwiped = false;
        _bCanPlayerSwipe = true;
        _bHasPlayerHit = false;
        _hasPlayerAnimated = false;
        _jumpStarted = false;
        // Resumes time in case a heart popup paused it.
        Time.timeScale = 1.0f;
       
        isInvestmentEnable = false;
        isprotectionEnable = false;
        // Launch angle is random between 50° and 65°.
        float _fAngle = UnityEngine.Random.Range(50f, 65f);
        float _fSpeed = _fShuttlePower;
        disableParticleAtPlayerHand();
        // Must run before the launch: it places the landing marker that both the shuttle and the
        // player use.
        Transform _tReferenceForPlayerToMove = SetShuttlecockToGoPositionFromMachine();
        MGShuttlecockManager.Instance.StartShuttleSimuation(_fAngle, _tReferenceForPlayerToMove, _fSpeed);

        MovePlayerToPosition(_tReferenceForPlayerToMove);
        _tPlayerToHitToObject.gameObject.SetActive(false);
        _referenceForPlayerToMove.gameObject.SetActive(true);

        changeTargetAndRandomColor();

        #region Powerup usage handle for each shots
        // Buttons are re-enabled before the protection undo; each enable method still checks its
        // own counters and flags.
        enableProtectionbutton(true);
        enableInvestmentButton(true);
        EnableHeartButton(true);
        EnableShieldOnPlayer(false);
        if (m_bProtectionUsedLastShot)
        {
            onProtectionUseComplete();
            m_bProtectionUsedLastShot = false;
            
        }
        m_investmentGlow.SetActive(false);
        m_protectionGlow.SetActive(false);
        #endregion
    }

    /// <summary>
    /// Random.Range(0, 2) returns 0 or 1, which decides whether the orange target goes on anchor 0
    /// or anchor 1. The black target always takes the other anchor.
    /// </summary>
    private void changeTargetAndRandomColor()
    {
        int randomnumber = UnityEngine.Random.Range(0, 2);
        //Black Color Target
        TargetToHitFake.GetComponent<Renderer>().material.color = Color.black;

        //Orange Color Target
        TargetToHit.GetComponent<Renderer>().material.color = new Color(0.7294118f, 0.34509805f, 0, 1);
        if (randomnumber == 0)
        {
            //Orange
            TargetToHit.position = referenceForColorTarget[0].transform.position;


            //Black
            TargetToHitFake.position = referenceForColorTarget[1].transform.position;

        }
        else
        {

            // Orange
            TargetToHit.position = referenceForColorTarget[1].transform.position;


            //Black
            TargetToHitFake.position = referenceForColorTarget[0].transform.position;



        }

    }

    /// <summary>
    /// Plays the machine sound and moves the landing marker to a random x between the two boundary
    /// markers, keeping its y and z.
    /// </summary>
    private Transform SetShuttlecockToGoPositionFromMachine()
    {
        if (AudioManager.Instance) {
			AudioManager.Instance.PlayAudio (GameSounds.MachineEject);
		}
        float x = UnityEngine.Random.Range(playerBoundary[0].transform.position.x, playerBoundary[1].transform.position.x);

        _referenceForPlayerToMove.position = new Vector3(x, _referenceForPlayerToMove.transform.position.y, _referenceForPlayerToMove.transform.position.z);
        return _referenceForPlayerToMove;
    }

    private void MovePlayerToPosition(Transform a_tReferenceForPlayerToMove)
    {
        MGplayerManager.Instance.MovePlayerToPosition(a_tReferenceForPlayerToMove);
    }

    /// <summary>
    /// Maps the collider the shuttle landed on to an end reason; landing on the black target counts
    /// as missing. Any other name ends nothing, but the hand particles still stop.
    /// </summary>
    public override void ShuttleTouchedGround(string objName)
    {
        switch (objName)
        {
            case "PlayerMissCollider":
                RoundFinished(PLAYER_MISSED);
                break;
            case "PlayerToHitTarget":
                RoundFinished(PLAYER_HIT_TARGET);
                break;
            case "OutCollider":
                RoundFinished(PLAYER_MISS_TARGET);
                break;
            case "PlayerToHitTargetFake":
                RoundFinished(PLAYER_MISS_TARGET);
                break;
        }
        disableParticleAtPlayerHand();
    }

    /// <summary>
    /// Every reason records the attempt with the round count, then either starts the next round or
    /// ends the game. Only PLAYER_HIT_TARGET adds a point and plays the win sound.
    /// </summary>
    private void RoundFinished(uint a_iEndReason)
    {
        isInvestmentEnable = false;

        switch (a_iEndReason)
        {
            case PLAYER_MISSED:
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
                }
                MGUIManager.Instance.UpdateAttemptsDone(_iRoundCount);
                if (_iRoundsRemaining > 0)
                {
                    StartNewRound();
                }
                else
                {
                    OnGameOver();
                }
                break;
            case PLAYER_HIT_TARGET:
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);
                }
                UpdateScore();
                MGUIManager.Instance.UpdateAttemptsDone(_iRoundCount);
                if (_iRoundsRemaining > 0)
                {
                    StartNewRound();
                }
                else
                {
                    OnGameOver();
                }
                break;
            case PLAYER_MISS_TARGET:
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
                }
                MGUIManager.Instance.UpdateAttemptsDone(_iRoundCount);
                if (_iRoundsRemaining > 0)
                {
                    StartNewRound();
                }
                else
                {
                    OnGameOver();
                }
                break;
            case PLAYER_HIT_NET:
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
                }
                MGUIManager.Instance.UpdateAttemptsDone(_iRoundCount);
                if (_iRoundsRemaining > 0)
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
    /// One point per target hit.
    /// </summary>
    private void UpdateScore()
    {
        _iScore++;
        UpdatePlayerScoreText();
    }

    /// <summary>
    /// Works only while _bCanPlayerSwipe is set. That flag is cleared at the hit, not at the swipe,
    /// so further swipes before the hit re-grade the timing and re-aim the return point.
    /// </summary>
    private void HandleSwipe(string side)
	{
		if(_bCanPlayerSwipe)
		{
			_bPlayerHasSwiped = true;
			CheckSwipeTiming();
			if (side == LEFT_SIDE)
            { 
                SetShuttlecockToGoToFromPlayer("Left"); 
            }
            else if (side == RIGHT_SIDE)
            { 
                SetShuttlecockToGoToFromPlayer("Right");
            }

			
		}
	}

    /// <summary>
    /// Returns 35° for good timing and 30° otherwise, storing it in returnAngleAfterSwipe.
    /// </summary>
    private float checkAngleAccordingToSwipeTiming()
    {
        if(timingValue == 2)
        {
            returnAngleAfterSwipe = 35f;
        }
        else
        {
            returnAngleAfterSwipe = 30f;
        }
        return returnAngleAfterSwipe;
        
    }

    /// <summary>
    /// Grades the swipe by elapsed time as a fraction of flight time: under 0.3 very early, 0.3–0.6
    /// early, 0.6–0.8 good, 0.8–0.9 late, above that very late. Shared boundaries go to the earlier
    /// band, e.g. exactly 0.6 is early. A 2 s flight swiped at 1.4 s gives 0.7, which is good.
    /// </summary>
    private void CheckSwipeTiming()
	{
			
		float _fFlightDuration = MGShuttlecockManager.Instance.GetFlightDuration();
		float _fElapsedTime = MGShuttlecockManager.Instance.GetElapsedTime();
        timingValue = (int)ShotTimings.veryEarly;
		if (_fElapsedTime < (_fFlightDuration * 0.3f))
		{
            p_TimingTString = "Very Early";
            timingValue = (int)ShotTimings.veryEarly;
        }
		else if(_fElapsedTime >= (_fFlightDuration * 0.3f) && _fElapsedTime <= (_fFlightDuration * 0.6f))
		{
            p_TimingTString = "Early";
            timingValue = (int)ShotTimings.early;
        }
		else if(_fElapsedTime >= (_fFlightDuration * 0.6f) && _fElapsedTime <= (_fFlightDuration * 0.8f))
		{
            p_TimingTString = "Good Timing";
            timingValue = (int)ShotTimings.goodShot;
		}
		else if(_fElapsedTime >= (_fFlightDuration * 0.8f) && _fElapsedTime <= (_fFlightDuration * 0.9f))
		{
            p_TimingTString = "Late";
            timingValue = (int)ShotTimings.late;
		}
		else
		{
            p_TimingTString = "Very Late";
            timingValue = (int)ShotTimings.veryLate;
		}
        // Stores the grade for the trail colour and pushes it to the swipe-timing slider.
        UpdateShotTimng(timingValue);
        UpdateSwipeSliderValue(timingValue);

    }

    private void UpdateShotTimng(int value)
    {
        _iShotTiming = value;
    }

    /// <summary>
    /// Picks where the return shot lands from the side and timing. Good timing lands on that side's
    /// anchor, and very early or very late land exactly on a marker. Early and late take a random z
    /// between the anchor and the marker, at the marker column's x and a fixed y of -9.4.
    /// </summary>
    private void SetShuttlecockToGoToFromPlayer(string side)
    {
        float x,z;
        float y = -9.4f;
        if (side == "Right")
        {
            //Right Line
            int randomX = UnityEngine.Random.Range(1, 3);
            x = veryLate[randomX].transform.position.x;
            if (timingValue == (int)ShotTimings.veryEarly)
            {
                _tPlayerToHitToObject.position = veryEarly[randomX].transform.position;
            }
            else if (timingValue == (int)ShotTimings.early)
            {
                z = UnityEngine.Random.Range(referenceForColorTarget[1].transform.position.z, veryEarly[randomX].transform.position.z);
                _tPlayerToHitToObject.position = new Vector3(x, y, z);
            }
            else if (timingValue == (int)ShotTimings.late)
            {
                z = UnityEngine.Random.Range(referenceForColorTarget[1].transform.position.z, veryLate[randomX].transform.position.z);
                _tPlayerToHitToObject.position = new Vector3(x, y, z);
            }
            else if (timingValue == (int)ShotTimings.veryLate)
            {
                _tPlayerToHitToObject.position = veryLate[randomX].transform.position;
            }
            else
            {
                _tPlayerToHitToObject.position = referenceForColorTarget[1].transform.position;
            }
        }
        else if (side == "Left")
        {
            //Left Line
            int randomX = UnityEngine.Random.Range(0, 2);
            x = veryLate[randomX].transform.position.x;
            if (timingValue == (int)ShotTimings.veryEarly)
            {
                _tPlayerToHitToObject.position = veryEarly[randomX].transform.position;
            }
            else if (timingValue == (int)ShotTimings.early)
            {
                z = UnityEngine.Random.Range(referenceForColorTarget[0].transform.position.z, veryEarly[randomX].transform.position.z);
                _tPlayerToHitToObject.position = new Vector3(x, y, z);
            }
            else if (timingValue == (int)ShotTimings.late)
            {
                z = UnityEngine.Random.Range( veryLate[randomX].transform.position.z,referenceForColorTarget[0].transform.position.z);
                _tPlayerToHitToObject.position = new Vector3(x, y, z);
            }
            else if (timingValue == (int)ShotTimings.veryLate)
            {
                _tPlayerToHitToObject.position = veryLate[randomX].transform.position;
            }
            else
            {
                _tPlayerToHitToObject.position = referenceForColorTarget[0].transform.position;
            }
        }
    }

    /// <summary>
    /// Resets the shuttle and shows the final score against par.
    /// </summary>
    private void OnGameOver()
    {
        MGShuttlecockManager.Instance.ResetPosition();
        Debug.Log("Final Score : " + _iScore);
        MGUIManager.Instance.ShowGameOver(_iScore, _iParScore);
    }   

    private void UpdateShuttlesRemainingText()
    {
        MGUIManager.Instance.UpdateShuttlesRemaining(_iRoundsRemaining);
    }

    private void UpdatePlayerScoreText()
    {
        // The score animation also receives the round count.
        MGUIManager.Instance.AnimateScoreText(_iScore, _iRoundCount);
        MGUIManager.Instance.UpdatePlayerScore(_iScore);
    }

    private void UpdateSwipeSliderValue(int value)
    {
        MGUIManager.Instance.UpdateSwipeTiming(value);

    }

    /// <summary>
    /// A net hit ends the round as PLAYER_HIT_NET, which counts as a lost point.
    /// </summary>
    public override void OnShuttleTouchedNet()
    {
        RoundFinished(PLAYER_HIT_NET);
    }

    /// <summary>
    /// Plays the "Normal" splash at the hitting point; it is used for good-timing and protected
    /// hits.
    /// </summary>
    void splashAnimation()
    {
        mSplashAnim.setSplashPostion(mHittngPoint);
        mSplashAnim.playSplashAnim("Normal");
    }
    /// <summary>
    /// Refreshes the power-up counters once the panel closes, re-reading them from GameConfig.
    /// </summary>
    public override void OnPowerupsPanelClosed()
    {
        base.OnPowerupsPanelClosed();
        UpdatePowerupsCounters();
    }

    /// <summary>
    /// Without GameConfig the local counts stay unchanged and only the labels are redrawn, with "+"
    /// for zero or less.
    /// </summary>
    public void UpdatePowerupsCounters()
    {
        if (GameConfig.Instance)
            heartRemaining = GameConfig.Instance.CurrentHealthCounter; //fetch health counter
        heartCounterBtn.GetComponentInChildren<Text>().text = heartRemaining.ToString();
        if (heartRemaining <= 0)
        {
            heartCounterBtn.GetComponentInChildren<Text>().text = "+";
        }

        if (GameConfig.Instance)
            protectionsRemaining = GameConfig.Instance.CurrentProtectionCounter; //fetch protection counter
        protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();
        if (protectionsRemaining <= 0)
        {
            protectionCount.GetComponentInChildren<Text>().text = "+";
        }


        if (GameConfig.Instance)
            investmentRemaining = GameConfig.Instance.CurrentInvestmentCounter; //fetch investment counter
        investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();
        if (investmentRemaining <= 0)
        {
            investmentCountButton.GetComponentInChildren<Text>().text = "+";
        }
    }
    /// <summary>
    /// Glows whose rotation is started by heart and protection use and stopped in
    /// onProtectionUseComplete.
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
    /// <summary>
    /// True from a protection tap until the next StartNewRound; while set, Update ignores swipes.
    /// </summary>
    private bool isProtectionRunning;
}
