/*
 * Drives the human player's side of a racket-and-shuttle rally. In Awake and Start it dresses the
 * avatar from GameConfig, loads the power-up counters and attributes, and falls back to fixed
 * defaults when GameConfig.Instance is absent. Each frame, AIManager raises playerAnimateTotarget
 * and AnimatePlayer runs the player to the AI's landing point. A swipe while isSwipe is set grades
 * timing in checkSwipe and places mTarget through SetTargetPosition or SetTargetOut. Update then
 * launches the shuttle via ShuttlecockManager.SimulateShuttleCock once it is in reach. Serving
 * goes setPlayerPosition, setShuttlePosition, a swipe, then playerService 0.5 s later; public
 * flags shared with AIManager hand the rally back and forth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Works as a scene singleton through objPlayerManager, which Awake assigns. Other managers read
/// and write its public flags directly, so a flag renamed here changes their behaviour too.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// While true, HandleSwipe treats any swipe as a serve instead of a rally shot. HandleSwipe,
    /// playerService and ResetCanHit all clear it.
    /// </summary>
    public bool isPlayerServing = false;
    private enum PlayerSwipeDirection
    {
        Right,
        Left
    }
    /// <summary>
    /// Destinations that lose the point for the player. Right, Left and Front put mTarget outside
    /// the opponent's court edges; NetRight and NetLeft aim at mNetTarget on the net itself.
    /// </summary>
    public enum TargetOutPositions
    {
        Right,
        Left,
        Front,
        NetRight,
        NetLeft
    }

    /// <summary>
    /// In-court destinations, each a random box bounded by AIManager.mAIPositionSides markers. The
    /// two loft values also raise mPlayerHitLoft.
    /// </summary>
    public enum TargetPostions
    {
        ServiceRight,
        ServiceLeft,
        RightFar,
        RightNear,
        LeftFar,
        LeftNear,
        isLoftRight,
        isLoftLeft
    }

    bool isPlayerPositionRight = false;
    /// <summary>
    /// Court markers on the player's side. Index 3 is the home and service reference: the player
    /// returns there after a shot, and serve fouls are judged by its x. Indices 2 and 4 bound the
    /// chase x when the AI hits out, and index 0 and 2 place the receiver.
    /// </summary>
    public GameObject[] mPlayerPositionSides;
    public static PlayerManager objPlayerManager;
    /// <summary>
    /// Marker whose position is where the player's next shot lands. Every placement keeps its
    /// current y and rewrites only x and z, and the marker is also shown as a visible aim.
    /// </summary>
    public Transform mTarget;
    public bool mAnimateToTarget = false;
    //MAin UI Text
    public Text swipeText;
    public bool playerTakeShot = false;
    /// <summary>
    /// Tells the AI to run to mTarget. It is set false for net shots and service fouls, so the AI
    /// does not chase a point that is already lost.
    /// </summary>
    public bool AIAnimateTotarget = false;
    /// <summary>
    /// Gate for the launch in Update. HandleSwipe sets it only when the AI's last shot is in,
    /// protectionButtonClicked forces it on, and it is cleared right after each launch.
    /// </summary>
    public bool isPlayerAbleToHit = false;
    public bool isSwipe = false;
    /// <summary>
    /// Timing meter whose value checkSwipe sets to 0..4, with 2 meaning "Good Timing".
    /// getPlayerAccuracyProbability also reads the value, so timing changes error odds as well as
    /// the display.
    /// </summary>
    public Slider mSlider;
    /// <summary>
    /// Accuracy, power and agility are on the 0..100 scale the attribute sliders use. These 60
    /// defaults are overwritten in Start.
    /// </summary>
    private float mPlayerAccuracy = 60f;
    private float mPlayerPower = 60f;
    private float mPlayerAgility = 60f;
    public bool mPlayerHitOut = false;
    public bool mPlayerJump = false;
    /// <summary>
    /// World y at which a jump stops rising. The grounded height used elsewhere is -12.963, so a
    /// jump climbs at most about 1.96 units.
    /// </summary>
    private float mPlayerJumpHeight = -11f;
    /// <summary>
    /// Contact radius, recomputed every Update: 5 when the AI lofted, otherwise 3. Both the
    /// power-shot and the normal-shot launch use it.
    /// </summary>
    private float dis_BetweenPlayerAndBall = 0;
    private bool mPlayerResetJump = false;
    /// <summary>
    /// Swipe length that splits short from long swipes, set in Start to Screen.width / 5.33. On a
    /// 1920-pixel-wide screen it comes to about 360.
    /// </summary>
    private float minSwipeDistance = 0;
    /// <summary>
    /// Set on reaching the AI's landing point for a non-loft shot. Update then plays one forehand
    /// or backhand swing and clears it.
    /// </summary>
    private bool isPlayingNormal = false;
    /// <summary>
    /// One-shot permission for the launch in Update, set when AnimatePlayer reaches the landing
    /// point. It is cleared the moment the launch begins, so a shot fires once per arrival.
    /// </summary>
    private bool hasHit = false;
    public ValueImageFillers accuracySlider;
    public ValueImageFillers agilitySlider;
    public ValueImageFillers powerSlider;
    public Button heartButton;
    public Button heartCounterBtn;
    /// <summary>
    /// Health uses the player owns, mirrored from GameConfig when present, otherwise counted down
    /// locally from 10.
    /// </summary>
    private int heartRemaining = 0;
    /// <summary>
    /// Set true in Start and onProtectionUseComplete and false while protection is active. No
    /// method in this class reads it.
    /// </summary>
    private bool _canHeartBeUsed = false;
    /// <summary>
    /// Latches true once the per-match health limit is hit. After that, EnableHeartButton(true) no
    /// longer re-enables the button.
    /// </summary>
    private bool _isHeartUsed = false;

    public Button protectionButton;
    public Button protectionCount;
    /// <summary>
    /// Agility snapshot that resetPlayerAgility restores after protection forces agility to 90.
    /// healthButtonClicked refreshes it, so a health boost survives the restore.
    /// </summary>
    float currentAgility = 0.0f;
    public bool isProtectionClicked = false;
    public bool isProtectionUsed = false;
    private bool hasJump = false;
    public bool canSmash = false;
    private bool isRunning = false;
    public Animator playerAnimatorController;
    public bool mPlayerHitLoft = false;
    public bool isFollowCamera = false;
    public float flight_duration = 0;
    public float elapse_time = 0;

    // Target for Hitting The Net
    public Transform mNetTarget;
    /// <summary>
    /// Net reference points. Index 0 gives the left x and the upper y bound, index 1 the lower y
    /// bound and the net plane's z, and index 2 the right x.
    /// </summary>
    public GameObject[] mNetTargetPoints;
    /// <summary>
    /// Marks the pending shot as a net shot. SetTargetOut's net cases and SetHitOnNet set it;
    /// SetTargetPosition and ResetCanHit clear it.
    /// </summary>
    private bool hitOnNet = false;
    public bool hitProtection = false;

    /// <summary>
    /// Protection and investment counts follow the same rule as heartRemaining: GameConfig's value
    /// when present, else 10 decremented locally.
    /// </summary>
    private int protectionsRemaining = 0;
    private int investmentRemaining = 0;
    /// <summary>
    /// Arms a power shot: once set by investmentButtonClick outside a serve, Update fires it at the
    /// next contact and clears it.
    /// </summary>
    private bool isInvestmentEnable = false;

    public Button investmentButton;
    public Button investmentCountButton;
    public ServiceSlider mServiceSlider;

    public ParticleSystem particleShotAtPlayerHand;
    public ParticleSystem particleShotAtPlayerHandOnInvestment;
    public SplashAnimation mSplashAnim;
    public Transform mHittngPoint;
    /// <summary>
    /// "Left" or "Right", written by HandleSwipe during a serve and read by playerService after the
    /// 0.5 s Invoke. This field is the only channel between the two calls.
    /// </summary>
    private string ServiceDirectionSide;
    /// <summary>
    /// Raised when the serve direction does not match the side the player stands on, relative to
    /// marker 3. onProtectionButtonClicked charges protection but applies no effect while it is
    /// set.
    /// </summary>
    public bool playerFoul = false;

    /// <summary>
    /// Health limits, set in Start: uses so far this match, the 90 attribute ceiling, and 3 uses
    /// per match.
    /// </summary>
    int heartButtonUsedCounter = 0;
    int maxAttributesLimit = 0;
    int maxHeathButtonUse = 0;
    public bool serviceOnInvestment = false;
    public bool serviceOnProtection = false;
    /// <summary>
    /// Marks a serve launched by playAutoService from an investment. The serve then uses power 100
    /// with the trail hidden; playerService clears it.
    /// </summary>
    public bool isAutoServiceForTrailRenderer = false;

    /// <summary>
    /// Side the player serves from. In this class only playAutoService reads it, to pick the swipe
    /// direction.
    /// </summary>
    public GamePlayManager.ServiceSide playerStandingSide;

    public GameObject mPlayerShiled;
    public bool restricProtectionForPlayer = false;

    public GameObject mMaleCharacter;
    public GameObject mFemaleCharacter;
    public Material mPlayerSkinMaterial;
    public Material mPlayerOutfitMaterial;
    public Material mPlayerShoeMaterial;
    public Material mPlayerRaqueteMaterial;
    /// <summary>
    /// Set on every serve swipe. While true, the investment hit in Update and the protection
    /// retargeting return early.
    /// </summary>
    public bool isPlayerLeftShuttleOnService = false;

    [SerializeField]
    private ScoreTextAnimation m_TimingText;

    [SerializeField]
    private PopupMessage m_maxHealthUserPopup;

    [SerializeField]
    private PopupMessage m_healthPerMatchFinished;

    [SerializeField]
    private ScoreTextAnimation m_outText;
    /// <summary>
    /// Latches the power-shot swing so it plays once. Start and ResetCanHit clear it.
    /// </summary>
    public bool shotOnInvestment = false;

    /// <summary>
    /// Glow rotators that both health and protection start. onProtectionUseComplete stops them only
    /// when no health was used this match.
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
    /// True while a power shot is under way, from an investment hit or an investment serve;
    /// ResetCanHit clears it.
    /// </summary>
    public bool m_bIsInvestmentGoingOn = false;

    [SerializeField]
    private List<GameObject> m_lstRaquets;

    [SerializeField]
    private List<GameObject> m_lstCups;

    /// <summary>
    /// Exactly one of the two gendered models is activated before the Animator lookup further down,
    /// and only when GameConfig exists are materials set and the analytics event sent.
    /// </summary>
    void Awake()
    {
        objPlayerManager = this;

        GameConfig.AvatarGender avatarGender;
        GameConfig.RaquetTypes raquetType;
        GameConfig.OutfitTypes currentOutfit;
        GameConfig.SkinColor currentSkinColor;
        GameConfig.ShoeTypes currentShoes;

        string opponentName = string.Empty;
        string difficultyLevel = string.Empty;

        if (GameConfig.Instance){
            if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch)
            {
                avatarGender = GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes.CurrentGender;
                raquetType = GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes.CurrentRacket;
                currentOutfit = GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes.CurrentOutfit;
                currentSkinColor = GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes.CurrentSkinColor;
                currentShoes = GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes.CurrentShoes;

                // The opponent number is zero-based, so opponent 0 is reported as "Opponent_1".
                opponentName = "Opponent_" + (GameConfig.Instance.CurrentQuickMatchOpponentNumber + 1);
                difficultyLevel = "Difficulty_" + GameConfig.Instance.CurrentGameDifficulty.ToString();
            }
            else
            {
                avatarGender = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender;
                raquetType = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentRacket;
                currentOutfit = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit;
                currentSkinColor = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentSkinColor;
                currentShoes = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentShoes;
            }
            
            if (avatarGender == GameConfig.AvatarGender.Male)
            {
                mMaleCharacter.SetActive(true);
                mFemaleCharacter.SetActive(false);
            }else{
                mMaleCharacter.SetActive(false);
                mFemaleCharacter.SetActive(true);
            }

            SetSkinTextureToPlayer(avatarGender, currentSkinColor);
            SetOutfitToPlayer(avatarGender, currentOutfit);
            SetShoesToPlayer(avatarGender, currentShoes);
            SetRacquetToPlayer(raquetType);

        }else{
            // Without GameConfig the female model is shown and no material is changed.
            avatarGender = GameConfig.AvatarGender.Female;
            mMaleCharacter.SetActive(false);
            mFemaleCharacter.SetActive(true);
        }
        // GetComponentInChildren without includeInactive skips inactive objects, so this must run
        // after the SetActive calls above to pick the visible model's Animator.
        playerAnimatorController = GetComponentInChildren<Animator>();

        foreach(GameObject cup in m_lstCups){
            cup.SetActive(false);
        }

        // Analytics need GameConfig values, so the event is skipped when it is absent.
        if (!GameConfig.Instance){
            return;
        }

        Dictionary<string, object> eventParamteres = new Dictionary<string, object>();
        eventParamteres.Add("GameType", GameConfig.Instance.CurrentGameType.ToString());
        
        eventParamteres.Add("Points", ("Points_" + GameConfig.Instance.CurrentPoints.ToString()));
        eventParamteres.Add("Games", ("Games_" + GameConfig.Instance.CurrentSets.ToString()));
        eventParamteres.Add("Court", GameConfig.Instance.GameCourtType.ToString());
        eventParamteres.Add("Gender", avatarGender.ToString());

        // Only quick matches fill these two strings, so other game types send the event without
        // Opponent and Difficulty.
        if (opponentName != string.Empty){
            eventParamteres.Add("Opponent", opponentName);
        }
        if (difficultyLevel != string.Empty){
            eventParamteres.Add("Difficulty", difficultyLevel);
        }
        
        DFAnalyticsManager.CustomEvent("Event_GameStarted", eventParamteres);
    }

    // Use this for initialization
    void Start()
    {
        if (GameConfig.Instance){
            // A count of zero or less shows "+" instead of a number. Pressing the button then
            // opens the power-ups screen, because healthButtonClicked routes non-positive counts
            // there.
            heartRemaining = GameConfig.Instance.CurrentHealthCounter;
        }else{
            heartRemaining = 10;
        }
        
        heartCounterBtn.GetComponentInChildren<Text>().text = heartRemaining.ToString();
        if (heartRemaining <= 0)
        {
            heartCounterBtn.GetComponentInChildren<Text>().text = "+";
        }
        // Limits for healthButtonClicked: the 90 ceiling matches its per-attribute clamp, and
        // three uses are allowed per match.
        _canHeartBeUsed = true;
        _isHeartUsed = false;
        EnableHeartButton(true);
        
        //Health Related initializations
        heartButtonUsedCounter = 0;
        maxAttributesLimit = 90;
        maxHeathButtonUse = 3;

        //Disable player shield
        enableShieldOnPlayer(false);
        restricProtectionForPlayer = false;

        shotOnInvestment = false;

        //Protection Related initializations
        if (GameConfig.Instance){
            protectionsRemaining = GameConfig.Instance.CurrentProtectionCounter;
        }else{
            protectionsRemaining = 10;
        }
        protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();
        if (protectionsRemaining <= 0)
        {
            protectionCount.GetComponentInChildren<Text>().text = "+";
        }

        if (GameConfig.Instance){
            investmentRemaining = GameConfig.Instance.CurrentInvestmentCounter;
        }else{
            investmentRemaining = 10;
        }

        investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();
        
        if (investmentRemaining <= 0)
        {
            investmentCountButton.GetComponentInChildren<Text>().text = "+";
        }
        
        //Player Attribute Initializations
        if (GameConfig.Instance){
            mPlayerAccuracy = GameConfig.Instance.TotalPlayerAttributes.Accuracy;
            mPlayerAgility = GameConfig.Instance.TotalPlayerAttributes.Agility;
            mPlayerPower = GameConfig.Instance.TotalPlayerAttributes.Power;
        }else{
            mPlayerAccuracy = 40;
            mPlayerAgility = 40;
            mPlayerPower = 40;
        }

        // Sliders get the 0..100 range with the starting value as primary; health and protection
        // later move the secondary value.
        accuracySlider.setPrimaryInitialValue(0f, 100f, mPlayerAccuracy);
        agilitySlider.setPrimaryInitialValue(0f, 100f, mPlayerAgility);
        powerSlider.setPrimaryInitialValue(0f, 100f, mPlayerPower);
        
        // Set here because it depends on the screen width at startup.
        minSwipeDistance = Screen.width / 5.33f;

        enableProtectionbutton(true);

        // Snapshot taken after the attributes load, so resetPlayerAgility restores the loaded
        // agility.
        currentAgility = mPlayerAgility;

        enableInvestmentButton(true);

        SetPlayerTargetVisibility(false);

        // Both popups pause the game by setting timeScale to 0 when shown; these close callbacks
        // set it back to 1.
        m_maxHealthUserPopup.CloseCallbackFunction += OnMaxHealthUserPopupClosed;
        m_maxHealthUserPopup.HidePopup();

        m_healthPerMatchFinished.CloseCallbackFunction += OnHealthPerMatchPopupClosed;
        m_healthPerMatchFinished.HidePopup();

        particleShotAtPlayerHand.Stop();
        particleShotAtPlayerHandOnInvestment.gameObject.SetActive(false);
        particleShotAtPlayerHandOnInvestment.Stop();

        m_investmentGlow.SetActive(false);
        m_healthGlow.SetActive(false);
        m_protectionGlow.SetActive(false);
        m_attributePanelGlow.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Both directions are checked every frame, so if SwipeHandler reports both at once,
        // HandleSwipe runs twice.
        if (SwipeHandler.instance.isSwip(swipeDirections.Right))
        {
            HandleSwipe(PlayerSwipeDirection.Right);
        }
        if (SwipeHandler.instance.isSwip(swipeDirections.Left))
        {
            HandleSwipe(PlayerSwipeDirection.Left);
        }

        AnimatePlayer();

        // Swing animation for a normal return, played once because isPlayingNormal is cleared.
        // This is only the animation; the shuttle launches in the hasHit block below, using the
        // smaller contact radius.
        if (isPlayingNormal &&
            isPlayerAbleToHit &&
            Vector3.Distance(this.transform.position, ShuttlecockManager.objShuttlecockManager.transform.position) < 6)
        {
            if (isRunning)
            {
                playerAnimatorController.SetBool("canRun", false);
                isRunning = false;
            }
            AIManager.objAIManager.particleShotAtAIHand.Stop();
            // Forehand or backhand comes from the x gap between the player's target and the AI's
            // target. For example, 2 minus 5 gives -3, so a forehand plays. Mathf.Sign returns 1
            // for a zero gap, which picks backhand.
            var playercross = (mTarget.position.x - AIManager.objAIManager.mTarget.position.x);

            if (!AIManager.objAIManager.mAIHitOut)
            {
                if (Mathf.Sign(playercross) == -1.0f)
                {
                    UIGameManager.objUIGameManager.IncrementPlayerStats("forehandshots");
                    playerAnimatorController.SetTrigger("hitForeHand");
                }
                else
                {
                    UIGameManager.objUIGameManager.IncrementPlayerStats("backhandshots");
                    playerAnimatorController.SetTrigger("hitBackHand");
                }
                isPlayingNormal = false;
            }
        }

        // Power-shot swing animation, latched by shotOnInvestment. It is skipped when the AI
        // lofted, since the launch below then plays the smash trigger.
        if (!AIManager.objAIManager.mAIHitLoft)
        {
            if (isInvestmentEnable && !shotOnInvestment)
            {
                if (Vector3.Distance(this.transform.position, ShuttlecockManager.objShuttlecockManager.transform.position) < 6)
                {
                    shotOnInvestment = true;
                    var playercross = (mTarget.position.x - AIManager.objAIManager.mTarget.transform.position.x);
                    // This return exits Update for the whole frame, so the later blocks do not run
                    // while the flag is set.
                    if(isPlayerLeftShuttleOnService)return;
                    if (!AIManager.objAIManager.mAIHitOut)
                    {
                        if (Mathf.Sign(playercross) == -1.0f)
                        {
                            UIGameManager.objUIGameManager.IncrementPlayerStats("forehandshots");
                            playerAnimatorController.SetTrigger("hitForeHand");
                        }
                        else
                        {
                            UIGameManager.objUIGameManager.IncrementPlayerStats("backhandshots");
                            playerAnimatorController.SetTrigger("hitBackHand");
                        }
                    }
                }
            }
        }

        // A lofted AI shot gets a wider reach, 5 instead of 3, so the player can meet a high
        // shuttle after jumping.
        dis_BetweenPlayerAndBall = AIManager.objAIManager.mAIHitLoft ? 5f : 3f;
        // Power shot: on contact it resets the animator, picks a random in-court target, then
        // launches. SetRandomTargetsOnInvestment must precede SimulateShuttleCock so the launch
        // reads the new mTarget. isInvestmentEnable is cleared so it fires once.
        if (isInvestmentEnable)
        {
            if (Vector3.Distance(this.transform.position, ShuttlecockManager.objShuttlecockManager.transform.position) < dis_BetweenPlayerAndBall)
            {
                if(isPlayerLeftShuttleOnService)return;
                if (!AIManager.objAIManager.mAIHitOut)
                {
                    ResetTriggers();
                    m_bIsInvestmentGoingOn = true;
                    // Marks the point's last hitter for GamePlayManager before the shuttle flies.
                    GamePlayManager.objGamePlayManager.m_lastShotPlayedBy = GamePlayManager.LastShotPlayed.Player;
                    particleShotAtPlayerHandOnInvestment.gameObject.SetActive(true);
                    particleShotAtPlayerHandOnInvestment.Play();
                    particleShotAtPlayerHand.Stop();
                    ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(false);
                    AIAnimateTotarget = true;
                    ResetTriggers();
                    SetRandomTargetsOnInvestment();
                    isInvestmentEnable = false;
                    UIGameManager.objUIGameManager.m_winType = UIGameManager.WinType.Powershot;
                    AIManager.objAIManager.particleShotAtAIHand.Stop();
                    if (AIManager.objAIManager.mAIHitLoft)
                    {
                        playerAnimatorController.SetTrigger("canSmash");
                        UIGameManager.objUIGameManager.IncrementPlayerStats("smash");
                        // Both branches send a fixed 55 angle at power 100, regardless of the
                        // player's power stat.
                        ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(55, mTarget, 100f);
                    }
                    else
                    {
                        ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(55, mTarget, 100f);
                    }

                    // After any launch, protection can still shield the player, but
                    // protectionButtonClicked will not retarget the shot.
                    restricProtectionForPlayer = true;
                    SetPlayerTargetVisibility(true);
                    AIManager.objAIManager.SetAITargetVisibility(false);
                    
                    if (AudioManager.Instance)
                    {
                        AudioManager.Instance.PlayAudio(GameSounds.PowershotSound);
                    }
                }
            }
        }
        // While a serve is being powered by an investment, the AI is kept unable to hit and a
        // separate power shot cannot be armed; this repeats every frame the flag stays set.
        if (serviceOnInvestment){
            AIManager.objAIManager.isAIAbleToHit = false;
            isInvestmentEnable = false;
            SetPlayerTargetVisibility(true);
            AIManager.objAIManager.SetAITargetVisibility(false);
        }

        // Normal launch. It needs the arrival flag hasHit, a swipe that set isPlayerAbleToHit, and
        // the shuttle within the contact radius. hasHit is cleared first so a second frame in
        // range cannot fire again.
        if (AIManager.objAIManager.mAIHitOut == false){
            if (hasHit &&
                isPlayerAbleToHit &&
                Vector3.Distance(this.transform.position, ShuttlecockManager.objShuttlecockManager.transform.position) < dis_BetweenPlayerAndBall)
            {
                hasHit = false;
                float firingAngle = 55f;
                float power = 0;
                GamePlayManager.objGamePlayManager.m_lastShotPlayedBy = GamePlayManager.LastShotPlayed.Player;
                // "MISSED" hides the meter handle instead of playing the timing text.
                ShowTimingTextAnim(swipeText.text);
                // Only "Good Timing" (value 2) plays the splash and counts as a good shot for the
                // win type; every other timing resets it to None.
                if (mSlider.value == 2)
                {
                    splashAnimation();
                    mSlider.handleRect.gameObject.SetActive(true);
                    UIGameManager.objUIGameManager.m_winType  = UIGameManager.WinType.GoodShot;
                }
                else {
                    UIGameManager.objUIGameManager.m_winType = UIGameManager.WinType.None;
                }

                if (mPlayerHitLoft)
                {
                    // Angle ranges: a loft goes 70-75, a smash 40-45, and a normal shot 45-60.
                    // When the target or the player is within 6 of the net on z, the minimum rises
                    // to 50.
                    firingAngle = UnityEngine.Random.Range(70f, 75f);
                    // getPlayerPower gives 0.21 * power + 8.5, so power 60 launches at 21.1.
                    power = getPlayerPower();
                    UIGameManager.objUIGameManager.IncrementPlayerStats("loftshots");
                }
                else if (canSmash)
                {
                    firingAngle = UnityEngine.Random.Range(40f, 45f);
                    // A smash adds 20 to the launch power, so power 60 gives 21.1 + 20 = 41.1. It
                    // keeps the Smash win type only with good timing.
                    power = getPlayerPower() + 20f;
                    if (mSlider.value == 2)
                    {
                        UIGameManager.objUIGameManager.m_winType = UIGameManager.WinType.Smash;
                    }
                }
                else
                {
                    power = getPlayerPower();
                    // Example: with the net at z 0 and the target at z 4, 4 < 6 selects the
                    // narrower band.
                    if ((mTarget.transform.position.z - AIManager.objAIManager.mNet.transform.position.z) < 6f || (AIManager.objAIManager.mNet.transform.position.z - this.transform.position.z) < 6f)
                    {
                        firingAngle = UnityEngine.Random.Range(50f, 60f);
                    }
                    else
                    {
                        firingAngle = UnityEngine.Random.Range(45f, 60f);
                    }
                }
                // A net shot is aimed at mNetTarget on the net plane at angle 20, so it stops at
                // the net instead of reaching mTarget.
                if (hitOnNet)
                {
                    if (AudioManager.Instance)
                    {	
				        AudioManager.Instance.PlayAudio(GameSounds.ShotSound); 
                    }
                    // A net shot adds 10 to the power, so 21.1 becomes 31.1.
                    ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(20f, mNetTarget, power + 10);
                    isSwipe = false;
                    SetPlayerTargetVisibility(true);
                    AIManager.objAIManager.SetAITargetVisibility(false);
                }
                else
                {
                    ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(firingAngle, mTarget, power);
                    isSwipe = false;
                    SetPlayerTargetVisibility(true);
                    AIManager.objAIManager.SetAITargetVisibility(false);
                }

                restricProtectionForPlayer = true;

                // A real smash needs canSmash, set when the jump begins, and an AI loft. Clearing
                // the AI's loft flag and canSmash stops the next exchange from being treated as a
                // smash.
                if (canSmash && AIManager.objAIManager.mAIHitLoft)
                {
                    UIGameManager.objUIGameManager.IncrementPlayerStats("smash");
                    if (AudioManager.Instance)
                    {
				        AudioManager.Instance.PlayAudio(GameSounds.SmashSound); 
                    }
                    // A well-timed smash shows the hand particle and hides the trail; otherwise
                    // the trail stays on.
                    if (mSlider.value == 2)
                    {
                        mSlider.handleRect.gameObject.SetActive(true);
                        particleShotAtPlayerHand.Play();
                        particleShotAtPlayerHandOnInvestment.gameObject.SetActive(false);
                        particleShotAtPlayerHandOnInvestment.Stop();
                        ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(false);
                    }
                    else
                    {
                        particleShotAtPlayerHand.Stop();
                        particleShotAtPlayerHandOnInvestment.gameObject.SetActive(false);
                        particleShotAtPlayerHandOnInvestment.Stop();
                        ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(true);
                    }
                    playerAnimatorController.SetTrigger("canSmash");
                    AIManager.objAIManager.mAIHitLoft = false;
                    canSmash = false;
                }
                else
                {
                    if (!hitOnNet){
                        if (AudioManager.Instance)
                        {	
				            AudioManager.Instance.PlayAudio(GameSounds.ShotSound); 
                        }
                    } 
                    // playerTakeShot makes AnimatePlayer walk back to marker 3. After a net shot
                    // the player stays where they are.
                    playerTakeShot = !hitOnNet;
                    ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(true);
                }
                AIManager.objAIManager.aITakeShot = false;
                mPlayerJump = false;

                // After an out shot the AI may not return it, and runs toward the landing point
                // only when it is not a net shot. An in-court shot lets the AI hit and run.
                if (mPlayerHitOut)
                {
                    if (hitOnNet)
                    {
                        AIAnimateTotarget = false;
                    }
                    else
                    {
                        AIAnimateTotarget = true;
                    }
                    AIManager.objAIManager.isAIAbleToHit = false;
                }
                else
                {
                    AIManager.objAIManager.isAIAbleToHit = true;
                    AIAnimateTotarget = true;
                }
                // Trail colour and statistics are keyed by the timing label, for example "Good
                // Timing".
                ShuttlecockManager.objShuttlecockManager.SetTrailRendererColor(swipeText.text);
                UIGameManager.objUIGameManager.IncrementPlayerStats(swipeText.text);
                isPlayerAbleToHit = false;
                // Clears the jump flag on the Animator 0.1 s later, after the shot animation has
                // started.
                Invoke("ResetJump", 0.1f);
            }
        }
    }

    /// <summary>
    /// Any label other than "MISSED" plays the timing animation.
    /// </summary>
    public void ShowTimingTextAnim(string text){
        if(text != "MISSED"){
            m_TimingText.StartAnimation(text);
        }else{
            mSlider.handleRect.gameObject.SetActive(false);
        }
    }

    void splashAnimation()
    {
        mSplashAnim.setSplashPostion(mHittngPoint);
        mSplashAnim.playSplashAnim("Normal");
    }
   

    void ResetJump()
    {
        playerAnimatorController.SetBool("canJump", false);
    }

    /// <summary>
    /// Three movement phases run from this frame call. playerTakeShot walks the player back to
    /// marker 3. AIManager's playerAnimateTotarget runs the player to the AI's landing point.
    /// mPlayerJump and mPlayerResetJump raise and lower the player for a smash.
    /// </summary>
    void AnimatePlayer()
    {
        if (playerTakeShot)
        {
            // Speed comes from getPlayerAgilityValue, agility / 15 + 6.5 units per second, so
            // agility 60 moves at 10.5.
            transform.position = Vector3.MoveTowards(transform.position, mPlayerPositionSides[3].transform.position, Time.deltaTime * getPlayerAgilityValue());
            if (!isRunning)
            {
                playerAnimatorController.SetBool("canRun", true);
                isRunning = true;
            }
            if (Vector3.Distance(transform.position, mPlayerPositionSides[3].transform.position) < 0.1f)
            {
                if (isRunning)
                {
                    playerAnimatorController.SetBool("canRun", false);
                    isRunning = false;
                }
                playerTakeShot = false;
            }
        }
        // A new AI shot takes priority: walking home is cancelled and the player runs toward the
        // AI's target.
        if (AIManager.objAIManager.playerAnimateTotarget)
        {
            playerTakeShot = false;
            if (!isRunning)
            {
                playerAnimatorController.SetBool("canRun", true);
                isRunning = true;
            }
            Vector3 playerTarget;
            // The stand point is offset by one unit on z from the landing point: -1 for a loft, +1
            // otherwise, so the player is not on top of the shuttle.
            if (AIManager.objAIManager.mAIHitLoft)
            {
                playerTarget = new Vector3(
                    AIManager.objAIManager.mTarget.transform.position.x,
                    AIManager.objAIManager.mTarget.transform.position.y,
                    AIManager.objAIManager.mTarget.transform.position.z - 1f);
            }
            else
            {
                playerTarget = new Vector3(
                    AIManager.objAIManager.mTarget.transform.position.x,
                    AIManager.objAIManager.mTarget.transform.position.y,
                    AIManager.objAIManager.mTarget.transform.position.z + 1f);
            }
            // When the AI hits out, the chase stops at the court edge. Target x at or beyond
            // marker 2 clamps to marker 2's x, at or below marker 4's x clamps to marker 4's. A
            // front-out instead uses marker 4's z.
            if (AIManager.objAIManager.mAIHitOut)
            {
                if (AIManager.objAIManager.mTarget.transform.position.x >= mPlayerPositionSides[2].transform.position.x && !AIManager.objAIManager.mAIHitFronOut)
                {
                    playerTarget = new Vector3(
                        mPlayerPositionSides[2].transform.position.x,
                        AIManager.objAIManager.mTarget.transform.position.y,
                        AIManager.objAIManager.mTarget.transform.position.z + 1f);
                }
                else if (AIManager.objAIManager.mTarget.transform.position.x <= mPlayerPositionSides[4].transform.position.x && !AIManager.objAIManager.mAIHitFronOut)
                {
                    playerTarget = new Vector3(
                        mPlayerPositionSides[4].transform.position.x,
                        AIManager.objAIManager.mTarget.transform.position.y,
                        AIManager.objAIManager.mTarget.transform.position.z + 1f);
                }
                else if (AIManager.objAIManager.mAIHitFronOut == true)
                {
                    playerTarget = new Vector3(
                        AIManager.objAIManager.mTarget.transform.position.x,
                        AIManager.objAIManager.mTarget.transform.position.y,
                        mPlayerPositionSides[4].transform.position.z);
                }
            }
           
            transform.position = Vector3.MoveTowards(transform.position, playerTarget, Time.deltaTime * getPlayerAgilityValue());

            // Arrival within 0.5 units arms the shot: hasHit is set either way, a loft adds a
            // jump, and anything else starts the normal swing. Clearing AIManager's flag makes
            // this happen once per AI shot.
            if (Vector3.Distance(transform.position, playerTarget) < 0.5f)
            {
                if (isRunning)
                {
                    playerAnimatorController.SetBool("canRun", false);
                    isRunning = false;
                }
                if (AIManager.objAIManager.mAIHitLoft)
                {
                    mPlayerJump = true;
                    isPlayingNormal = false;
                    hasHit = true;
                }
                else
                {
                    mPlayerJump = false;
                    isPlayingNormal = true;
                    hasHit = true;
                }
                AIManager.objAIManager.playerAnimateTotarget = false;
            }
        }

        // The jump starts once the shuttle is within 12 units. Its first frame stops running, sets
        // the Animator jump and enables canSmash, and the player then rises 5 units per second.
        if (mPlayerJump && Vector3.Distance(transform.position, ShuttlecockManager.objShuttlecockManager.transform.position) < 12f)
        {
            if (!hasJump)
            {
                if (isRunning)
                {
                    playerAnimatorController.SetBool("canRun", false);
                    isRunning = false;
                }
                playerAnimatorController.SetBool("canJump", true);
                hasJump = true;
                canSmash = true;
            }
            transform.Translate(Vector3.up * Time.deltaTime * 5f, Space.World);
            // Rising stops at y -11 or when the shuttle is 6 units or less above the player. From
            // ground the first limit takes about 1.96 / 5 = 0.39 s.
            if (transform.position.y >= mPlayerJumpHeight || ShuttlecockManager.objShuttlecockManager.transform.position.y - transform.position.y<=6f)
            {
                mPlayerJump = false;
                mPlayerResetJump = true;
                if (hasJump)
                {
                    hasJump = false;
                }
            }
        }
        if (mPlayerResetJump)
        {
            // Descends at 6 units per second to the grounded y of -12.963. The player then walks
            // home only if a shot was armed and it was not a net shot.
            transform.Translate(Vector3.down * Time.deltaTime * 6f, Space.World);
            if (transform.position.y <= -12.963f)
            {
                mPlayerResetJump = false;
                if (hitOnNet)
                {
                    playerTakeShot = false;
                }
                else if (isPlayerAbleToHit)
                {
                    playerTakeShot = true;
                }
            }
        }
    }

    /// <summary>
    /// Ignored while the game is paused with timeScale 0. Serving takes priority; otherwise a swipe
    /// counts only while isSwipe is set.
    /// </summary>
    void HandleSwipe(PlayerSwipeDirection side)
    {
        if (Time.timeScale == 0f)return;
        if (isPlayerServing)
        {
            isPlayerLeftShuttleOnService = true;
            // The service animation starts now and the launch runs 0.5 s later through
            // playerService, which reads ServiceDirectionSide.
            if (side == PlayerSwipeDirection.Left)
            {
                ServiceDirectionSide = "Left";
                playerAnimatorController.SetTrigger("canService");
                Invoke("playerService", 0.5f);
            }
            else if (side == PlayerSwipeDirection.Right)
            {
                ServiceDirectionSide = "Right";
                playerAnimatorController.SetTrigger("canService");
                Invoke("playerService", 0.5f);
            }

            // Foul rule: standing at a higher x than marker 3 and serving Right, or at a lower x
            // and serving Left. playerService applies the same test when placing the target.
            if (mPlayerPositionSides[3].transform.position.x < transform.position.x && ServiceDirectionSide == "Right")
            {
                playerFoul = true;
            }
            if (mPlayerPositionSides[3].transform.position.x > transform.position.x && ServiceDirectionSide == "Left")
            {
                playerFoul = true;
            }
            if (isAutoServiceForTrailRenderer)
            {
                ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(false);
            }
            else
            {
                ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(true);
            }
            // Serving ends immediately and the service slider is stopped. Its timing label, read
            // after stopping, colours the trail.
            isPlayerServing = false;
            mServiceSlider.StopAndHideServiceSlider();
            string timinig = mServiceSlider.GetServeTiming();
            ShuttlecockManager.objShuttlecockManager.SetTrailRendererColor(timinig);
        }
        else if (isSwipe)
        {
            // A rally swipe counts only when the AI's last shot is in; an out shot leaves the
            // player unable to hit.
            if (AIManager.objAIManager.mAIHitOut)
            {
                isPlayerAbleToHit = false;
            }
            else
            {
                isPlayerAbleToHit = true;
            }
            if (isPlayerAbleToHit)
            {
                // Timing is graded first because mSlider.value, set by checkSwipe, feeds every
                // accuracy roll below.
                checkSwipe();
                if (side == PlayerSwipeDirection.Left)
                {
                    // A true roll here is a mistake: a short swipe goes into the net and a long
                    // one goes out. With the 360 threshold, a distance of 200 is short and 500
                    // long.
                    if (getPlayerAccuracyProbability())
                    {
                        if (SwipeHandler.instance.getSwipeDistance() <= minSwipeDistance)
                        {
                            SetTargetOut(TargetOutPositions.NetLeft);
                        }
                        else
                        {
                            SetTargetOut(TargetOutPositions.Left);
                        }
                    }
                    else
                    {
                        // A second true roll turns the shot into a loft, unless the AI lofted.
                        // Otherwise swipe length picks the near or far band.
                        if (SwipeHandler.instance.getSwipeDistance() <= minSwipeDistance)
                        {
                            if (getPlayerAccuracyProbability())
                            {
                                if (!AIManager.objAIManager.mAIHitLoft)
                                {
                                    mPlayerHitLoft = true;
                                    SetTargetPosition(TargetPostions.isLoftLeft);
                                }
                                else
                                {
                                    SetTargetPosition(TargetPostions.LeftNear);
                                }
                            }
                            else
                            {
                                SetTargetPosition(TargetPostions.LeftNear);
                            }
                        }
                        else
                        {
                            if (getPlayerAccuracyProbability())
                            {
                                if (!AIManager.objAIManager.mAIHitLoft)
                                {
                                    mPlayerHitLoft = true;
                                    SetTargetPosition(TargetPostions.isLoftLeft);

                                }
                                else
                                {
                                    SetTargetPosition(TargetPostions.LeftFar);
                                }
                            }
                            else
                            {
                                SetTargetPosition(TargetPostions.LeftFar);
                            }
                        }
                    }
                }
                else if (side == PlayerSwipeDirection.Right)
                {
                    if (getPlayerAccuracyProbability())
                    {
                        // Right swipes are tested against the negated threshold. With 360, a
                        // distance of -200 takes the short branch and -500 the long one.
                        if (SwipeHandler.instance.getSwipeDistance() >= -minSwipeDistance)
                        {
                            SetTargetOut(TargetOutPositions.NetRight);
                        }
                        else
                        {
                            SetTargetOut(TargetOutPositions.Right);
                        }
                    }
                    else
                    {
                        if (SwipeHandler.instance.getSwipeDistance() >= -minSwipeDistance)
                        {
                            if (getPlayerAccuracyProbability())
                            {
                                if (!AIManager.objAIManager.mAIHitLoft)
                                {
                                    mPlayerHitLoft = true;
                                    SetTargetPosition(TargetPostions.isLoftRight);
                                }
                                else
                                {
                                    SetTargetPosition(TargetPostions.RightNear);
                                }
                            }
                            else
                            {
                                SetTargetPosition(TargetPostions.RightNear);
                            }
                        }
                        else
                        {
                            if (getPlayerAccuracyProbability())
                            {
                                if (!AIManager.objAIManager.mAIHitLoft)
                                {
                                    mPlayerHitLoft = true;
                                    SetTargetPosition(TargetPostions.isLoftRight);
                                }
                                else
                                {
                                    SetTargetPosition(TargetPostions.RightFar);
                                }
                            }
                            else
                            {
                                SetTargetPosition(TargetPostions.RightFar);
                            }
                        }
                    }
                }
               ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(true);
            }
        }
    }

    /// <summary>
    /// Called with the AI's chosen side. The player is put on the ground 2 units either side of
    /// marker 3 to serve, and mTarget is preset to the diagonal service box. A receiver is placed 2
    /// units inside marker 2 or marker 0, keeping its current y.
    /// </summary>
    public void setPlayerPosition(bool isAIpositionLeft)
    {
        // first AI will select a side
        mPlayerJump = false;
        mPlayerResetJump = false;
        if (isPlayerServing)
        {
            if (!isAIpositionLeft)
            {
                transform.position = new Vector3(mPlayerPositionSides[3].transform.position.x + 2f, -12.963f, mPlayerPositionSides[3].transform.position.z);
                SetTargetPosition(TargetPostions.ServiceLeft);
            }
            if (isAIpositionLeft)
            {
                transform.position = new Vector3(mPlayerPositionSides[3].transform.position.x - 2f, -12.963f, mPlayerPositionSides[3].transform.position.z);
                SetTargetPosition(TargetPostions.ServiceRight);
            }
        }else{
            if (isAIpositionLeft)
            {
                transform.position = new Vector3(mPlayerPositionSides[2].transform.position.x - 2f, transform.position.y, mPlayerPositionSides[3].transform.position.z);
            }
            if (!isAIpositionLeft)
            {
                transform.position = new Vector3(mPlayerPositionSides[0].transform.position.x + 2f, transform.position.y, mPlayerPositionSides[3].transform.position.z);
            }
        }
    }

    /// <summary>
    /// The shuttle is placed 1 unit ahead of the player on z, at y -10.72. The service slider
    /// starts here and HandleSwipe stops it on the serve swipe.
    /// </summary>
    public void setShuttlePosition()
    {
        ShuttlecockManager.objShuttlecockManager.transform.position = new Vector3(transform.position.x, -10.72f, transform.position.z + 1.0f);
        mServiceSlider.ShowServiceSlider();

        mServiceSlider.StartSliding();
    }

    /// <summary>
    /// Clears the net and out flags, then draws x and z uniformly between AI court markers. Near
    /// and far bands split on z at marker 3; the right and left bands split on x at the AI's own
    /// target.
    /// </summary>
    public void SetTargetPosition(TargetPostions side)
    {
        hitOnNet = false;
        mPlayerHitOut = false;
        if (side == TargetPostions.ServiceRight)
        {
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[1].transform.position.x, AIManager.objAIManager.mAIPositionSides[2].transform.position.x),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[6].transform.position.z, AIManager.objAIManager.mAIPositionSides[0].transform.position.z));
        }
        else if (side == TargetPostions.ServiceLeft)
        {
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[0].transform.position.x,AIManager.objAIManager.mAIPositionSides[1].transform.position.x),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[6].transform.position.z, AIManager.objAIManager.mAIPositionSides[0].transform.position.z));
        }
        else if (side == TargetPostions.RightFar)
        {
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mTarget.transform.position.x, AIManager.objAIManager.mAIPositionSides[2].transform.position.x),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[6].transform.position.z, AIManager.objAIManager.mAIPositionSides[3].transform.position.z));
        }
        else if (side == TargetPostions.RightNear)
        {
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mTarget.transform.position.x, AIManager.objAIManager.mAIPositionSides[2].transform.position.x),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[3].transform.position.z, AIManager.objAIManager.mAIPositionSides[2].transform.position.z));
        }
        else if (side == TargetPostions.LeftFar)
        {
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[0].transform.position.x, AIManager.objAIManager.mTarget.transform.position.x),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[6].transform.position.z, AIManager.objAIManager.mAIPositionSides[3].transform.position.z));
        }
        else if (side == TargetPostions.LeftNear)
        {
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[0].transform.position.x, AIManager.objAIManager.mTarget.transform.position.x),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[3].transform.position.z, AIManager.objAIManager.mAIPositionSides[2].transform.position.z));
        }
        else if (side == TargetPostions.isLoftRight)
        {
            mPlayerHitLoft = true;
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mTarget.transform.position.x, AIManager.objAIManager.mAIPositionSides[2].transform.position.x),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[3].transform.position.z, AIManager.objAIManager.mAIPositionSides[6].transform.position.z));
        }
        else if (side == TargetPostions.isLoftLeft)
        {
            mPlayerHitLoft = true;
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[0].transform.position.x, AIManager.objAIManager.mTarget.transform.position.x),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[3].transform.position.z, AIManager.objAIManager.mAIPositionSides[6].transform.position.z));
        }
        mPlayerHitOut = false;
        
    }

    /// <summary>
    /// Grades the swipe by the fraction of the shuttle's flight already elapsed. Bands: under 30%
    /// Very Early, 30-60 Early, 60-80 Good, 80-90 Late, 90 and over Very Late. Example: 1.4 s into
    /// a 2.0 s flight is 70%, so slider value 2. On an exact boundary such as 60%, the earlier band
    /// wins.
    /// </summary>
    void checkSwipe()
    {
        flight_duration = ShuttlecockManager.objShuttlecockManager.getFlightDuration();
        elapse_time = ShuttlecockManager.objShuttlecockManager.getElapsetime();
        if (elapse_time < flight_duration * .3f)
        {
            swipeText.text = "Very Early";
            mSlider.value = 0;
            mSlider.handleRect.gameObject.SetActive(true);
        }
        else if (elapse_time >= flight_duration * 0.3f && elapse_time <= flight_duration * 0.6f)
        {
            swipeText.text = "Early";
            mSlider.value = 1;
            mSlider.handleRect.gameObject.SetActive(true);
        }
        else if (elapse_time >= flight_duration * 0.6f && elapse_time <= flight_duration * 0.8f)
        {
            swipeText.text = "Good Timing";
            mSlider.value = 2;
            mSlider.handleRect.gameObject.SetActive(true);
        }
        else if (elapse_time >= flight_duration * 0.8f && elapse_time <= flight_duration * 0.9f)
        {
            swipeText.text = "Late";
            mSlider.value = 3;
            mSlider.handleRect.gameObject.SetActive(true);
        }
        else if (elapse_time >= flight_duration * 0.9f)
        {
            swipeText.text = "Very Late";
            mSlider.value = 4;
            mSlider.handleRect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Every out target sets mPlayerHitOut and stops the AI's run animation. Side outs land 1 to 4
    /// units beyond marker 2 or marker 0 on x, and 1.5 to 3.5 units past marker 6 on z.
    /// </summary>
    void SetTargetOut(TargetOutPositions side)
    {
        mPlayerHitOut = true;
        AIManager.objAIManager.StopRunAnim();
        if (side == TargetOutPositions.Right)
        {
            UIGameManager.objUIGameManager.IncrementPlayerStats("outshots");
            hitOnNet = false;
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[2].transform.position.x + 1, AIManager.objAIManager.mAIPositionSides[2].transform.position.x + 4),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[6].transform.position.z + 1.5f, AIManager.objAIManager.mAIPositionSides[6].transform.position.z + 3.5f));

        }
        else if (side == TargetOutPositions.Left)
        {
            hitOnNet = false;
            UIGameManager.objUIGameManager.IncrementPlayerStats("outshots");
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[0].transform.position.x - 1, AIManager.objAIManager.mAIPositionSides[0].transform.position.x - 4),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[6].transform.position.z + 1.5f, AIManager.objAIManager.mAIPositionSides[6].transform.position.z + 3.5f));
        }
        else if (side == TargetOutPositions.Front)
        {
            hitOnNet = false;
            UIGameManager.objUIGameManager.IncrementPlayerStats("outshots");
            mTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[4].transform.position.x, AIManager.objAIManager.mAIPositionSides[6].transform.position.x),
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[4].transform.position.z + 1.5f, AIManager.objAIManager.mAIPositionSides[6].transform.position.z + 3.5f));
        }
        else if (side == TargetOutPositions.NetRight)
        {
            // Net shots put mNetTarget on the net plane, with y at least 0.2 inside its upper and
            // lower bounds. mTarget is aligned to the same x so the aim marker matches.
            Debug.LogWarning("Gonna hit the net");
            hitOnNet = true;
            UIGameManager.objUIGameManager.IncrementPlayerStats("netshots");
            AIAnimateTotarget = false;
            mNetTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(AIManager.objAIManager.mTarget.transform.position.x, mNetTargetPoints[2].transform.position.x),
                UnityEngine.Random.Range(mNetTargetPoints[1].transform.position.y + 0.2f, mNetTargetPoints[0].transform.position.y - 0.2f),
                mNetTargetPoints[1].transform.position.z);
            mTarget.transform.position = new Vector3(
                mNetTarget.transform.position.x,
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[3].transform.position.z, AIManager.objAIManager.mAIPositionSides[2].transform.position.z));
        }
        else if (side == TargetOutPositions.NetLeft)
        {
            Debug.LogWarning("Gonna hit the net");
            AIAnimateTotarget = false;
            hitOnNet = true;
            UIGameManager.objUIGameManager.IncrementPlayerStats("netshots");
            mNetTarget.transform.position = new Vector3(
                UnityEngine.Random.Range(mNetTargetPoints[0].transform.position.x, AIManager.objAIManager.mTarget.transform.position.x),
                UnityEngine.Random.Range(mNetTargetPoints[1].transform.position.y + 0.2f, mNetTargetPoints[0].transform.position.y - 0.2f),
                mNetTargetPoints[1].transform.position.z);
            mTarget.transform.position = new Vector3(
                mNetTarget.transform.position.x,
                mTarget.transform.position.y,
                UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[3].transform.position.z, AIManager.objAIManager.mAIPositionSides[2].transform.position.z));
        }
    }

    /// <summary>
    /// Runs 0.5 s after the serve swipe. A wrong-way serve is a foul: the shuttle is sent to the
    /// same-side box and the AI neither runs nor may hit. A correct serve uses the mTarget preset
    /// by setPlayerPosition and hands the rally to the AI.
    /// </summary>
    void playerService()
    {
        if (mPlayerPositionSides[3].transform.position.x < transform.position.x)
        {
            if (ServiceDirectionSide == "Right")
            {
                mTarget.transform.position = new Vector3(
                    UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[1].transform.position.x, AIManager.objAIManager.mAIPositionSides[2].transform.position.x),
                    mTarget.transform.position.y,
                    UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[6].transform.position.z, AIManager.objAIManager.mAIPositionSides[3].transform.position.z));

                AIAnimateTotarget = false;
                playerFoul = true;
            }
            else
            {
                playerTakeShot = true;
                AIAnimateTotarget = true;
                AIManager.objAIManager.isAIAbleToHit = true;
            }
            // An investment serve launches at a fixed power of 100, and a manual serve uses
            // getPlayerPower. The angle is 55 in both.
            if (isAutoServiceForTrailRenderer)
            {
                ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(55, mTarget, 100f);
            }
            else
            {
                ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(55, mTarget, getPlayerPower());
            }
            isPlayerServing = false;
            restricProtectionForPlayer = true;
            SetPlayerTargetVisibility(true);
            AIManager.objAIManager.SetAITargetVisibility(false);
        }
        // If the player's x equals marker 3's exactly, neither branch runs and no launch happens.
        // The sound and flag resets below still run.
        if (mPlayerPositionSides[3].transform.position.x > transform.position.x)
        {
            if (ServiceDirectionSide == "Left")
            {
                AIAnimateTotarget = false;
                mTarget.transform.position = new Vector3(
                    UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[0].transform.position.x, AIManager.objAIManager.mAIPositionSides[1].transform.position.x),
                    mTarget.transform.position.y,
                    UnityEngine.Random.Range(AIManager.objAIManager.mAIPositionSides[6].transform.position.z, AIManager.objAIManager.mAIPositionSides[3].transform.position.z));
                playerFoul = true;
            }
            else
            {
                AIAnimateTotarget = true;
                playerTakeShot = true;
                AIManager.objAIManager.isAIAbleToHit = true;
            }
            if (isAutoServiceForTrailRenderer)
            {
                ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(55, mTarget, 100f);
            }
            else
            {
                ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(55, mTarget, getPlayerPower());
            }    
            isPlayerServing = false;
            restricProtectionForPlayer = true;
            SetPlayerTargetVisibility(true);
            AIManager.objAIManager.SetAITargetVisibility(false);
        }
        if (AudioManager.Instance)
        {	
            AudioManager.Instance.PlayAudio(GameSounds.ShotSound); 
        }
        // Whatever happened above, the serve state is cleared, the shuttle shown, the camera told
        // to follow and the player recorded as last hitter.
        isPlayerServing = false;
        isAutoServiceForTrailRenderer = false;
        ShuttlecockManager.objShuttlecockManager.EnableShuttleVisibility(true);
        isFollowCamera = true;
        GamePlayManager.objGamePlayManager.m_lastShotPlayedBy = GamePlayManager.LastShotPlayed.Player;
    }

    /// <summary>
    /// Both popups paused the game when shown, so closing either one resumes it.
    /// </summary>
    private void OnMaxHealthUserPopupClosed() {
        m_maxHealthUserPopup.HidePopup();
        Time.timeScale = 1f;
    }

    private void OnHealthPerMatchPopupClosed() {
        m_healthPerMatchFinished.HidePopup();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Adds 10 to each attribute, capped at 90, up to three times a match. The all-maxed check
    /// comes before the use counter, so a maxed player sees that popup without using one of the
    /// three. The fourth press latches _isHeartUsed and shows the per-match popup without charging.
    /// </summary>
    public void healthButtonClicked()
    {
        if (heartRemaining > 0)
        {
            if (!_isHeartUsed)
            {
                float incValueAccuracy = mPlayerAccuracy + 10f;
                float incValueAgility = mPlayerAgility + 10f;
                float incValuePower = mPlayerPower + 10f;

                if (mPlayerAccuracy >= maxAttributesLimit
                    && mPlayerAgility >= maxAttributesLimit
                    && mPlayerPower >= maxAttributesLimit)
                {
                    Time.timeScale = 0f;
                    m_maxHealthUserPopup.ShowPopup();
                    return;
                }
                // The counter goes 0 to 1, 2 and 3 over three uses; at 3 the next press falls into
                // the else branch.
                if (heartButtonUsedCounter < maxHeathButtonUse)
                {
                    heartButtonUsedCounter++;
                }
                else
                {
                    _isHeartUsed = true;
                    Time.timeScale = 0f;
                    m_healthPerMatchFinished.ShowPopup();
                    return;
                }

                // GameConfig owns the persistent count when present; otherwise the local count is
                // reduced by one.
                if (GameConfig.Instance){
                    GameConfig.Instance.OnHealthUsed();
                    heartRemaining = GameConfig.Instance.CurrentHealthCounter;
                }else{
                    heartRemaining--;
                }

                heartCounterBtn.GetComponentInChildren<Text>().text = heartRemaining.ToString();
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);
                }

                foreach (RotateImageConstant rotImage in m_lstPowerUpsGlow){
                    rotImage.StartRotation();
                }

                UIGameManager.objUIGameManager.IncrementPlayerStats("healthused");

                // Attributes below 90 rise by 10 but stop at 90, while attributes at or above 90
                // keep their value. Example: 85 becomes 90, and 92 stays 92.
                if (mPlayerAccuracy < 90f)
                {
                    incValueAccuracy = incValueAccuracy > 90 ? 90 : incValueAccuracy;
                }
                else
                {
                    incValueAccuracy = mPlayerAccuracy;
                }

                if (mPlayerAgility < 90f)
                {
                    incValueAgility = incValueAgility > 90 ? 90 : incValueAgility;
                }
                else
                {
                    incValueAgility = mPlayerAgility;
                }

                if (mPlayerPower < 90f)
                {
                    incValuePower = incValuePower > 90 ? 90 : incValuePower;
                }
                else
                {
                    incValuePower = mPlayerPower;
                }

                mPlayerAccuracy = incValueAccuracy;
                accuracySlider.IncreaseSecondaryValueTo(mPlayerAccuracy, true, false, true);
                mPlayerAgility = incValueAgility;
                agilitySlider.IncreaseSecondaryValueTo(mPlayerAgility, true, false, true);
                mPlayerPower = incValuePower;
                powerSlider.IncreaseSecondaryValueTo(mPlayerPower, true, false, true);

                m_healthGlow.SetActive(true);
                m_attributePanelGlow.SetActive(true);
                StopCoroutine(HideHealthGlow());
                StartCoroutine(HideHealthGlow());

                // Keeps the protection restore from undoing the health boost.
                currentAgility = mPlayerAgility;

                if (heartRemaining <= 0)
                {
                    heartCounterBtn.GetComponentInChildren<Text>().text = "+";
                }
            }
            else
            {
                Time.timeScale = 0f;
                m_healthPerMatchFinished.ShowPopup();
            }
        }
        else{
            UIGameManager.objUIGameManager.ShowPowerupsScreen();
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so while a popup has timeScale at 0 the glows stay on
    /// until play resumes.
    /// </summary>
    IEnumerator HideHealthGlow(){
        yield return new WaitForSeconds(2.0f);
        m_healthGlow.SetActive(false);
        m_attributePanelGlow.SetActive(false);

        StopCoroutine(HideHealthGlow());
    }

    /// <summary>
    /// Enabling is refused after the per-match limit. Disabling with no hearts left instead makes
    /// the buttons interactable, so tapping the "+" still reaches the power-ups screen. Example:
    /// heartRemaining 0 with EnableHeartButton(false) leaves both buttons enabled.
    /// </summary>
    public void EnableHeartButton(bool enable)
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
            if (!enable && (heartRemaining <= 0))
            {
                heartButton.interactable = !enable;
                heartCounterBtn.interactable = !enable;
            }
            else {
                heartButton.interactable = enable;
                heartCounterBtn.interactable = enable;
            }
        }
    }
    /// <summary>
    /// Same pattern as the heart button. Enabling is refused while a power shot is armed, and
    /// disabling with none left keeps the "+" tappable.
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
            if (!enable && (investmentRemaining <= 0))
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
    /// Same pattern again: enabling is refused once protection was used this rally, and an empty
    /// stock keeps the "+" tappable.
    /// </summary>
    public void enableProtectionbutton(bool enable)
    {
        if (enable)
        {
            if (!isProtectionUsed)
            {
                protectionButton.interactable = enable;
                protectionCount.interactable = enable;
            }
        }
        else
        {
            if (!enable && (protectionsRemaining <= 0))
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
    /// During a serve it flags serviceOnInvestment before playAutoService, which branches on that
    /// flag, and launches at once. Otherwise it arms isInvestmentEnable for Update to fire at the
    /// next contact. Either way one use is charged and all three power-up buttons are disabled.
    /// </summary>
    public void investmentButtonClick()
    {
        if(investmentRemaining> 0){
            if (isPlayerServing)
            {
                serviceOnInvestment = true;
                playAutoService();
                UIGameManager.objUIGameManager.m_winType = UIGameManager.WinType.Powershot;
            }
            else{
                isInvestmentEnable = true;
                Debug.LogWarning("PlayerTakeShot == false :: isInvestmentEnable = true");
            }
            if (AudioManager.Instance)
            {
                AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);
            }

            UIGameManager.objUIGameManager.IncrementPlayerStats("investmentused");
            if (GameConfig.Instance){
                GameConfig.Instance.OnInvestmentUsed();
                investmentRemaining = GameConfig.Instance.CurrentInvestmentCounter;
            }else{
                investmentRemaining--;
            }

            investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();
            enableProtectionbutton(false);
            enableInvestmentButton(false);
            EnableHeartButton(false);

            m_investmentGlow.SetActive(true);

            if (investmentRemaining <= 0)
            {
                investmentCountButton.GetComponentInChildren<Text>().text = "+";
            }
        }else{
            UIGameManager.objUIGameManager.ShowPowerupsScreen();
        }
    }

    /// <summary>
    /// The use is charged and every power-up button disabled before the foul check, so protection
    /// pressed after a service foul costs a use with no shield. Otherwise the sliders are maxed and
    /// protectionButtonClicked applies the effect.
    /// </summary>
    public void onProtectionButtonClicked()
    {
        if (protectionsRemaining > 0){
            if (AudioManager.Instance)
            {
                AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);
            }

            if (GameConfig.Instance){
                GameConfig.Instance.OnProtectionUsed();
                protectionsRemaining = GameConfig.Instance.CurrentProtectionCounter;
            }else{
                protectionsRemaining--;
            }
            
            UIGameManager.objUIGameManager.IncrementPlayerStats("protectionused");

            _canHeartBeUsed = false;
            EnableHeartButton(false);
            enableProtectionbutton(false);
            enableInvestmentButton(false);
            protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();

            m_protectionGlow.SetActive(true);

            if (protectionsRemaining <= 0)
            {
                protectionCount.GetComponentInChildren<Text>().text = "+";
            }
            if (playerFoul)
            {
                return;
            }

            accuracySlider.setSecondaryToMax(true, false);
            agilitySlider.setSecondaryToMax(true, false);
            powerSlider.setSecondaryToMax(true, false);
            protectionButtonClicked();

            foreach (RotateImageConstant rotImage in m_lstPowerUpsGlow){
                rotImage.StartRotation();
            }
        }
        else{
            UIGameManager.objUIGameManager.ShowPowerupsScreen();
        }
    }

    /// <summary>
    /// Re-reads the three counts from GameConfig when present and redraws the labels; without
    /// GameConfig the local counts are only redrawn. Once protection was used, the heart button is
    /// passed through EnableHeartButton(false).
    /// </summary>
    public void UpdatePowerupsCounters()
    {
        if (GameConfig.Instance){
            heartRemaining = GameConfig.Instance.CurrentHealthCounter;
        }
        heartCounterBtn.GetComponentInChildren<Text>().text = heartRemaining.ToString();
        if (heartRemaining <= 0)
        {
            heartCounterBtn.GetComponentInChildren<Text>().text = "+";
        }

        if (isProtectionUsed)
        {
            EnableHeartButton(false);
        }

        if (GameConfig.Instance){
            protectionsRemaining = GameConfig.Instance.CurrentProtectionCounter;
        }

        protectionCount.GetComponentInChildren<Text>().text = protectionsRemaining.ToString();

        if (protectionsRemaining <= 0)
        {
            protectionCount.GetComponentInChildren<Text>().text = "+";
        }

        if (GameConfig.Instance){
            investmentRemaining = GameConfig.Instance.CurrentInvestmentCounter;
        }

        investmentCountButton.GetComponentInChildren<Text>().text = investmentRemaining.ToString();

        if (investmentRemaining <= 0)
        {
            investmentCountButton.GetComponentInChildren<Text>().text = "+";
        }
    }

    /// <summary>
    /// Undoes protection: the shield goes off, agility returns to the currentAgility snapshot and
    /// the sliders revert. The shared glow stops only if health was not used, because health also
    /// started it.
    /// </summary>
    public void onProtectionUseComplete()
    {
        _canHeartBeUsed = true;
        enableShieldOnPlayer(false);
        resetPlayerAgility();
        accuracySlider.ResetToPrevious();
        agilitySlider.ResetToPrevious();
        powerSlider.ResetToPrevious();

        m_protectionGlow.SetActive(false);

        if (heartButtonUsedCounter == 0)
        {
            foreach (RotateImageConstant rotImage in m_lstPowerUpsGlow){
                rotImage.StopRotation();
            }
        }
    }

    /// <summary>
    /// Runs once per rally until ResetCanHit clears hitProtection. It forces agility to 90, marks
    /// the shot as "Good Timing" with slider 2, and lets the player hit. While serving it
    /// auto-serves; otherwise it retargets, unless a shot has already been launched.
    /// </summary>
    public void protectionButtonClicked()
    {
        if (!hitProtection)
        {
            isSwipe = false;
            enableShieldOnPlayer(true);
            mPlayerAgility = 90f;
            isPlayerAbleToHit = true;
            isProtectionClicked = true;
            isProtectionUsed = true;
            hitProtection = true;
            enableProtectionbutton(false);
            enableInvestmentButton(false);
            swipeText.text = "Good Timing";
            mSlider.value = 2;
            mSlider.handleRect.gameObject.SetActive(true);
            if (isPlayerServing)
            {
                playAutoService();
            }
            else if (!isPlayerServing)
            {
                if (restricProtectionForPlayer)return;

                if(isPlayerLeftShuttleOnService)return;

                // Unity's integer Random.Range excludes its maximum, so this gives 0..4, or 1..4
                // after an AI loft. A loft left is therefore possible only when the AI did not
                // loft, at 1 in 5.
                int random = !AIManager.objAIManager.mAIHitLoft ? UnityEngine.Random.Range(0, 5) : UnityEngine.Random.Range(1, 5);
                if (random == 0)
                {
                    SetTargetPosition(TargetPostions.isLoftLeft);
                }
                else if (random == 1)
                {
                    SetTargetPosition(TargetPostions.LeftNear);
                }
                else if (random == 2)
                {
                    SetTargetPosition(TargetPostions.LeftFar);
                }
                else if (random == 3)
                {
                    SetTargetPosition(TargetPostions.RightNear);
                }
                else
                {
                    SetTargetPosition(TargetPostions.RightFar);
                }            		
            }
        }
    }
    public void deciableInvestmentEvent(){
        particleShotAtPlayerHand.Stop();
    }

    void resetPlayerAgility()
    {
        mPlayerAgility = currentAgility;
    }

    public void StopRunAnim()
    {
        playerAnimatorController.SetBool("canRun", false);
        isRunning = false;
    }

    /// <summary>
    /// Clears pending triggers and the run and jump flags so a stale animation does not fire on the
    /// next action.
    /// </summary>
    public void ResetTriggers()
    {
        playerAnimatorController.ResetTrigger("canSmash");
        playerAnimatorController.ResetTrigger("canService");
        playerAnimatorController.ResetTrigger("hitForeHand");
        playerAnimatorController.ResetTrigger("hitBackHand");
        playerAnimatorController.ResetTrigger("canWin");
        playerAnimatorController.SetBool("canRun", false);
        ResetJump();
    }

    /// <summary>
    /// Full reset of rally flags and effects between points. hitProtection is cleared, so
    /// protection can apply again next rally, and the protection button goes through the disable
    /// rule.
    /// </summary>
    public void ResetCanHit()
    {
        isPlayingNormal = false;
        hasHit = false;
        canSmash = false;
        hasJump = false;
        mPlayerResetJump = false;
        isPlayerServing = false;
        mAnimateToTarget = false;
        playerTakeShot = false;
        AIAnimateTotarget = false;
        isPlayerAbleToHit = false;
        mPlayerHitOut = false;
        mPlayerJump = false;
        mPlayerHitLoft = false;
        isSwipe = false;
        hitOnNet = false;
        enableProtectionbutton(false);
        hitProtection = false;
        isProtectionClicked = false;
        isProtectionUsed = false;

        particleShotAtPlayerHand.Stop();
        particleShotAtPlayerHandOnInvestment.gameObject.SetActive(false);
        particleShotAtPlayerHandOnInvestment.Stop();
        shotOnInvestment = false;

        m_investmentGlow.SetActive(false);
        m_protectionGlow.SetActive(false);
        isInvestmentEnable = false;
        m_bIsInvestmentGoingOn = false;
    }

    /// <summary>
    /// Odds in percent are (10 - 0.1 * accuracy) times a timing factor of |value/2 - 1| + 1. The
    /// factor is 1 for good timing, 1.5 for early or late, and 2 for very early or late. Example:
    /// accuracy 60 with good timing is 4%, and 8% when very early.
    /// </summary>
    bool getPlayerAccuracyProbability()
    {
		float acc = Mathf.Abs (mSlider.value / 2 - 1) + 1;
        if (UnityEngine.Random.value * 100f <= (-0.1f * mPlayerAccuracy + 10f) * acc)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Agility 60 gives 10.5 units per second and agility 90 gives 12.5.
    /// </summary>
    float getPlayerAgilityValue()
    {
        return (mPlayerAgility / 15f) + 6.5f;
    }

    /// <summary>
    /// Power 60 gives 21.1 and power 100 gives 29.5, before the smash or net bonus.
    /// </summary>
    float getPlayerPower()
    {
        return (0.21f * mPlayerPower) + 8.5f;
    }
    public bool getHitOnNet()
    {
        return hitOnNet;
    }
    public void SetHitOnNet()
    {
        hitOnNet = true;
    }

    public void SetPlayerTargetVisibility(bool isOn)
    {
        mTarget.gameObject.SetActive(isOn);
    }

    /// <summary>
    /// Integer Range(0, 2) yields 0 or 1, so each win animation plays about half the time.
    /// </summary>
    public void setRandomPointPlayerWinAnimation()
    {
        var randomAni = UnityEngine.Random.Range(0,2);
        if(randomAni==0){
            playerAnimatorController.SetTrigger("canWin");
        }else{
            playerAnimatorController.SetTrigger("canWin2");
        }    
    }

    /// <summary>
    /// Sets up an investment or protection serve, then swipes for the player toward the diagonal:
    /// standing Right swipes Left, and vice versa. HandleSwipe sees isPlayerServing and runs the
    /// normal serve path.
    /// </summary>
    public void playAutoService()
    {
        if(serviceOnInvestment){
            isAutoServiceForTrailRenderer = true;
            ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(false);
            serviceOnProtection = false;
            particleShotAtPlayerHandOnInvestment.Play();
            particleShotAtPlayerHandOnInvestment.gameObject.SetActive(true);
            if (AudioManager.Instance)
            {
                AudioManager.Instance.PlayAudio(GameSounds.PowershotSound);
            }
            m_bIsInvestmentGoingOn = true;
        }else if(serviceOnProtection){
            isAutoServiceForTrailRenderer = false;
            ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(true);
            serviceOnInvestment = false;
        }

        if (playerStandingSide == GamePlayManager.ServiceSide.Right)
        {
            HandleSwipe(PlayerSwipeDirection.Left);
        }else if(playerStandingSide == GamePlayManager.ServiceSide.Left)
        {
            HandleSwipe(PlayerSwipeDirection.Right);
        }
        particleShotAtPlayerHand.Stop();
    }

    public void enableShieldOnPlayer(bool isActive){
        mPlayerShiled.SetActive(isActive);
    }

    /// <summary>
    /// Integer Range(1, 5) gives 1..4, so a power shot never lofts and each in-court band is
    /// equally likely.
    /// </summary>
    void SetRandomTargetsOnInvestment(){
            int randomInvestmentSpot = UnityEngine.Random.Range(1,5);
            if(randomInvestmentSpot==1){
                SetTargetPosition(TargetPostions.LeftNear);
            }else if(randomInvestmentSpot==2){
                SetTargetPosition(TargetPostions.LeftFar);
            }else if(randomInvestmentSpot==3){
                SetTargetPosition(TargetPostions.RightNear);
            }else{
                SetTargetPosition(TargetPostions.RightFar);
            }
    }

    /// <summary>
    /// Writes into the shared Material references, so every renderer using these materials shows
    /// the same skin texture and colour.
    /// </summary>
    private void SetSkinTextureToPlayer(GameConfig.AvatarGender gender, GameConfig.SkinColor skinColor)
    {
        Texture skinTexture = PlayerPhysicalAttributeManager.Instance.GetSkinTexturefromGender(gender);
        mPlayerSkinMaterial.mainTexture = skinTexture;
        SetSkinToneToPlayer(skinColor);
    }
    private void SetSkinToneToPlayer(GameConfig.SkinColor skinColor)
    {
        Color sColor = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(skinColor);
        mPlayerSkinMaterial.color = sColor;
    }
    private void SetOutfitToPlayer(GameConfig.AvatarGender gender, GameConfig.OutfitTypes outfit)
    {
        Texture outfitTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(gender, outfit);
        mPlayerOutfitMaterial.mainTexture = outfitTexture;
    }
    private void SetShoesToPlayer(GameConfig.AvatarGender gender, GameConfig.ShoeTypes shoes)
    {
        Texture shoesTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(gender, shoes);
        mPlayerShoeMaterial.mainTexture = shoesTexture;
    }
    private void SetRacquetToPlayer(GameConfig.RaquetTypes racquet)
    {
        Texture racquetTexture = PlayerPhysicalAttributeManager.Instance.GetRacquetTextureFromID(racquet);
        mPlayerRaqueteMaterial.mainTexture = racquetTexture;
    }

    /// <summary>
    /// Fires the tournament victory animation trigger.
    /// </summary>
    public void ShowTournamentWinAnim(){
        playerAnimatorController.SetTrigger("canTournamentWin");
    }
}
