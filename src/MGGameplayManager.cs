/*
 * Runs a shuttlecock swipe minigame. Each round a shuttle is launched to a random spot and the
 * player is moved there. A left or right swipe then sets where the return lands and grades its
 * timing. Update polls swipes, starts the swing when the shuttle is within 6 units and resolves
 * the hit within 3, handing the return to the shuttle manager, whose landing or net callbacks end
 * the round through RoundFinished. Rounds chain through StartNewRound until twenty are played,
 * then the score is shown against par. Health, protection and investment power-ups change
 * attributes or arm an automatic shot, with counts kept in GameConfig when it exists and in local
 * fields otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MGGameplayManager : MinigameManager
{

    /// <summary>
    /// Round end reasons passed to RoundFinished. Only PLAYER_HIT_TARGET adds to the score, and
    /// PLAYER_MISSED is the only one that also counts a missed shot.
    /// </summary>
    public const uint PLAYER_MISSED = 0;
    public const uint PLAYER_HIT_TARGET = 1;
    public const uint PLAYER_MISS_TARGET = 2;

    /// <summary>
    /// Side keys compared by HandleSwipe; each swipe read in Update becomes one of these before a
    /// near or far landing zone is chosen.
    /// </summary>
    public const string RIGHT_SIDE = "right";
    public const string LEFT_SIDE = "left";

    /// <summary>
    /// Four anchor objects, indexed 0 to 3 by changeTargetAndRandomColor; the colored target is
    /// moved onto one of them each round.
    /// </summary>
    [SerializeField] GameObject[] referenceForColorTarget;

    /// <summary>
    /// Landing point for the player's return shot. HandleSwipe places it, and Update compares its x
    /// with _referenceForPlayerToMove to pick forehand or backhand.
    /// </summary>
    [SerializeField] Transform _tPlayerToHitToObject;
    [SerializeField] Transform targetToHit;
    /// <summary>
    /// Two corners, indices 0 and 1, of the box in which incoming shuttles land and toward which
    /// the player is sent.
    /// </summary>
    [SerializeField] GameObject[] playerBoundary;
    [SerializeField] Transform _referenceForPlayerToMove;

    /// <summary>
    /// _iRoundsRemaining starts at 20 and drops when each round starts, so it already counts the
    /// round in play. _iParScore is shown before play and passed to the game-over screen.
    /// </summary>
    int _iRoundsRemaining, _iRoundCount, _iScore, _iParScore;
    bool _bCanPlayerSwipe;
    /// <summary>
    /// Shuttle power per round is this base plus the increase times the sub-challenge index; see
    /// StartNewRound.
    /// </summary>
    float _fMinimumShuttlePower = 30f;
    float _fIncreasePerDifficultyLevel = 10f;
    /// <summary>
    /// In pixels, set in Start from screen width; swipes at or under it go to the near zone.
    /// </summary>
    float _fMinimumSwipeDistance;

    /// <summary>
    /// Reference markers on the far court. SetShuttlecockToGoToFromPlayer reads indices 0, 1, 2, 3
    /// and 6, so the array needs at least seven entries.
    /// </summary>
    [SerializeField]
    GameObject[] _gPlayerToHitToObjects;

    /// <summary>
    /// World-unit radii between player and shuttle: within 6 the swing animation starts, within 3
    /// the hit is resolved, so the animation leads the hit.
    /// </summary>
    float _fDistanceRequiredBetweenPlayerAndShuttleToHit;
    float _fDistanceRequiredToAnimate;
    /// <summary>
    /// Per-round guards reset by StartNewRound. _bPlayerHasSwiped is set by a swipe,
    /// _hasPlayerAnimated stops a second swing, and _bHasPlayerHit stops a second hit.
    /// </summary>
    bool _bHasPlayerHit;
    bool _bPlayerHasSwiped;
    bool _hasPlayerAnimated;
    float _fShuttlePower;
    /// <summary>
    /// Timing bucket 0 to 4, from very early to very late, used for the trail color. timingValue
    /// holds the same bucket from the last swipe and picks the return angle.
    /// </summary>
    int _iShotTiming;
    public ValueImageFillers accuracySlider, agilitySlider, powerSlider;
    public Button heartButton, heartCounterBtn;
    public Text heartCounterText;
    /// <summary>
    /// Local power-up counts. With GameConfig present they are reloaded from it after each use and
    /// when the powerup panel closes; otherwise each starts at 5 and counts down locally.
    /// </summary>
    int heartRemaining;

    int timingValue;
    bool _canHeartBeUsed;

    public Button protectionButton, protectionCount;
    Color protectionButtonDisabledColor, protectionCountDisabledColor;
    float currentAgility;
    public bool isProtectionUsed, hitProtection;
    int protectionsRemaining, investmentRemaining;
    int heartButtonUsedCounter;

    /// <summary>
    /// Attribute values on the 0 to 100 slider scale; health boosts cap them at 90.
    /// </summary>
    float mPlayerAccuracy = 60f, mPlayerPower = 60f, mPlayerAgility = 60f;

    /// <summary>
    /// Set in Start to 90 and 3: the cap used for the all-maxed check, and how many health boosts
    /// one match allows.
    /// </summary>
    int maxAttributesLimit, maxHeathButtonUse;

    bool _isHeartUsed;
    public Button investmentCountButton;
    public GameObject mPlayerShiled;

    public ParticleSystem particleShotAtPlayerHand;

    public Transform mHittngPoint;
    public SplashAnimation mSplashAnim;

    #region Variable Declarations

    [SerializeField]
    private CountdownTextAnimator _countDownAnim;
    [SerializeField]
    private Button investmentButton;

    /// <summary>
    /// Set when protection is used, so the next StartNewRound restores sliders and agility exactly
    /// once.
    /// </summary>
    bool m_bProtectionUsedLastShot = false;

    [SerializeField]
    ScoreTextAnimation m_TimingText;

    /// <summary>
    /// True from a protection click until the next round starts; Update ignores swipes while it is
    /// set.
    /// </summary>
    bool isProtectionRunning = false;
    /// <summary>
    /// Text handed to the timing popup at the hit. It is set by CheckSwipeTiming, or fixed to Good
    /// Timing by protection and investment.
    /// </summary>
    string p_TimingTString;

    /// <summary>
    /// Glow rotators started by each health or protection use.
    /// </summary>
    [SerializeField] List<RotateImageConstant> m_lstPowerUpsGlow;

    [SerializeField] GameObject m_investmentGlow;
    [SerializeField] GameObject m_healthGlow;
    [SerializeField] GameObject m_protectionGlow;
    [SerializeField] GameObject m_attributePanelGlow;
    #endregion

    #region Events Functions

    // Use this for initialization
    void Start()
    {
        // Resets per-match state. The first round is not started here but when the countdown
        // animator calls OnCountdownFinished.
        m_bProtectionUsedLastShot = false;
        _iShotTiming = 3;
        _iRoundCount = 0;
		_fShuttlePower = 1.0f;
        Time.timeScale = 1.0f;
        _iRoundsRemaining = 20;
        _iScore = 0;
        if (GameConfig.Instance)
        {
            // Par grows by 2 per sub-challenge: index 0 gives 10 and index 3 gives 16.
            _iParScore = GameConfig.Instance.CurrentSubChallengeSelected * 2 + 10;
        }
        else
        {
            _iParScore = 10;
        }
        MGUIManager.Instance.SetParentManager(this);
        MGUIManager.Instance.ShowParScoreText(_iParScore);
        MGUIManager.Instance.UpdatePlayerScore(_iScore);
        _bCanPlayerSwipe = false;
        // The minimum swipe length scales with screen width: on a 1080-pixel-wide screen it is
        // about 202.6 pixels.
        _fMinimumSwipeDistance = Screen.width / 5.33f;
        _fDistanceRequiredBetweenPlayerAndShuttleToHit = 3f;
        _fDistanceRequiredToAnimate = 6f;
        _bHasPlayerHit = false;
        _bPlayerHasSwiped = false;
        _hasPlayerAnimated = false;

        // When it finishes, the countdown calls back OnCountdownFinished, which starts round one.
        _countDownAnim.SetParent(this);
        _countDownAnim.StartAnimation();

        maxAttributesLimit = 90;
        maxHeathButtonUse = 3;
        heartButtonUsedCounter = 0;
        MGShuttlecockManager.Instance.SetParent(this);
        particleShotAtPlayerHand.Stop();
        UpdateShuttlesRemainingText();

        if (GameConfig.Instance)
        {
            heartRemaining = GameConfig.Instance.CurrentHealthCounter;
        }
        else
        {
            heartRemaining = 5;
        }
        
        // A count of zero or less shows "+" instead, matching the click handlers, which open the
        // powerup panel when nothing is left.
        heartCounterText.text = heartRemaining.ToString();
        if (heartRemaining <= 0)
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
            protectionsRemaining = 5;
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
            investmentRemaining = 5;
        }
        
        investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();
        if (investmentRemaining <= 0)
        {
            investmentCountButton.GetComponentInChildren<Text>().text = "+";
        }

        if (GameConfig.Instance)
        {
            mPlayerAccuracy = GameConfig.Instance.TotalPlayerAttributes.Accuracy;
            mPlayerAgility = GameConfig.Instance.TotalPlayerAttributes.Agility;
            mPlayerPower = GameConfig.Instance.TotalPlayerAttributes.Power;
        }

        // The primary value is the baseline. Health boosts raise the secondary value, and
        // protection lifts it to max.
        accuracySlider.setPrimaryInitialValue(0f, 100f, mPlayerAccuracy);
        agilitySlider.setPrimaryInitialValue(0f, 100f, mPlayerAgility);
        powerSlider.setPrimaryInitialValue(0f, 100f, mPlayerPower);

        // Power-up buttons are turned off during the countdown, and StartNewRound turns them on.
        // When a count is zero, these disable calls leave its buttons clickable so a tap opens the
        // powerup panel.
        enableProtectionbutton(false);
        enableInvestmentButton(false);
        EnableHeartButton(false);
        // The agility to restore once a protection shot is over.
        currentAgility = mPlayerAgility;

        _tPlayerToHitToObject.gameObject.SetActive(false);
        _referenceForPlayerToMove.gameObject.SetActive(false);

        EnableShieldOnPlayer(false);
        m_investmentGlow.SetActive(false);
        m_healthGlow.SetActive(false);
        m_attributePanelGlow.SetActive(false);
        m_protectionGlow.SetActive(false);

        if (AudioManager.Instance)
            AudioManager.Instance.PlayAudio(GameSounds.CrowdNoiseSound);

        if (GameConfig.Instance)
        {
            // Challenge-start analytics event, sent only when GameConfig exists; the difficulty is
            // reported 1-based.
            Dictionary<string, object> challengeStratedData = new Dictionary<string, object>();
            challengeStratedData.Add("Challenge_Number", "Challenge_1");
            challengeStratedData.Add("Challenge_Difficulty", "Difficulty_" + (GameConfig.Instance.CurrentSubChallengeSelected + 1));
            challengeStratedData.Add("Gender", GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender.ToString());

            DFAnalyticsManager.CustomEvent("Event_ChallengeStarted", challengeStratedData);
        }
    }

    /// <summary>
    /// Called by the countdown animator. It hides the par text, shows the shadow and starts round
    /// one.
    /// </summary>
    public override void OnCountdownFinished()
    {
        MGUIManager.Instance.HideParScoreText();
        MGShuttlecockManager.Instance.ShowShadow();
        StartNewRound();
    }

    // Update is called once per frame
    void Update()
    {
        // Both swipe directions are polled each frame. HandleSwipe ignores a swipe unless the
        // round is waiting for one, and none are handled while protection runs.
        if (MGSwipeHandleManager.Instance.isSwip(MGSwipeDirections.Right) && isProtectionRunning == false)
        {
            HandleSwipe(RIGHT_SIDE);
            Debug.Log("_hasPlayerAnimated : " + _hasPlayerAnimated + " :: _bPlayerHasSwiped : " + _bPlayerHasSwiped + " :: _bHasPlayerHit " + _bHasPlayerHit);
        }

        if (MGSwipeHandleManager.Instance.isSwip(MGSwipeDirections.Left) && isProtectionRunning == false)
        {
            HandleSwipe(LEFT_SIDE);
            Debug.Log("_hasPlayerAnimated : " + _hasPlayerAnimated + " :: _bPlayerHasSwiped : " + _bPlayerHasSwiped + " :: _bHasPlayerHit " + _bHasPlayerHit);
        }

        // Swing for a normal shot. It needs a swipe this round, the player in the hittable area
        // and the shuttle within 6 units. It is dropped once 95% of the flight has passed; with a
        // 2 s flight, no swing starts after 1.9 s.
        if (isprotectionEnable != true && _hasPlayerAnimated == false && _bPlayerHasSwiped == true && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredToAnimate)
        {
            if (MGShuttlecockManager.Instance.GetElapsedTime() < (MGShuttlecockManager.Instance.GetFlightDuration() * 0.95f))
            {
                _hasPlayerAnimated = true;
                float distanceToObject = _tPlayerToHitToObject.position.x - _referenceForPlayerToMove.position.x;
                // A negative difference, where the aimed point lies at lower x than the player's
                // spot, plays forehand; zero or positive plays backhand.
                if (Mathf.Sign(distanceToObject) == -1)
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
        }
        else if ((isprotectionEnable == true && _hasPlayerAnimated == false && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredToAnimate)
                || (isInvestmentEnable == true && _hasPlayerAnimated == false && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredToAnimate))
        {
            // With protection or investment armed, the swing needs no swipe and has no 95% cutoff,
            // and no forehand or backhand stat is counted.
            _hasPlayerAnimated = true;
            float distanceToObject = _tPlayerToHitToObject.position.x - _referenceForPlayerToMove.position.x;
            if (Mathf.Sign(distanceToObject) == -1)
            {
                AnimatePlayer("forehand");
            }
            else
            {
                AnimatePlayer("backhand");
            }
        }

        // The hit uses the smaller 3-unit radius, so the swing above normally starts first.
        // Clearing the swipe flags here makes further swipes this round ignored.
        if (isprotectionEnable != true && _bPlayerHasSwiped == true && _bHasPlayerHit == false && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredBetweenPlayerAndShuttleToHit)
        {
            if (MGShuttlecockManager.Instance.GetElapsedTime() < (MGShuttlecockManager.Instance.GetFlightDuration() * 0.95f))
            {
                _bHasPlayerHit = true;
                _bCanPlayerSwipe = false;
                _bPlayerHasSwiped = false;
                Debug.Log("Player Hit");
                OnPlayerHitShuttle();
            }
        }
        else if (isprotectionEnable == true && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredBetweenPlayerAndShuttleToHit || isInvestmentEnable == true && MGplayerManager.Instance.HasReachedHittableArea() && Vector3.Distance(MGplayerManager.Instance.GetPlayerPosition(), MGShuttlecockManager.Instance.GetShuttlecockPosition()) <= _fDistanceRequiredBetweenPlayerAndShuttleToHit)
        {
            // No hit guard is needed here because OnPlayerHitShuttle clears both power-up flags,
            // so this branch fires once per use.
            OnPlayerHitShuttle();
        }
    }
    #endregion

    #region Game Logic
    /// <summary>
    /// Health boost: adds 10 to each attribute, capped at 90, at most three times a match. With no
    /// hearts left it opens the powerup panel instead.
    /// </summary>
    public void healthButtonClicked()
    {
        if (heartRemaining > 0)
        {
            
            if (_isHeartUsed == false)
            {
                //check for value limit
                float nAccuracy = mPlayerAccuracy + 10f;
                float nAgility = mPlayerAgility + 10f;
                float nPower = mPlayerPower + 10f;

                // When all three attributes are at 90 or more, the click pauses the game and shows
                // a popup without spending a heart.
                if (mPlayerAccuracy >= maxAttributesLimit && mPlayerAgility >= maxAttributesLimit && mPlayerPower >= maxAttributesLimit)
                {
                    Time.timeScale = 0f;
                    MGUIManager.Instance.OnShowHealthPerMatchFinished();
                    return;
                }
                else
                {
                    // The counter passes 0, 1 and 2 to allow three boosts. On the fourth click the
                    // heart is marked used for the match and the game pauses, with nothing spent.
                    if (heartButtonUsedCounter < maxHeathButtonUse)
                        heartButtonUsedCounter++;
                    else
                    {
                        _isHeartUsed = true;
                        Time.timeScale = 0f;
                        MGUIManager.Instance.OnShowMaxHealthReachedPopup();
                        return;
                    }
                }

                // Spending goes through GameConfig when present, and the local count is reloaded
                // from it.
                if (GameConfig.Instance)
                {
                    GameConfig.Instance.OnHealthUsed();
                    heartRemaining =GameConfig.Instance.CurrentHealthCounter;
                }
                else
                {
                    heartRemaining--;
                }
                    
                heartCounterBtn.GetComponentInChildren<Text>().text = heartRemaining.ToString();

                EnableHeartButton(false);

                if (AudioManager.Instance)
                    AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);

                foreach (RotateImageConstant obj in m_lstPowerUpsGlow)
                {
                    obj.StartRotation();
                }

                // Each attribute under 90 gets +10 clamped at 90, and one already at or above 90
                // keeps its value: 85 becomes 90, 72 becomes 82, 93 stays 93.
                if (mPlayerAccuracy < 90f)
                    nAccuracy = nAccuracy > 90f ? 90f : nAccuracy;
                else
                    nAccuracy = mPlayerAccuracy;

                if (mPlayerAgility < 90f)
                    nAgility = nAgility > 90f ? 90f : nAgility;
                else
                    nAgility = mPlayerAgility;

                if (mPlayerPower < 90f)
                    nPower = nPower > 90f ? 90f : nPower;
                else
                    nPower = mPlayerPower;

                mPlayerAccuracy = nAccuracy;
                accuracySlider.IncreaseSecondaryValueTo(mPlayerAccuracy, true, false, true);
                mPlayerAgility = nAgility;
                agilitySlider.IncreaseSecondaryValueTo(mPlayerAgility, true, false, true);
                mPlayerPower = nPower;
                powerSlider.IncreaseSecondaryValueTo(mPlayerPower, true, false, true);

                m_healthGlow.SetActive(true);
                m_attributePanelGlow.SetActive(true);
                // Any running hide routine is stopped first, so repeated boosts keep the glow on
                // for a full 2 seconds after the latest one.
                if (m_hideHealthGlowRoutine != null)
                    StopCoroutine(m_hideHealthGlowRoutine);
                m_hideHealthGlowRoutine = StartCoroutine(HideHealthGlow());

                // Saves the boosted agility so a later protection reset restores it rather than
                // the pre-boost value.
                currentAgility = mPlayerAgility;

                MGUIManager.Instance.IncrementPlayerStats("healthused");

                if (heartRemaining <= 0)
                {
                    heartCounterBtn.GetComponentInChildren<Text>().text = "+";
                }
            }
            else
            {
                // Once the match limit has been reached, later clicks show this popup without
                // pausing.
                MGUIManager.Instance.OnShowHealthPerMatchFinished();
            }
        }
        else
        {
            MGUIManager.Instance.OpenPowerupPanel();
        }
    }

    Coroutine m_hideHealthGlowRoutine;
    /// <summary>
    /// Turns off the health and attribute glows 2 seconds of scaled time after a boost.
    /// </summary>
    IEnumerator HideHealthGlow()
    {
        yield return new WaitForSeconds(2.0f);
        m_healthGlow.SetActive(false);
        m_attributePanelGlow.SetActive(false);
        StopCoroutine(HideHealthGlow());
    }

    /// <summary>
    /// Enabling is skipped once the heart is marked used for the match. Disabling with no hearts
    /// left instead makes both buttons interactable, so a tap reaches the powerup panel.
    /// </summary>
    void EnableHeartButton(bool enable)
    {
        if (enable == true)
        {
            if (_isHeartUsed == false)
            {
                heartButton.interactable = enable;
                heartCounterBtn.interactable = enable;
            }
        }
        else
        {
            if (enable == false && heartRemaining <= 0)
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
    /// Protection spends one charge, fixes this round's timing to Good, blocks swipes, shows the
    /// shield and lifts all sliders to max. Update then swings and returns the shuttle to the
    /// target without a swipe.
    /// </summary>
    public void onProtectionButtonClicked()
    {
        if (protectionsRemaining > 0)
        {
            if (AudioManager.Instance)
                AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);

            if (GameConfig.Instance)
            {
                GameConfig.Instance.OnProtectionUsed();
                protectionsRemaining = GameConfig.Instance.CurrentProtectionCounter;
            }
            else
            {
                protectionsRemaining--;
            }
                

            // isProtectionRunning blocks swipe handling in Update, and isprotectionEnable drives
            // the automatic swing and hit.
            isProtectionRunning = true;
            UpdateShotTimng(2);
            UpdateSwipeSliderValue(2);
            p_TimingTString = "Good Timing";

            isprotectionEnable = true;
            _canHeartBeUsed = false;
            EnableShieldOnPlayer(true);
            enableProtectionbutton(false);
            enableInvestmentButton(false);
            EnableHeartButton(false);

            accuracySlider.setSecondaryToMax(true, false);
            agilitySlider.setSecondaryToMax(true, false);
            powerSlider.setSecondaryToMax(true, false);

            protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();


            // Tells the next StartNewRound to undo the slider change through
            // onProtectionUseComplete.
            m_bProtectionUsedLastShot = true;
            m_protectionGlow.SetActive(true);
            MGUIManager.Instance.IncrementPlayerStats("protectionused");

            foreach (RotateImageConstant obj in m_lstPowerUpsGlow)
            {
                obj.StartRotation();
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
    /// Restores agility and all three sliders after protection. Glow rotation stops only if no
    /// health boost was used this match; otherwise the glows keep turning.
    /// </summary>
    public void onProtectionUseComplete()
    {
        resetPlayerAgility();
        accuracySlider.ResetToPrevious();
        agilitySlider.ResetToPrevious();
        powerSlider.ResetToPrevious();

        if(heartButtonUsedCounter == 0)
        {
            foreach (RotateImageConstant obj in m_lstPowerUpsGlow)
            {
                obj.StopRotation();
            }
        }
    }

    /// <summary>
    /// Investment spends one charge, fixes timing to Good and arms an automatic power shot. Unlike
    /// protection it does not block swipes or show the shield, and OnPlayerHitShuttle multiplies
    /// the power by 5 and aims at the target.
    /// </summary>
    public void investmentButtonClick()
    {
        if (investmentRemaining > 0)
        {
            isInvestmentEnable = true;
            UpdateShotTimng(2);
            UpdateSwipeSliderValue(2);
            p_TimingTString = "Good Timing";

            if (AudioManager.Instance)
                AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);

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
        }
        else
        {
            MGUIManager.Instance.OpenPowerupPanel();
        }
    }

    /// <summary>
    /// Enabling is skipped while an investment is armed. Disabling with none left makes the buttons
    /// interactable so a tap opens the powerup panel.
    /// </summary>
    public void enableInvestmentButton(bool enable)
    {
        if (enable == true)
        {
            if (isInvestmentEnable == false)
            {
                investmentButton.interactable = enable;
                investmentCountButton.interactable = enable;
            }
        }
        else
        {
            if (enable == false && investmentRemaining <= 0)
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

    /// <summary>
    /// Restores agility to the value saved at start or after the last health boost.
    /// </summary>
    void resetPlayerAgility()
    {
        mPlayerAgility = currentAgility;
    }

    /// <summary>
    /// Enabling needs at least one protection left and protection not marked used this round;
    /// otherwise the buttons keep their state. Disabling with none left makes them interactable, as
    /// with the other power-ups.
    /// </summary>
    public void enableProtectionbutton(bool enable)
    {
        if (enable == true)
        {
            if ((protectionsRemaining > 0) && (isProtectionUsed == false))
            {
                protectionButton.interactable = enable;
                protectionCount.interactable = enable;
            }
        }
        else
        {
            if (enable == false && protectionsRemaining <= 0)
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

    public void EnableShieldOnPlayer(bool isActive)
    {
        //manage visibily of shield on solider
        mPlayerShiled.SetActive(isActive);
    }
    #endregion

    #region Miscellaneous Functions

    /// <summary>
    /// Forwards the forehand or backhand choice made in Update to the player manager.
    /// </summary>
    void AnimatePlayer(string a_strAnimation)
    {
        MGplayerManager.Instance.AnimatePlayer(a_strAnimation);
    }

    /// <summary>
    /// Resolves the hit. It shows the aim marker, colors the trail, plays the shot sound and timing
    /// text, then launches the return. Power-up shots go straight to the colored target, while
    /// normal shots go to the swipe's chosen point with an angle set by timingValue.
    /// </summary>
    void OnPlayerHitShuttle()
    {
        _tPlayerToHitToObject.gameObject.SetActive(true);
        _referenceForPlayerToMove.gameObject.SetActive(false);

        ChangeTrailRenederColorBasedOnTiming();

        if (AudioManager.Instance)
        {
            if (!isInvestmentEnable)
                AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
            else
                AudioManager.Instance.PlayAudio(GameSounds.PowershotSound);
        }

        m_TimingText.StartAnimation(p_TimingTString);

        // Used as is only by power-up shots; the timing branches below replace it for normal
        // shots.
        float shotAngle = Random.Range(45.0f, 55.0f);
        if (isInvestmentEnable == true)
        {
            particleShotAtPlayerHand.Play();
            MGShuttlecockManager.Instance.StopTrailRenderer();
            // The investment shot has five times the round power, so 50 at sub-challenge 2 becomes
            // 250. StartNewRound sets the power again next round.
            _fShuttlePower = _fShuttlePower * 5f;
        }
        else
        {
            particleShotAtPlayerHand.Stop();
        }

        if (isprotectionEnable == true)
        {
            splashAnimation();
        }

        if (isprotectionEnable == true || isInvestmentEnable == true)
        {
            // Power-up shots aim exactly at the colored target's position.
            _tPlayerToHitToObject.position = targetToHit.position;

            MGShuttlecockManager.Instance.SimulateReturnShuttle(shotAngle, _tPlayerToHitToObject, _fShuttlePower);
            // Clearing both flags here stops Update from calling this again on later frames.
            isprotectionEnable = false;
            isInvestmentGoingOn = true;
            isInvestmentEnable = false;
        }
        else
        {

            // Early timings use 48 to 55 degrees and late ones 50 to 60, and only Good Timing adds
            // the splash.
            if (timingValue == 0)
            {
                shotAngle = Random.Range(48.0f, 55.0f);
                MGUIManager.Instance.IncrementPlayerStats("Very Early");
            }
            else if (timingValue == 1)
            {
                shotAngle = Random.Range(48.0f, 55.0f);
                MGUIManager.Instance.IncrementPlayerStats("Early");
            }
            else if (timingValue == 2)
            {
                splashAnimation();
                shotAngle = Random.Range(48.0f, 55.0f);
                MGUIManager.Instance.IncrementPlayerStats("Good Timing");
            }
            else if (timingValue == 3)
            {
                shotAngle = Random.Range(50.0f, 60.0f);
                MGUIManager.Instance.IncrementPlayerStats("Late");
            }
            else if (timingValue == 4)
            {
                shotAngle = Random.Range(50.0f, 60.0f);
                MGUIManager.Instance.IncrementPlayerStats("Very Late");
            }
            MGShuttlecockManager.Instance.SimulateReturnShuttle(shotAngle, _tPlayerToHitToObject, _fShuttlePower);
        }

    }

    /// <summary>
    /// Trail color by bucket: 0 or 4 red, 1 or 3 yellow, 2 green. Power-ups force bucket 2, so
    /// their trail is green.
    /// </summary>
    void ChangeTrailRenederColorBasedOnTiming()
    {
        if (_iShotTiming == 0 || _iShotTiming == 4)
            MGShuttlecockManager.Instance.ChangeTrailRendererColor(Color.red);
        else if (_iShotTiming == 1 || _iShotTiming == 3)
            MGShuttlecockManager.Instance.ChangeTrailRendererColor(Color.yellow);
        else if (_iShotTiming == 2)
            MGShuttlecockManager.Instance.ChangeTrailRendererColor(Color.green);
    }

    /// <summary>
    /// Begins a round. It sets power from difficulty, counts the round down, resets per-round
    /// flags, moves the target, re-enables power-up buttons and launches the shuttle 0.1 s later.
    /// </summary>
    void StartNewRound()
    {
        _iRoundCount++;
        isProtectionRunning = false;
        Debug.Log("StartNewRound :: Round Number : " + _iRoundCount);
        if (GameConfig.Instance)
        {
            // Sub-challenge 2 gives 2*10+30 = 50. Without GameConfig the power is 40, the same as
            // sub-challenge 1.
            _fShuttlePower = (GameConfig.Instance.CurrentSubChallengeSelected * _fIncreasePerDifficultyLevel) + _fMinimumShuttlePower;
        }
        else
        {
            _fShuttlePower = _fIncreasePerDifficultyLevel + _fMinimumShuttlePower;
        }

        // Decremented at round start, so 20 rounds are played: the twentieth sets it to 0, and its
        // end leads to game over.
        _iRoundsRemaining--;
        UpdateShuttlesRemainingText();
        
        isInvestmentGoingOn = false;
        isProtectionGoingOn = false;
        _bPlayerHasSwiped = false;
        _bCanPlayerSwipe = true;
        _bHasPlayerHit = false;
        _hasPlayerAnimated = false;
        isProtectionUsed = false;
        // Invoke finds the method by name, so renaming StartSimulationAfterPause would silently
        // stop rounds from launching.
        Invoke("StartSimulationAfterPause", 0.1f);
        _tPlayerToHitToObject.gameObject.SetActive(false);
        _referenceForPlayerToMove.gameObject.SetActive(true);
        changeTargetAndRandomColor();
        // Cleared before the enable calls, since enableInvestmentButton(true) does nothing while
        // this flag is set.
        isInvestmentEnable = false;
        enableProtectionbutton(true);
        enableInvestmentButton(true);
        EnableHeartButton(true);

        EnableShieldOnPlayer(false);

        // Undoes protection's slider and agility change from the previous round, once.
        if(m_bProtectionUsedLastShot == true)
        {
            onProtectionUseComplete();
            m_bProtectionUsedLastShot = false;
        }

        m_investmentGlow.SetActive(false);
        m_protectionGlow.SetActive(false);
    }

    /// <summary>
    /// Launches the shuttle at 35 to 55 degrees toward a random landing point and sends the player
    /// to the same point.
    /// </summary>
    void StartSimulationAfterPause()
    {
        float angle = UnityEngine.Random.Range(35f, 55f);
        float shotPower = _fShuttlePower;
        Transform landingPoint = SetShuttlecockToGoPositionFromMachine();
        MGShuttlecockManager.Instance.StartShuttleSimuation(angle, landingPoint, shotPower);
        MovePlayerToPosition(landingPoint);
        MGShuttlecockManager.Instance.trailRendrerEnable(true);
    }

    /// <summary>
    /// Integer Random.Range excludes 4, so values 0 to 3 pick one of four colors and the matching
    /// anchor; referenceForColorTarget needs four entries.
    /// </summary>
    void changeTargetAndRandomColor()
    {
        Color rColor;
        int colorValue = Random.Range(0, 4);
        if (colorValue == 0)
        {
            rColor = Color.blue;
            targetToHit.position = referenceForColorTarget[0].transform.position;
        }
        else if (colorValue == 1)
        {
            rColor = Color.red;
            targetToHit.position = referenceForColorTarget[1].transform.position;
        }
        else if (colorValue == 2)
        {
            rColor = Color.green;
            targetToHit.position = referenceForColorTarget[2].transform.position;
        }
        else
        {
            rColor = Color.yellow;
            targetToHit.position = referenceForColorTarget[3].transform.position;
        }

        targetToHit.GetComponent<Renderer>().material.color = rColor;

        return;
    }

    /// <summary>
    /// Picks x and z uniformly between the two boundary corners and keeps the marker's height. It
    /// returns the marker itself, which is both the shuttle's landing point and the player's move
    /// target.
    /// </summary>
    Transform SetShuttlecockToGoPositionFromMachine()
    {
		if (AudioManager.Instance)
			AudioManager.Instance.PlayAudio (GameSounds.MachineEject);

        float x = Random.Range(playerBoundary[0].transform.position.x, playerBoundary[1].transform.position.x);
        float z = Random.Range(playerBoundary[0].transform.position.z, playerBoundary[1].transform.position.z);
        _referenceForPlayerToMove.position = new Vector3(x, _referenceForPlayerToMove.transform.position.y, z);
        return _referenceForPlayerToMove;
    }

    void MovePlayerToPosition(Transform a_tReferenceForPlayerToMove)
    {
        MGplayerManager.Instance.MovePlayerToPosition(a_tReferenceForPlayerToMove);
    }

    /// <summary>
    /// Maps the name of the collider the shuttle landed on to a round result. Any other name ends
    /// no round but still stops the hand particles.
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
        }
        particleShotAtPlayerHand.Stop();
    }

    /// <summary>
    /// A net touch counts as missing the target.
    /// </summary>
    public override void OnShuttleTouchedNet()
    {
        RoundFinished(PLAYER_MISS_TARGET);
    }

    /// <summary>
    /// Every result reports the attempt, then starts the next round or ends the game when no rounds
    /// remain; only a target hit scores.
    /// </summary>
    void RoundFinished(uint a_iEndReason)
    {
        switch (a_iEndReason)
        {
            case PLAYER_MISSED:
                if (AudioManager.Instance)
                    AudioManager.Instance.PlayAudio(GameSounds.LosePoint);

                MGUIManager.Instance.IncrementPlayerStats("missedshots");
                MGUIManager.Instance.UpdateAttemptsDone(_iRoundCount);
                if (_iRoundsRemaining > 0)
                {
                    StartNewRound();
                }
                else
                    OnGameOver();
                break;
            case PLAYER_HIT_TARGET:

                if (AudioManager.Instance)
                    AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);

                UpdateScore();
                MGUIManager.Instance.UpdateAttemptsDone(_iRoundCount);
                if (_iRoundsRemaining > 0)
                {
                    StartNewRound();
                }
                else
                    OnGameOver();
                break;
            case PLAYER_MISS_TARGET:
                if (AudioManager.Instance)
                    AudioManager.Instance.PlayAudio(GameSounds.LosePoint);

                MGUIManager.Instance.UpdateAttemptsDone(_iRoundCount);
                if (_iRoundsRemaining > 0)
                {
                    StartNewRound();
                }
                else
                    OnGameOver();
                break;
        }
    }

    void UpdateScore()
    {
        _iScore += 1;
        UpdatePlayerScoreText();
    }

    /// <summary>
    /// Right swipe distances are compared against the negated threshold, so they are taken as
    /// negative. With a threshold of 200, a right swipe of -150 goes near and -300 goes far, while
    /// a left swipe of 150 goes near and 250 goes far.
    /// </summary>
    void HandleSwipe(string side)
    {
        if (_bCanPlayerSwipe)
        {
            _bPlayerHasSwiped = true;
            CheckSwipeTiming();
            if (side == LEFT_SIDE)
            {
                if (MGSwipeHandleManager.Instance.getSwipeDistance() <= _fMinimumSwipeDistance)
                    SetShuttlecockToGoToFromPlayer("LeftNear");
                else
                    SetShuttlecockToGoToFromPlayer("LeftFar");
            }
            else if (side == RIGHT_SIDE)
            {
                if (MGSwipeHandleManager.Instance.getSwipeDistance() >= -_fMinimumSwipeDistance)
                    SetShuttlecockToGoToFromPlayer("RightNear");
                else
                    SetShuttlecockToGoToFromPlayer("RightFar");
            }
        }
    }



    /// <summary>
    /// Buckets by the fraction of flight elapsed at the swipe: under 30% Very Early, 30 to 60%
    /// Early, 60 to 80% Good, 80 to 90% Late, beyond that Very Late. A swipe 1.4 s into a 2 s
    /// flight is 70%, Good Timing (2). An exact boundary falls to the earlier bucket, so 60% is
    /// Early.
    /// </summary>
    void CheckSwipeTiming()
    {
        float flightDuration = MGShuttlecockManager.Instance.GetFlightDuration();
        float elapsedTime = MGShuttlecockManager.Instance.GetElapsedTime();
        timingValue = 0;

        if (elapsedTime < flightDuration * 0.30f)
        {
             p_TimingTString = "Very Early";
            timingValue = 0;
        }
        else if (elapsedTime >= flightDuration * 0.30f && elapsedTime <= flightDuration * 0.60f)
        {
             p_TimingTString = "Early";
            timingValue = 1;
        }
        else if (elapsedTime >= flightDuration * 0.60f && elapsedTime <= flightDuration * 0.80f)
        {
             p_TimingTString = "Good Timing";
            timingValue = 2;
        }
        else if (elapsedTime >= flightDuration * 0.80f && elapsedTime <= flightDuration * 0.90f)
        {
             p_TimingTString = "Late";
            timingValue = 3;
        }
        else
        {
            p_TimingTString = "Very Late";
            timingValue = 4;
        }

        UpdateShotTimng(timingValue);
        UpdateSwipeSliderValue(timingValue);
    }

    void UpdateShotTimng(int value)
    {
        _iShotTiming = value;
    }

    /// <summary>
    /// Random point in the swipe's zone. Right uses x between markers 1 and 2 and Left between 0
    /// and 1, each inset by 1. Far uses z between markers 6 and 3, and Near between 3 and 2. Height
    /// is unchanged.
    /// </summary>
    void SetShuttlecockToGoToFromPlayer(string side)
    {
        float x, z;
        if (side == "RightFar")
        {
            x = Random.Range(_gPlayerToHitToObjects[1].transform.position.x + 1f, _gPlayerToHitToObjects[2].transform.position.x - 1f);
            z = Random.Range(_gPlayerToHitToObjects[6].transform.position.z - 1f, _gPlayerToHitToObjects[3].transform.position.z + 1f);
        }
        else if (side == "RightNear")
        {
            x = Random.Range(_gPlayerToHitToObjects[1].transform.position.x + 1f, _gPlayerToHitToObjects[2].transform.position.x - 1f);
            z = Random.Range(_gPlayerToHitToObjects[3].transform.position.z - 1f, _gPlayerToHitToObjects[2].transform.position.z + 1f);
        }
        else if (side == "LeftFar")
        {
            x = Random.Range(_gPlayerToHitToObjects[0].transform.position.x + 1f, _gPlayerToHitToObjects[1].transform.position.x - 1f);
            z = Random.Range(_gPlayerToHitToObjects[6].transform.position.z - 1f, _gPlayerToHitToObjects[3].transform.position.z + 1f);
        }
        else //LeftNear
        {
            x = Random.Range(_gPlayerToHitToObjects[0].transform.position.x + 1f, _gPlayerToHitToObjects[1].transform.position.x - 1f);
            z = Random.Range(_gPlayerToHitToObjects[3].transform.position.z - 1f, _gPlayerToHitToObjects[2].transform.position.z + 1f);
        }
        _tPlayerToHitToObject.position = new UnityEngine.Vector3(x, _tPlayerToHitToObject.position.y, z);
    }

    /// <summary>
    /// Resets the shuttle and shows the final score against par.
    /// </summary>
    void OnGameOver()
    {
        MGShuttlecockManager.Instance.ResetPosition();
        Debug.Log("Final Score : " + _iScore);

        MGUIManager.Instance.ShowGameOver(_iScore, _iParScore);
    }

    void UpdateShuttlesRemainingText()
    {
        MGUIManager.Instance.UpdateShuttlesRemaining(_iRoundsRemaining);
    }

    void UpdatePlayerScoreText()
    {
        MGUIManager.Instance.AnimateScoreText(_iScore, _iRoundCount);
        MGUIManager.Instance.UpdatePlayerScore(_iScore);
    }

    void UpdateSwipeSliderValue(int value)
    {
        MGUIManager.Instance.UpdateSwipeTiming(value);
    }

    void splashAnimation()
    {
        mSplashAnim.setSplashPostion(mHittngPoint);
        mSplashAnim.playSplashAnim("Normal");
    }
    #endregion

    /// <summary>
    /// After the powerup panel closes, counts are reloaded so any changes made there appear on the
    /// buttons.
    /// </summary>
    public override void OnPowerupsPanelClosed()
    {
        base.OnPowerupsPanelClosed();
        UpdatePowerupsCounters();
    }

    /// <summary>
    /// Without GameConfig the local counts are kept and only redrawn, and zero or less shows "+".
    /// The heart count is written to heartCounterBtn's child text.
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
