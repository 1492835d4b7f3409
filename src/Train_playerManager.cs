/*
 * Controls the player's badminton character in both the training mode and a regular rally. It
 * dresses the avatar from saved appearance settings, reads left and right swipes, runs and jumps
 * the character toward the spot the opponent aimed at, picks a landing point for each return and
 * launches the shuttle through the shared shuttle manager. Update is the hub: it branches on the
 * game manager's training flag, moves the player with AnimatePlayer or TrainingPlayerAnimate, and
 * fires shots once the shuttle comes within a set distance. State is shared with the AI, game and
 * UI managers through public flags on static singletons. Shots take two steps: a swipe places
 * mTarget through setTargetPosition or setTargetOut, then a proximity check or a delayed Invoke
 * launches the shuttle at it.
 */
using UnityEngine;
using System.Collections;

public class Train_playerManager : MonoBehaviour
{


	/// <summary>
	/// True while the player is waiting to serve. HandleSwipe treats a swipe as a serve only in
	/// this state, and playAutoService sets it before issuing its synthetic swipe.
	/// </summary>
	public bool isPlayerServing;
	bool isPlayerPositionRight;
	/// <summary>
	/// Court reference points on the player's half. The code reads indices 0, 1, 2, 3, 4 and 6;
	/// element 3's x is the dividing line that the service checks use to tell which side the player
	/// stands on.
	/// </summary>
	public GameObject[] mPlayerPositionSides;
	/// <summary>
	/// Static handle assigned in Awake so other scripts can reach this component directly. A second
	/// instance's Awake would overwrite it.
	/// </summary>
	public static Train_playerManager objTrain_playerManager;
	/// <summary>
	/// Landing marker for the player's shots. setTargetPosition, setTargetOut and the service
	/// methods move it, and SimulateShuttleCock receives it as the destination.
	/// </summary>
	public Transform mTarget;
	Transform mInvestmentTarget;
	public bool mAnimateToTarget;
	/// <summary>
	/// Holds the timing label written by checkSwipe. The normal shot later passes the same string
	/// to the timing animation, the trail colour and the stats counter.
	/// </summary>
	public UnityEngine.UI.Text swipeText;
	/// <summary>
	/// When true, AnimatePlayer runs the player back to mPlayerPositionSides[3]. It is cleared on
	/// arrival, or when a new run toward the AI's target begins.
	/// </summary>
	public bool playerTakeShot;
	public bool AIAnimateTotarget;
	/// <summary>
	/// Gates both the swipe-driven shot and the normal-shot launch. HandleSwipe sets it from
	/// whether the AI's last shot was out, and the normal shot clears it once used.
	/// </summary>
	public bool isPlayerAbleToHit;
	public bool isSwipe;
	/// <summary>
	/// Timing bucket from 0 (very early) to 4 (very late), where 2 means good timing.
	/// getPlayerAccuracyProbability also reads it to scale the chance of an out or net shot.
	/// </summary>
	public UnityEngine.UI.Slider mSlider;
	/// <summary>
	/// Set by setTargetOut and cleared by setTargetPosition. When the normal shot fires, it decides
	/// whether the AI is allowed to return the shot.
	/// </summary>
	public bool mPlayerHitOut;
	bool mPlayerResetJump;
	public bool mPlayerJump;
	/// <summary>
	/// Swipe length that separates short swipes (net or near targets) from long ones (out or far
	/// targets). Start sets it to Screen.width / 5.33, which is about 202.6 pixels on a
	/// 1080-pixel-wide screen.
	/// </summary>
	float minSwipeDistance;
	/// <summary>
	/// Recomputed every non-training frame: 5 when the AI lofted, otherwise 3. The investment shot
	/// and the normal shot both use it as their trigger radius.
	/// </summary>
	public float dis_BetweenPlayerAndBall;
	/// <summary>
	/// Set when the player reaches the run target and the AI did not loft. It lets the
	/// swing-animation block fire once, and that block clears it again.
	/// </summary>
	public bool isPlayingNormal;
	/// <summary>
	/// Armed on arrival at the run target and consumed by the normal-shot block, so one arrival
	/// produces at most one simulated shot.
	/// </summary>
	bool hasHit;
	public ValueImageFillers accuracySlider;
	public ValueImageFillers agilitySlider;
	public ValueImageFillers powerSlider;
	// powerups -->> new heath , old heart
	public UnityEngine.UI.Button heartButton;
	public UnityEngine.UI.Button heartCounterBtn;
	/// <summary>
	/// Health uses available; Start and UpdatePowerupsCounters set it to 10. When it is 0 or below,
	/// the counter shows "+" and a click opens the power-ups screen.
	/// </summary>
	int heartRemaining;
	bool _canHeartBeUsed = false;
	bool _isHeartUsed = false;
	public UnityEngine.UI.Button protectionButton;
	public UnityEngine.UI.Button protectionCount;
	/// <summary>
	/// Agility saved outside protection, so that resetPlayerAgility can undo the temporary value of
	/// 90 set by protectionButtonClicked. The health button also refreshes it.
	/// </summary>
	float currentAgility;
	public bool isProtectionClicked;
	public bool isProtectionUsed;
	public bool hasJump;
	public bool canSmash;
	bool isRunning;
	public Animator playerAnimatorController;
	public bool mPlayerHitLoft;
	public bool isFollowCamera;
	/// <summary>
	/// Copied from the shuttle manager in checkSwipe. elapse_time divided by this value gives the
	/// fraction of the flight that had passed when the player swiped.
	/// </summary>
	public float flight_duration;
	public float elapse_time;
	public Transform mNetTarget;
	public GameObject[] mNetTargetPoints;
	/// <summary>
	/// True when the current shot is aimed into the net by setTargetOut. The normal shot then
	/// launches at mNetTarget and does not send the player back to centre.
	/// </summary>
	bool hitOnNet;
	/// <summary>
	/// Guard so protectionButtonClicked acts once; ResetCanHit clears it for the next rally.
	/// </summary>
	public bool hitProtection;
	int protectionsRemaining;
	int investmentRemaining;
	bool isInvestmentEnable;
	public UnityEngine.UI.Button investmentButton;
	public UnityEngine.UI.Button investmentCountButton;
	public ServiceSlider mServiceSlider;
	public ParticleSystem particleShotAtPlayerHand;
	public SplashAnimation mSplashAnim;
	public Transform mHittngPoint;
	string ServiceDirectionSide;
	public bool playerFoul;
	public bool isLeftSwipe;
	public bool isRightSwipe;
	public bool trainingAiAbleToHit;
	public bool trainingIsRegularShortStarted;
	public bool trainTurnEnableClickedProtectionButton;
	public bool trainIsProtectionRunning;
	public bool trainProtectionHasStarted;
	/// <summary>
	/// Successful health uses this match, compared with maxHeathButtonUse (3). resetAllPowervalues
	/// sets it back to 0, and onProtectionUseComplete reads it to decide whether to stop the glow.
	/// </summary>
	int heartButtonUsedCounter;

	/// <summary>
	/// Attribute ceiling of 90 set in Start. If accuracy, agility and power are all at or above it,
	/// the health button refuses with a popup instead of boosting.
	/// </summary>
	int maxAttributesLimit;
	int maxHeathButtonUse;
	public bool serviceOnInvestment;
	public bool serviceOnProtection;
	public bool isAutoServiceForTrailRenderer; //if serve then true else false
	public string playerStandingSide; //this is to check whether player is standing at left or right
	public GameObject mPlayerShiled;
	public bool isHealthClicked; //health
	public bool isHealthRunning; // health
	public bool shouldHealthSwipe;
	public bool trainIsInvestmentClicked; // investment
	public bool isInvestmentRunning; // investment
	public bool isCorrectTrainingShort;
	/// <summary>
	/// Set true after the player's own shot or serve. In normal play it blocks protection from
	/// retargeting a shot that is already on its way; in the shown code only Start clears it.
	/// </summary>
	public bool restricProtectionForPlayer;
	public bool isTrainProtectionTempVariable;
	/// <summary>
	/// Target name ("RightFar" or "LeftFar") chosen when training protection begins.
	/// trainPlayerProtectionButtonDelay later passes it to setTargetPosition.
	/// </summary>
	string trainGivingSortWhileProtection;

	[SerializeField]
	private ScoreTextAnimation m_TimingText = null;

	[SerializeField]
	private PopupMessage m_maxHealthUserPopup = null;

	[SerializeField]
	private PopupMessage m_healthPerMatchFinished = null;
	private int testcount;

	[SerializeField]
	private ScoreTextAnimation m_outText = null;

	public ParticleSystem SmashParticle;
	private bool shotOnInvestment = false;

	public bool isTrainServicePlayed = false;
	private bool isSmashRunning = false;
	private bool isTrainProtectionHit = false;
	/// <summary>
	/// Lets the service-lesson swipe fire the "canService" animation once. A wrong-side serve
	/// clears it, so the next attempt animates again.
	/// </summary>
	private bool isTrainFirstTimeService = false;

	[SerializeField]
	GameObject mMaleCharacter = null;

	[SerializeField]
	GameObject mFemaleCharacter = null;

	[SerializeField]
	Material mPlayerSkinMaterial = null;
	[SerializeField]
	Material mPlayerOutfitMaterial = null;
	[SerializeField]
	Material mPlayerShoeMaterial = null;
	[SerializeField]
	Material mPlayerRaqueteMaterial = null;

	/// <summary>
	/// Starting attribute values; Start overwrites all three with 60 when GameConfig exists and 50
	/// otherwise.
	/// </summary>
	float mPlayerAccuracy = 60f;

	float mPlayerPower = 60f;

	float mPlayerAgility = 60f;

	/// <summary>
	/// World y at which a rising jump stops. Ground level is -12.963, so a full jump climbs about
	/// 1.96 units, which takes about 0.39 s at the 5 units/s rise rate.
	/// </summary>
	float mPlayerJumpHeight = -11.0f;
	[SerializeField]
	private System.Collections.Generic.List<RotateImageConstant> m_lstPowerUpsGlow = null;
	[SerializeField]
	private GameObject m_investmentGlow = null;
	[SerializeField]
	private GameObject m_healthGlow = null;
	[SerializeField]
	private GameObject m_protectionGlow = null;
	[SerializeField]
	private GameObject m_attributePanelGlow = null;

	/// <summary>
	/// Set by HandleSwipe when a serve swipe is taken. While true, the investment blocks in Update
	/// return early, and protectionButtonClicked skips its retargeting.
	/// </summary>
	public bool isPlayerLeftShuttleOnService = false;

	[SerializeField]
	private RulesScreen m_rulesScreen = null;

	/// <summary>
	/// Time scale saved by ShowRules so that HideRules can restore it.
	/// </summary>
	float lastTimeScale;
	/// <summary>
	/// Handle to the running HideHealthGlow coroutine, kept so a repeat health click can stop it
	/// and start the two-second timer again.
	/// </summary>
	Coroutine m_hideHealthGlowRoutine;

	void Awake()
	{
		
		// Assigned before anything else so other components can use the singleton from their own
		// Start.
		objTrain_playerManager = this;


		// Without GameConfig, no materials are changed and the female model is shown by default.
		if (GameConfig.Instance)
		{

			GameConfig.AvatarGender gender = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender;
			GameConfig.RaquetTypes racket = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentRacket;
			GameConfig.OutfitTypes outfit = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit;
			GameConfig.SkinColor skinColor = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentSkinColor;
			GameConfig.ShoeTypes shoes = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentShoes;

			if (gender == GameConfig.AvatarGender.Male)
			{
				mMaleCharacter.SetActive(true);
				mFemaleCharacter.SetActive(false);
			}
			else
			{
				mMaleCharacter.SetActive(false);
				mFemaleCharacter.SetActive(true);
			}

			SetSkinTextureToPlayer(gender, skinColor);
			SetOutfitToPlayer(gender, outfit);
			SetShoesToPlayer(gender, shoes);
			SetRacquetToPlayer(racket);
		}
		else
		{
			mMaleCharacter.SetActive(false);
			mFemaleCharacter.SetActive(true);
		}

		// Runs after the character objects are switched on. GetComponentInChildren skips inactive
		// objects by default, so it finds the Animator on the active model.
		playerAnimatorController = GetComponentInChildren<Animator>();
		// Hides the rules panel at start-up and sets Time.timeScale to lastTimeScale, the value
		// stored in that field at this point.
		HideRules();
	}

	void SetSkinTextureToPlayer(GameConfig.AvatarGender gender, GameConfig.SkinColor skinColor)
	{
		// Gender selects the texture and skin colour sets the material tint, so the two are
		// applied separately.
		mPlayerSkinMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetSkinTexturefromGender(gender);

		SetSkinToneToPlayer(skinColor);
	}

	void SetSkinToneToPlayer(GameConfig.SkinColor skinColor)
	{
		mPlayerSkinMaterial.color = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(skinColor);
	}

	void SetOutfitToPlayer(GameConfig.AvatarGender gender, GameConfig.OutfitTypes outfit)
	{
		mPlayerOutfitMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(gender, outfit);
	}

	void SetShoesToPlayer(GameConfig.AvatarGender gender, GameConfig.ShoeTypes shoes)
	{
		mPlayerShoeMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(gender, shoes);
	}

	void SetRacquetToPlayer(GameConfig.RaquetTypes racquet)
	{
		mPlayerRaqueteMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetRacquetTextureFromID(racquet);
	}

	void Start()
	{

		if (GameConfig.Instance)
		{

			// Both branches give 10, so every power-up counter starts at 10 with or without
			// GameConfig.
			heartRemaining = 10;

		}
		else
		{

			heartRemaining = 10;

		}

		heartCounterBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = heartRemaining.ToString();
		// A count of 0 or less shows "+" in place of a number; the click handlers send that case
		// to the power-ups screen.
		if (heartRemaining <= 0)
		{

			heartCounterBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "+";

		}


		_canHeartBeUsed = true;
		_isHeartUsed = false;	
		EnableHeartButton(true);
		heartButtonUsedCounter = 0;
		// Ceiling of 90 for all three attributes, and at most 3 health uses per match.
		maxAttributesLimit = 90;
		maxHeathButtonUse = 3;
		// The shield stays hidden until protectionButtonClicked shows it.
		enableShieldOnPlayer(false);
		restricProtectionForPlayer = false;

		shotOnInvestment = false;

		if (GameConfig.Instance)
		{

			protectionsRemaining = 10;

		}
		else
		{

			protectionsRemaining = 10;

		}
		protectionCount.GetComponentInChildren<UnityEngine.UI.Text>().text = protectionsRemaining.ToString();
		if (protectionsRemaining <= 0)
		{

			protectionCount.GetComponentInChildren<UnityEngine.UI.Text>().text = "+";

		}

		if (GameConfig.Instance)
		{

			investmentRemaining = 10;

		}
		else
		{

			investmentRemaining = 10;

		}
		investmentCountButton.GetComponentInChildren<UnityEngine.UI.Text>().text = investmentRemaining.ToString();
		if (investmentRemaining <= 0)
		{

			investmentCountButton.GetComponentInChildren<UnityEngine.UI.Text>().text = "+";

		}

		// With GameConfig each attribute starts at 60, otherwise at 50. The sliders then show
		// these values on a 0 to 100 scale.
		if (GameConfig.Instance)
		{
			mPlayerAccuracy = 60.0f;
			mPlayerAgility = 60.0f;
			mPlayerPower = 60.0f;
		}
		else
		{

			mPlayerAccuracy = 50.0f;
			mPlayerAgility = 50.0f;
			mPlayerPower = 50.0f;
		}

		accuracySlider.setPrimaryInitialValue(0, 100, mPlayerAccuracy);
		agilitySlider.setPrimaryInitialValue(0, 100, mPlayerAgility);
		powerSlider.setPrimaryInitialValue(0, 100, mPlayerPower);

		minSwipeDistance = Screen.width / 5.33f;
		enableProtectionbutton(true);
		// Keeps a baseline agility so that protection's boost can be undone later.
		currentAgility = mPlayerAgility;
		enableInvestmentButton(true);
		SetPlayerTargetVisibility(false);

		// Both popups pause the game when shown; these callbacks hide them and set the time scale
		// back to 1.
		m_maxHealthUserPopup.CloseCallbackFunction += OnMaxHealthUserPopupClosed;
		m_maxHealthUserPopup.HidePopup();

		m_healthPerMatchFinished.CloseCallbackFunction += OnHealthPerMatchPopupClosed;
		m_healthPerMatchFinished.HidePopup();

		m_investmentGlow.SetActive(false);
		m_healthGlow.SetActive(false);
		m_attributePanelGlow.SetActive(false);
		m_protectionGlow.SetActive(false);
	}

	// call this to show rules set
	public void ShowRules()
	{
		// Saves the current time scale before pausing, so HideRules can return to it.
		lastTimeScale = Time.timeScale;
		Time.timeScale = 0.0f;
		m_rulesScreen.ShowRulesScreen();
	}

	public void HideRules()
	{
		Debug.Log("Last Timescale : " + lastTimeScale);
		// Restores the scale saved by ShowRules. HandleSwipe ignores swipes while the rules screen
		// is visible or the time scale is 0.
		Time.timeScale = lastTimeScale;
		m_rulesScreen.HideRulesScreen();
	}


	/// <summary>
	/// Runs once per frame in a fixed order: movement and swipe triggers, then the training lesson
	/// checks, then the protection checks, then health and investment, and finally the regular
	/// rally shots. Many checks compare the player's distance to the shuttle with different radii
	/// (3, 4.2, 5, 6, 6.5 and 8), so which branch fires depends on how close the shuttle is.
	/// </summary>
	void Update()
	{

		if (!Train_GameManager.objTrain_GameManager.isTrainingMode)
		{

			// Outside training, a swipe only selects a target or starts a serve; the shuttle is
			// launched later in this method, or by playerService.
			if (SwipeHandler.instance.isSwip(swipeDirections.Right))
			{

				HandleSwipe("Right");

			}

			if (SwipeHandler.instance.isSwip(swipeDirections.Left))
			{

				HandleSwipe("Left");

			}

			// While the AI's shot is flagged out, the player does not move toward it.
			if (!Train_AiManager.objTrain_AiManager.mAIHitOut)
			{

				AnimatePlayer();

			}
		}
		if (Train_GameManager.objTrain_GameManager.isTrainingMode)
		{

			TrainingPlayerAnimate();

			// Clears the AI's training hit flag once the shuttle is within 5 units of the player.
			if (Train_AiManager.objTrain_AiManager.istrainingHitAction && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 5.0f)
			{

				Train_AiManager.objTrain_AiManager.istrainingHitAction = false;

			}

			// A lesson swipe counts only while the rules screen is hidden and no protection,
			// investment or pending health swipe is in progress, and only within 5 units of the
			// shuttle.
			if (Train_GameManager.objTrain_GameManager.isTrainingMode && !m_rulesScreen.gameObject.activeInHierarchy && !isTrainProtectionTempVariable && !Train_GameManager.objTrain_GameManager.trainingProtection && !Train_GameManager.objTrain_GameManager.trainingInvestment && !shouldHealthSwipe)
			{

				if (SwipeHandler.instance.isSwip(swipeDirections.Right) && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 5.0f)
				{

					mServiceSlider.StopAndHideServiceSlider();
					// Only one animation trigger fires per swipe. The service trigger has priority
					// but fires once, and after that the smash or loft lesson trigger is chosen.
					if (!isTrainFirstTimeService && Train_GameManager.objTrain_GameManager.trainingService)
					{

						playerAnimatorController.SetTrigger("canService");
						isTrainFirstTimeService = true;
						Debug.Log("Service");

					}
					else if (Train_GameManager.objTrain_GameManager.trainingSmash)
					{

						playerAnimatorController.SetTrigger("canSmash");
						Debug.Log("smash");

					}
					else if (Train_GameManager.objTrain_GameManager.trainingLoft)
					{

						playerAnimatorController.SetTrigger("hitBackHand");
						Debug.Log("back");

					}


					// The side flags are read by the service, smash, loft and health checks below,
					// in this same frame and in later frames.
					isRightSwipe = true;

					// Protection, service and health lessons launch the shuttle elsewhere, so the
					// swipe-time launch in TrainingSwipeRightService is skipped for them.
					if (!m_rulesScreen.gameObject.activeInHierarchy && !Train_GameManager.objTrain_GameManager.trainingProtection && !Train_GameManager.objTrain_GameManager.trainingService && !Train_GameManager.objTrain_GameManager.trainingHealth)
					{
						TrainingSwipeRightService();
					}

					// Outside the smash lesson, the timing is forced to "Good Timing", so the
					// lesson shot is always coloured as well timed.
					if (!Train_GameManager.objTrain_GameManager.trainingSmash)
					{
						perfectShotTiming();
					}

				}

			}

			if (Train_GameManager.objTrain_GameManager.isTrainingMode && !m_rulesScreen.gameObject.activeInHierarchy && !isTrainProtectionTempVariable && !Train_GameManager.objTrain_GameManager.trainingProtection && !Train_GameManager.objTrain_GameManager.trainingInvestment && !shouldHealthSwipe)
			{

				if (SwipeHandler.instance.isSwip(swipeDirections.Left) && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 5.0f)
				{

					mServiceSlider.StopAndHideServiceSlider();
					// Same gating as the right swipe. Here the loft lesson uses the forehand
					// trigger where the right swipe used the backhand.
					if (!isTrainFirstTimeService && Train_GameManager.objTrain_GameManager.trainingService)
					{

						playerAnimatorController.SetTrigger("canService");
						isTrainFirstTimeService = true;
						Debug.Log("Service");

					}
					else if (Train_GameManager.objTrain_GameManager.trainingSmash)
					{

						playerAnimatorController.SetTrigger("canSmash");
						Debug.Log("Smash");

					}
					else if (Train_GameManager.objTrain_GameManager.trainingLoft)
					{

						playerAnimatorController.SetTrigger("hitForeHand");
						Debug.Log("forehand");

					}

					if (!Train_GameManager.objTrain_GameManager.trainingProtection && !Train_GameManager.objTrain_GameManager.trainingService && !Train_GameManager.objTrain_GameManager.trainingHealth)
					{
						TrainingSwipeLeftService();
					}


					isLeftSwipe = true;

					if (!Train_GameManager.objTrain_GameManager.trainingSmash)
					{
						perfectShotTiming();
					}

				}

			}


			//training --> service
			if (!isTrainServicePlayed && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 5.0f)
			{

				// Set true here and set false at the end of the training block, so it holds only
				// for the rest of this frame's training checks.
				Train_AiManager.objTrain_AiManager.trainingPlayerAbletohit = true;
				if (Train_GameManager.objTrain_GameManager.trainingService)
				{
					// if bowl started
					if (Train_GameManager.objTrain_GameManager.StandingSide == "Left")
					{

						if (isRightSwipe)
						{
							testcount++;
							Debug.Log("testcount" + testcount);
							if (AudioManager.Instance)
							{
								AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
							}
							trainingAiAbleToHit = true;
							isTrainServicePlayed = true;
							Invoke("TrainingplayerService", 0.5f);
							Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();

						}

						// A left swipe from the left side is the wrong box. It shows the failure
						// message, marks a foul and, after 0.5 s, serves into the same-side box
						// through trainPlayerServiceWrongSideLeft.
						if (isLeftSwipe)
						{
							testcount++;
							Debug.Log("testcount" + testcount);
							if (AudioManager.Instance)
							{
								AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
							}
							AIAnimateTotarget = false;
							trainingAiAbleToHit = false;
							isTrainFirstTimeService = false;
							playerFoul = true;
							Train_GameManager.objTrain_GameManager.FailToSwipeInTrainingMode("Oops !! You got it wrong.\nSwipe in diagonally opposite box to serve. For a good serve swipe when the slider is in green zone.");
							isTrainServicePlayed = true;
							Invoke("trainPlayerServiceWrongSideLeft", 0.5f);
							if (AudioManager.Instance)
							{
								AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
							}

						}



						if (!Train_GameManager.objTrain_GameManager.trainingSmash)
						{

							Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);

						}
					}
					// Mirror of the left-side case: standing on the right, a left swipe is the
					// correct serve and a right swipe is the foul.
					if (Train_GameManager.objTrain_GameManager.StandingSide == "Right")
					{

						if (isLeftSwipe)
						{
							testcount++;
							trainingAiAbleToHit = true;
							isTrainServicePlayed = true;
							Invoke("TrainingplayerService", 0.5f);
							Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();

						}

						if (isRightSwipe)
						{
							testcount++;
							Debug.Log("testcount" + testcount);
							AIAnimateTotarget = false;
							trainingAiAbleToHit = false;
							playerFoul = true;
							isTrainServicePlayed = true;
							isTrainFirstTimeService = false;
							Train_GameManager.objTrain_GameManager.FailToSwipeInTrainingMode("Oops !! You got it wrong.\nSwipe in diagonally opposite box to serve. For a good serve swipe when the slider is in green zone.");
							Invoke("trainPlayerServiceWrongSideRight", 0.5f);
							if (AudioManager.Instance)
							{
								AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
							}

						}

						if (!Train_GameManager.objTrain_GameManager.trainingSmash)
						{
							Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);

						}
					}
				}
			}

			// training --> smash
			if (Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 5.0f)
			{


				if (Train_GameManager.objTrain_GameManager.trainingSmash)
				{

					if (trainingAiAbleToHit)
					{
						AIAnimateTotarget = true;
					}

					if (isRightSwipe || isLeftSwipe)
					{
						Time.timeScale = 1f;
						Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(false);
						SmashParticle.Play();

						if (AudioManager.Instance)
						{
							AudioManager.Instance.PlayAudio(GameSounds.SmashSound);
						}

						trainingAiAbleToHit = true;
						AIAnimateTotarget = true;
						Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();
						transform.position = Train_AiManager.objTrain_AiManager.mTarget.transform.position;
						Train_GameManager.objTrain_GameManager.trainingSmash = false;
						ResetTriggers();
					}
				}

			}

			// training --> loft
			if (Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 4.2f)
			{

				if (Train_GameManager.objTrain_GameManager.trainingLoft)
				{

					Time.timeScale = 1f;
					Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);
					if (isRightSwipe || isLeftSwipe)
					{

						Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();
						Train_GameManager.objTrain_GameManager.trainingLoft = false;
						AIAnimateTotarget = true;
						trainingAiAbleToHit = true;
						if (AudioManager.Instance)
						{
							AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
						}
					}

				}

			}

			// Cleared every training frame, so the flag only survives between the service check
			// and this line.
			Train_AiManager.objTrain_AiManager.trainingPlayerAbletohit = false;

		}

		// Training --> Protection
		if (!isTrainProtectionHit && trainIsProtectionRunning && Train_GameManager.objTrain_GameManager.isTrainingMode && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 8.0f)
		{

			isTrainProtectionHit = true;
			int randomProtEnterSide = Random.Range(0, 2);
			if (randomProtEnterSide == 0)
			{

				trainGivingSortWhileProtection = "RightFar";
				playerAnimatorController.SetTrigger("hitBackHand");

			}
			if (randomProtEnterSide == 1)
			{

				trainGivingSortWhileProtection = "LeftFar";
				playerAnimatorController.SetTrigger("hitForeHand");

			}
			isTrainProtectionTempVariable = true;
		}


		// Second stage, within 3 units: complete the protection shot automatically without a
		// swipe.
		if (trainIsProtectionRunning && Train_GameManager.objTrain_GameManager.isTrainingMode && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 3.0f)
		{

			// Must be set before trainPlayerProtectionButtonDelay. setTargetPosition launches the
			// shuttle only when this flag is true in training mode, firing at 50 degrees with
			// twice the normal power.
			trainProtectionHasStarted = true;
			trainPlayerProtectionButtonDelay();

			AIAnimateTotarget = true;
			trainingAiAbleToHit = true;
			Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();
			Train_GameManager.objTrain_GameManager.trainingProtection = false;
			isProtectionClicked = false;
			trainIsProtectionRunning = false;
			SetPlayerTargetVisibility(true);
			Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);
			// Re-arms the first stage for the next protection approach.
			isTrainProtectionHit = false;

			if (!Train_GameManager.objTrain_GameManager.trainingSmash)
			{
				perfectShotTiming();
			}

			if (AudioManager.Instance)
			{
				AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
			}

		}

		// traning --> HEALTH & INVESTMENT
		if (Train_GameManager.objTrain_GameManager.isTrainingMode && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 5.0f)
		{


			if (Train_GameManager.objTrain_GameManager.trainingHealth && isHealthClicked)
			{

				shouldHealthSwipe = false;
				isPlayerServing = true;
				// isPlayerServing was set on the previous line, so setPlayerPosition takes its
				// serving branch: it places the player left of mPlayerPositionSides[3] and aims at
				// the service-right box.
				setPlayerPosition(true);

				setShuttlePosition();
				isHealthRunning = true;
				Train_GameManager.objTrain_GameManager.trainingHealth = false;
				SetPlayerTargetVisibility(true);
				Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);
				isHealthClicked = false;
			}

			// player AnimatorController
			if (isHealthRunning && Train_GameManager.objTrain_GameManager.isTrainingMode)
			{

				if (isLeftSwipe)
				{

					Debug.Log("left swipe");
					playerAnimatorController.SetTrigger("hitForeHand");
					Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, 2f * getPlayerPower());
					isHealthRunning = false;
					AIAnimateTotarget = true;
					trainingAiAbleToHit = true;
					Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();

				}
				else if (isRightSwipe)
				{
					Debug.Log("Right swipe");
					playerAnimatorController.SetTrigger("hitBackHand");
					Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, 2f * getPlayerPower());
					isHealthRunning = false;
					AIAnimateTotarget = true;
					trainingAiAbleToHit = true;
					Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();

				}

				Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();
				Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);
				SetPlayerTargetVisibility(true);
				Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);

				AIAnimateTotarget = true;
				trainingAiAbleToHit = true;
			}
			// Protection lesson started from the button: pick a random far side and launch through
			// setTargetPosition. trainProtectionHasStarted is set before that call, which is what
			// makes it fire.
			if (Train_GameManager.objTrain_GameManager.trainingProtection && isProtectionClicked)
			{

				int shortRandom = Random.Range(0, 2);
				if (shortRandom == 0)
				{

					trainGivingSortWhileProtection = "RightFar";
					playerAnimatorController.SetTrigger("hitBackHand");

				}
				if (shortRandom == 1)
				{

					trainGivingSortWhileProtection = "LeftFar";
					playerAnimatorController.SetTrigger("hitForeHand");
				}

				trainProtectionHasStarted = true;
				trainPlayerProtectionButtonDelay();

				AIAnimateTotarget = true;
				trainingAiAbleToHit = true;
				Train_AiManager.objTrain_AiManager.isAIAbleToHit = true;
				Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();
				Train_GameManager.objTrain_GameManager.trainingProtection = false;
				isProtectionClicked = false;
				perfectShotTiming();
				trainIsProtectionRunning = false;
				SetPlayerTargetVisibility(true);
				Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);

				if (AudioManager.Instance)
				{
					AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
				}

			}
			// Investment lesson: isInvestmentRunning is set before setTargetPosition("RightFar"),
			// so that call also plays the hand particle and fires a 55-degree shot at twice the
			// normal power.
			if (Train_GameManager.objTrain_GameManager.trainingInvestment && trainIsInvestmentClicked)
			{

				Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(false);
				ResetTriggers();
				isInvestmentRunning = true;
				trainIsInvestmentClicked = false;

				setTargetPosition("RightFar");
				SetPlayerTargetVisibility(true);
				Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);

				playerAnimatorController.SetTrigger("hitBackHand");

				AIAnimateTotarget = true;
				isInvestmentEnable = false;
				Train_AiManager.objTrain_AiManager.isAIAbleToHit = false;
				Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();
				Train_GameManager.objTrain_GameManager.trainingInvestment = false;

				if (AudioManager.Instance)
				{
					AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
				}

				if (AudioManager.Instance)
				{
					AudioManager.Instance.PlayAudio(GameSounds.PowershotSound);
				}

			}
		}


		// actual game start here.....
		if (!Train_GameManager.objTrain_GameManager.isTrainingMode)
		{

			// Regular rally, first swing: within 6.5 units, stop running and pick the animation.
			// isPlayingNormal is cleared so this fires once per arrival.
			if (isPlayingNormal && isPlayerAbleToHit && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 6.5f)
			{

				Train_AiManager.objTrain_AiManager.aiSmashParticle.Stop();
				if (isRunning)
				{

					playerAnimatorController.SetBool("canRun", false);
					isRunning = false;

				}
				// Negative means the player's target lies at a smaller x than the AI's target,
				// which selects the forehand. Mathf.Sign returns 1 for 0, so equal x values count
				// as a backhand.
				float hitDirection = mTarget.position.x - Train_AiManager.objTrain_AiManager.mTarget.transform.position.x;
				if (!Train_AiManager.objTrain_AiManager.mAIHitOut)
				{

					if (Mathf.Sign(hitDirection) == -1)
					{

						Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("forehandshots");
						if (!Train_AiManager.objTrain_AiManager.mAIHitLoft)
						{

							playerAnimatorController.SetTrigger("hitForeHand");

						}
						else
						{

							playerAnimatorController.SetTrigger("canSmash");

						}

					}
					else
					{

						Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("backhandshots");
						if (!Train_AiManager.objTrain_AiManager.mAIHitLoft)
						{

							playerAnimatorController.SetTrigger("hitBackHand");

						}
						else
						{

							playerAnimatorController.SetTrigger("canSmash");

						}

					}

					SetPlayerTargetVisibility(true);

					isPlayingNormal = false;


				}

			}

			// Investment swing animation: it plays once per rally because shotOnInvestment is set
			// before anything else, and stays set until ResetCanHit clears it.
			if (!Train_AiManager.objTrain_AiManager.mAIHitLoft && isInvestmentEnable && shotOnInvestment == false && isPlayerAbleToHit && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 6.0f)
			{

				shotOnInvestment = true;

				if (isPlayerLeftShuttleOnService)
				{
					// Returning here ends the whole Update for this frame, which also skips the
					// normal-shot block below.
					return;
				}




				float hitDirection = mTarget.position.x - Train_AiManager.objTrain_AiManager.mTarget.transform.position.x;
				if (!Train_AiManager.objTrain_AiManager.mAIHitOut)
				{

					if (Mathf.Sign(hitDirection) == -1)
					{

						Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("forehandshots");

						playerAnimatorController.SetTrigger("hitForeHand");
					}
					else
					{

						Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("backhandshots");

						playerAnimatorController.SetTrigger("hitBackHand");
					}



				}

			}

			// A lofted AI shot gives the player a wider hit radius (5 units instead of 3) for the
			// power shots below.
			dis_BetweenPlayerAndBall = Train_AiManager.objTrain_AiManager.mAIHitLoft == true ? 5.0f : 3.0f;
			if (!serviceOnInvestment && isInvestmentEnable && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < dis_BetweenPlayerAndBall)
			{

				if (isPlayerLeftShuttleOnService)
				{
					return;
				}
				particleShotAtPlayerHand.Play();
				Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(false);
				ResetTriggers();
				// Investment power shot. Against a loft it smashes at 30 degrees with power × 4;
				// otherwise it hits a random target at 55 degrees with power × 5. At power 60 the
				// second case gives 22.6 × 5 = 113.
				float power = getPlayerPower();
				Train_UIGameManager.objTrain_UIGameManager.m_winType = Train_UIGameManager.WinType.Powershot;
				if (Train_AiManager.objTrain_AiManager.mAIHitLoft)
				{
					playerAnimatorController.SetTrigger("canSmash");
					Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("smash");
					Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(30.0f, mTarget, power * 4.0f);
				}
				else
				{
					SetRandomTargetsOnInvestment();
					Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(55.0f, mTarget, power * 5.0f);
				}
				restricProtectionForPlayer = true;
				SetPlayerTargetVisibility(true);
				// Turning investment off here makes the power shot fire once, since this block
				// requires isInvestmentEnable.
				isInvestmentEnable = false;
				Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);
				if (AudioManager.Instance)
				{
					AudioManager.Instance.PlayAudio(GameSounds.PowershotSound);
				}

			}

			//if serviceOnInvestment then do this works
			if (serviceOnInvestment)
			{

				Train_AiManager.objTrain_AiManager.isAIAbleToHit = false;
				isInvestmentEnable = false;
				SetPlayerTargetVisibility(true);
				Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);
			}



			//normal shot
			if (!Train_AiManager.objTrain_AiManager.mAIHitOut && hasHit && isPlayerAbleToHit && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < dis_BetweenPlayerAndBall)
			{

				hasHit = false;
				float angle = 0;
				float power = 0;

				// shot is on timely or not
				m_TimingText.StartAnimation(swipeText.text);

				// Value 2 is the good-timing bucket from checkSwipe; only then does the splash
				// play and the point count as a good shot.
				if (mSlider.value == 2)
				{

					splashAnimation();
					Train_UIGameManager.objTrain_UIGameManager.m_winType = Train_UIGameManager.WinType.GoodShot;

				}
				else
				{

					Train_UIGameManager.objTrain_UIGameManager.m_winType = Train_UIGameManager.WinType.None;

				}

				// Loft: 65 to 72 degrees at normal power. Smash: 25 to 30 degrees at power + 20,
				// so 42.6 at power 60. Otherwise the angle depends on how close to the net the
				// target or the player is.
				if (mPlayerHitLoft)
				{

					angle = Random.Range(65.0f, 72.0f);
					power = getPlayerPower();
					Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("loftshots");

				}
				else if (canSmash)
				{

					angle = Random.Range(25.0f, 30.0f);
					power = getPlayerPower() + 20;
					if (mSlider.value == 2)
					{

						Train_UIGameManager.objTrain_UIGameManager.m_winType = Train_UIGameManager.WinType.Smash;

					}
				}
				else
				{

					power = getPlayerPower();
					// If either the target or the player is within 6 units of the net in z, the
					// angle is 55 to 60 degrees; otherwise it is 40 to 45.
					if ((mTarget.transform.position.z - Train_AiManager.objTrain_AiManager.mNet.transform.position.z) < 6.0f || (Train_AiManager.objTrain_AiManager.mNet.transform.position.z - transform.position.z) < 6.0f)
					{

						angle = Random.Range(55.0f, 60.0f);

					}
					else
					{

						angle = Random.Range(40.0f, 45.0f);

					}

				}

				if (hitOnNet)
				{

					if (AudioManager.Instance)
					{

						AudioManager.Instance.PlayAudio(GameSounds.ShotSound);

					}
					// A net shot flies at 20 degrees toward the point on the net with power + 10,
					// so 32.6 at power 60.
					Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(20.0f, mNetTarget, power + 10.0f);
					isSwipe = false;
					SetPlayerTargetVisibility(true);
					Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);

				}
				else
				{

					// calling shuttleCock script
					Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(angle, mTarget, power);
					isSwipe = false;
					Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);

				}
				restricProtectionForPlayer = true;


				// The smash effects play only when the smash follows an AI loft. Clearing
				// mAIHitLoft and canSmash stops the next shot from being treated as a smash.
				if (canSmash && Train_AiManager.objTrain_AiManager.mAIHitLoft)
				{

					Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(false);
					SmashParticle.Play();
					Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("smash");

					if (AudioManager.Instance)
					{

						AudioManager.Instance.PlayAudio(GameSounds.SmashSound);

					}

					playerAnimatorController.SetTrigger("canSmash");
					Train_AiManager.objTrain_AiManager.mAIHitLoft = false;
					canSmash = false;

				}
				else if (hitOnNet)
				{

					// After a net shot the player stays put instead of running back to centre.
					playerTakeShot = false;

				}
				else
				{

					if (AudioManager.Instance)
					{

						AudioManager.Instance.PlayAudio(GameSounds.ShotSound);

					}
					playerTakeShot = true;

				}

				Train_AiManager.objTrain_AiManager.aITakeShot = false;
				mPlayerJump = false;


				// For an out shot the AI cannot return it; it still runs to the target unless the
				// shot went into the net. For an in shot the AI may hit and runs to the target.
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
					Train_AiManager.objTrain_AiManager.isAIAbleToHit = false;


				}
				else
				{

					Train_AiManager.objTrain_AiManager.isAIAbleToHit = true;
					AIAnimateTotarget = true;

				}

				Train_shuttleCockManager.objTrain_shuttleCockManager.SetTrailRendererColor(swipeText.text);
				Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats(swipeText.text);
				// Each shot needs a fresh swipe, which HandleSwipe turns into a new
				// isPlayerAbleToHit. The jump animation flag is cleared 0.1 s later.
				isPlayerAbleToHit = false;
				Invoke("ResetJump", 0.1f);
			}
		}
	}

	/// <summary>
	/// Forces the good-timing bucket and trail colour. The lesson and protection paths use it in
	/// place of a measured swipe time.
	/// </summary>
	void perfectShotTiming()
	{

		string shortTime = "Good Timing";
		mSlider.value = 2;
		Train_shuttleCockManager.objTrain_shuttleCockManager.SetTrailRendererColor(shortTime);
	}

	/// <summary>
	/// Aim helpers that only place mTarget. Whether the shot then launches depends on the training
	/// flags checked inside setTargetPosition.
	/// </summary>
	void trainPLayerbackhandShot()
	{

		setTargetPosition("RightNear");
	}

	void trainPlayerForeHandShot()
	{

		setTargetPosition("LeftNear");
	}

	/// <summary>
	/// Wrong-side training serve: the target is picked at random in the x span between AI points 0
	/// and 1 and the z span between points 6 and 3, then a 45-degree serve goes there.
	/// </summary>
	void trainPlayerServiceWrongSideLeft()
	{

		mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));
		Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(45.0f, mTarget, getPlayerPower());
		SetPlayerTargetVisibility(true);
	}

	/// <summary>
	/// Same as the left version, using the x span between AI points 1 and 2.
	/// </summary>
	void trainPlayerServiceWrongSideRight()
	{

		mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));
		Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(45.0f, mTarget, getPlayerPower());
		SetPlayerTargetVisibility(true);
	}

	/// <summary>
	/// Launches the training protection shot at the side chosen earlier. The launch itself happens
	/// inside setTargetPosition when trainProtectionHasStarted is true.
	/// </summary>
	void trainPlayerProtectionButtonDelay()
	{

		setTargetPosition(trainGivingSortWhileProtection);
	}
	/// <summary>
	/// Places the splash at the hitting point. It uses the smash variant when canSmash is set at
	/// the moment of the call.
	/// </summary>
	void splashAnimation()
	{

		mSplashAnim.setSplashPostion(mHittngPoint);
		if (canSmash)
		{
			mSplashAnim.playSplashAnim("Smash");
		}
		else
		{
			mSplashAnim.playSplashAnim("Normal");
		}
	}

	/// <summary>
	/// Lesson launch for a left swipe. The target is chosen at random within the AI's left half
	/// (points 0 to 1 in x, 6 to 3 in z). The angle depends on the lesson: 45 degrees for service,
	/// 50 for smash, 65 for loft, 55 for investment or protection. The health lesson moves nothing
	/// here and only sets the AI flags.
	/// </summary>
	void TrainingSwipeLeftService()
	{
		// way
		if (!Train_GameManager.objTrain_GameManager.trainingHealth)
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));

		}

		// service 
		if (Train_GameManager.objTrain_GameManager.trainingService)
		{

			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(45.0f, mTarget, getPlayerPower());

		}

		// smash
		if (Train_GameManager.objTrain_GameManager.trainingSmash)
		{

			trainingAiAbleToHit = true;
			AIAnimateTotarget = true;
			Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(false);
			SmashParticle.Play();
			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, getPlayerPower());
			ResetTriggers();

		}

		// loft 
		if (Train_GameManager.objTrain_GameManager.trainingLoft)
		{

			trainingAiAbleToHit = true;
			AIAnimateTotarget = true;
			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(65.0f, mTarget, getPlayerPower());

		}

		// investment && protection
		if (Train_GameManager.objTrain_GameManager.trainingInvestment || Train_GameManager.objTrain_GameManager.trainingProtection)
		{

			trainingAiAbleToHit = true;
			AIAnimateTotarget = true;
			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(55.0f, mTarget, getPlayerPower());

		}

		// health
		if (Train_GameManager.objTrain_GameManager.trainingHealth)
		{

			trainingAiAbleToHit = true;
			AIAnimateTotarget = true;

		}

		SetPlayerTargetVisibility(true);

		Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);

	}

	/// <summary>
	/// Mirror of TrainingSwipeLeftService for the AI's right half (points 1 to 2 in x). It has no
	/// investment or protection branch, and smash does not play the particle here.
	/// </summary>
	void TrainingSwipeRightService()
	{

		// way
		if (!Train_GameManager.objTrain_GameManager.trainingHealth)
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));

		}

		// service
		if (Train_GameManager.objTrain_GameManager.trainingService)
		{

			AIAnimateTotarget = true;
			trainingAiAbleToHit = true;
			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(45.0f, mTarget, getPlayerPower());

		}

		// smash
		if (Train_GameManager.objTrain_GameManager.trainingSmash)
		{

			AIAnimateTotarget = true;
			trainingAiAbleToHit = true;
			Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(false);
			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, getPlayerPower());

		}

		// loft
		if (Train_GameManager.objTrain_GameManager.trainingLoft)
		{

			AIAnimateTotarget = true;
			trainingAiAbleToHit = true;
			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(65.0f, mTarget, getPlayerPower());

		}

		// health
		if (Train_GameManager.objTrain_GameManager.trainingHealth)
		{

			AIAnimateTotarget = true;
			trainingAiAbleToHit = true;

		}

		SetPlayerTargetVisibility(true);

		Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);
	}

	/// <summary>
	/// Training movement. It mirrors AnimatePlayer's run-to-target logic, but runs the jump and
	/// landing only during the smash lesson and adds a ResetTriggers call when the jump starts.
	/// </summary>
	void TrainingPlayerAnimate()
	{
		// Animate player to target position...
		if (Train_AiManager.objTrain_AiManager.playerAnimateTotarget)
		{
			playerTakeShot = false;
			if (!isRunning)
			{

				playerAnimatorController.SetBool("canRun", true);
				isRunning = true;
			}
			// The run target is the AI's aim point, offset 1 unit in z: +1 for a normal shot, −1
			// for a loft.
			Vector3 newPos;
			if (!Train_AiManager.objTrain_AiManager.mAIHitLoft)
			{

				newPos = new Vector3(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, Train_AiManager.objTrain_AiManager.mTarget.transform.position.z + 1.0f);

			}
			else
			{

				newPos = new Vector3(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, Train_AiManager.objTrain_AiManager.mTarget.transform.position.z - 1.0f);

			}
			// For an out shot, x is clamped to the sideline points (mPlayerPositionSides 2 or 4).
			// A front-out shot keeps the target's x and uses point 4's z instead.
			if (Train_AiManager.objTrain_AiManager.mAIHitOut)
			{

				if (Train_AiManager.objTrain_AiManager.mTarget.transform.position.x >= mPlayerPositionSides[2].transform.position.x && Train_AiManager.objTrain_AiManager.mAIHitFronOut == false)
				{

					newPos = new Vector3(mPlayerPositionSides[2].transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, Train_AiManager.objTrain_AiManager.mTarget.transform.position.z + 1.0f);

				}
				else if (Train_AiManager.objTrain_AiManager.mTarget.transform.position.x <= mPlayerPositionSides[4].transform.position.x && Train_AiManager.objTrain_AiManager.mAIHitFronOut == false)
				{

					newPos = new Vector3(mPlayerPositionSides[4].transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, Train_AiManager.objTrain_AiManager.mTarget.transform.position.z + 1.0f);

				}
				else if (Train_AiManager.objTrain_AiManager.mAIHitFronOut == true)
				{

					newPos = new Vector3(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, mPlayerPositionSides[4].transform.position.z);
				}
			}
			// Moves at the agility speed, for example 60 / 15 + 7.5 = 11.5 units per second.
			// Arrival counts within 0.5 units.
			transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * getPlayerAgilityValue());

			if (Vector3.Distance(transform.position, newPos) < 0.5f)
			{

				if (isRunning)
				{

					playerAnimatorController.SetBool("canRun", false);
					isRunning = false;

				}
				// A loft arms the jump (mPlayerJump) instead of the ground swing
				// (isPlayingNormal). Both set hasHit.
				if (Train_AiManager.objTrain_AiManager.mAIHitLoft)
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
				Train_AiManager.objTrain_AiManager.playerAnimateTotarget = false;
			}
		}

		// smash
		if (Train_GameManager.objTrain_GameManager.trainingSmash)
		{

			// The jump starts only when the shuttle is within 12 units. It rises at 5 units/s
			// until y reaches mPlayerJumpHeight, or until the shuttle is at most 6 units above the
			// player.
			if (mPlayerJump && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 12.0f)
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
					ResetTriggers();

				}
				transform.Translate(Vector3.up * Time.deltaTime * 5.0f, Space.World);
				// full jump
				if (transform.position.y >= mPlayerJumpHeight || Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position.y - transform.position.y <= 6)
				{

					mPlayerJump = false;
					mPlayerResetJump = true;
					if (hasJump)
					{

						hasJump = false;
					}

				}

			}

			// Falls at 6 units/s back to ground level (-12.963). After a net shot the player does
			// not run back; otherwise it runs back if still able to hit.
			if (mPlayerResetJump)
			{
				transform.Translate(Vector3.down * Time.deltaTime * 6.0f, Space.World);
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
	}

	/// <summary>
	/// Training serve launched after the service swipe. Side is judged by whether the player's x is
	/// right or left of mPlayerPositionSides[3], and compared with playerStandingSide. A "Right"
	/// label on the right of point 3, or "Left" on the left, counts as a foul: the serve goes into
	/// the box between AI points 1 and 2, or 0 and 1, and the AI does not run.
	/// </summary>
	public void TrainingplayerService()
	{

		Train_shuttleCockManager.objTrain_shuttleCockManager.EnableShuttleVisibility(true);
		// Stops any investment hand particle before the serve is launched.
		deciableInvestmentEvent();
		if (mPlayerPositionSides[3].transform.position.x < transform.position.x)
		{

			if (playerStandingSide == "Right")
			{

				mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));
				AIAnimateTotarget = false;
				SetPlayerTargetVisibility(true);
				Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, getPlayerPower());
				playerFoul = true;
			}
			else
			{

				playerTakeShot = true;
				AIAnimateTotarget = true;
				Train_AiManager.objTrain_AiManager.isAIAbleToHit = true;
				// A valid training serve keeps the target chosen earlier, lets the AI hit, and
				// sends the player back to centre.
				Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, getPlayerPower());

			}

		}
		if (mPlayerPositionSides[3].transform.position.x > transform.position.x)
		{

			if (playerStandingSide == "Left")
			{

				AIAnimateTotarget = false;
				SetPlayerTargetVisibility(true);
				mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));
				Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, getPlayerPower());
				playerFoul = true;

			}
			else
			{

				AIAnimateTotarget = true;
				playerTakeShot = true;
				Train_AiManager.objTrain_AiManager.isAIAbleToHit = true;
				Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, getPlayerPower());
			}
		}

		if (AudioManager.Instance)
		{

			AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
		}

		isPlayerServing = false;
		SetPlayerTargetVisibility(true);
		// Turns camera follow on once the serve has gone.
		isFollowCamera = true;
	}

	void ResetJump()
	{

		playerAnimatorController.SetBool("canJump", false);
	}

	// setting target for investment
	void setTargetInvestment()
	{

		int randomInvestmentSide = Random.Range(0, 2);
		if (randomInvestmentSide == 0)
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));

		}
		else
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));

		}

	}

	/// <summary>
	/// Regular-play movement: run back to centre after a shot, run toward the AI's target when
	/// asked, then handle the jump and landing for lofts. The AI manager sets
	/// playerAnimateTotarget; this method clears it on arrival.
	/// </summary>
	void AnimatePlayer()
	{

		if (playerTakeShot)
		{

			transform.position = Vector3.MoveTowards(transform.position, mPlayerPositionSides[3].transform.position, Time.deltaTime * getPlayerAgilityValue());
			if (!isRunning)
			{

				playerAnimatorController.SetBool("canRun", true);
				isRunning = true;

			}

			// Arrival at centre counts within 0.1 units, much tighter than the 0.5-unit arrival at
			// the run target.
			if (Vector3.Distance(transform.position, mPlayerPositionSides[3].transform.position) < 0.1f && isRunning)
			{

				playerAnimatorController.SetBool("canRun", false);
				isRunning = false;
				playerTakeShot = false;

			}
		}
		// Animate player to target position...
		if (Train_AiManager.objTrain_AiManager.playerAnimateTotarget)
		{

			playerTakeShot = false;
			// run animation
			if (!isRunning)
			{

				playerAnimatorController.SetBool("canRun", true);
				isRunning = true;

			}
			Vector3 newPos;
			if (Train_AiManager.objTrain_AiManager.mAIHitLoft)
			{

				newPos = new Vector3(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, Train_AiManager.objTrain_AiManager.mTarget.transform.position.z - 1.0f);

			}
			else
			{

				newPos = new Vector3(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, Train_AiManager.objTrain_AiManager.mTarget.transform.position.z + 1.0f);

			}

			if (Train_AiManager.objTrain_AiManager.mAIHitOut)
			{

				if (Train_AiManager.objTrain_AiManager.mTarget.transform.position.x >= mPlayerPositionSides[2].transform.position.x && Train_AiManager.objTrain_AiManager.mAIHitFronOut == false)
				{

					newPos = new Vector3(mPlayerPositionSides[2].transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, Train_AiManager.objTrain_AiManager.mTarget.transform.position.z + 1.0f);

				}
				else if (Train_AiManager.objTrain_AiManager.mTarget.transform.position.x <= mPlayerPositionSides[4].transform.position.x && Train_AiManager.objTrain_AiManager.mAIHitFronOut == false)
				{

					newPos = new Vector3(mPlayerPositionSides[4].transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, Train_AiManager.objTrain_AiManager.mTarget.transform.position.z + 1.0f);

				}
				else if (Train_AiManager.objTrain_AiManager.mAIHitFronOut == true)
				{

					newPos = new Vector3(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.y, mPlayerPositionSides[4].transform.position.z);
				}
			}
			transform.position = Vector3.MoveTowards(transform.position, newPos, Time.deltaTime * getPlayerAgilityValue());

			if (Vector3.Distance(transform.position, newPos) < 0.5f)
			{

				if (isRunning)
				{

					playerAnimatorController.SetBool("canRun", false);
					isRunning = false;

				}
				if (Train_AiManager.objTrain_AiManager.mAIHitLoft)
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
				Train_AiManager.objTrain_AiManager.playerAnimateTotarget = false;
			}
		}

		// Jump start: the canJump animation and canSmash are set once per jump, and hasJump is
		// cleared again at the top, so the next jump can re-arm them.
		if (mPlayerJump && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 12.0f)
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
			transform.Translate(Vector3.up * Time.deltaTime * 5.0f, Space.World);
			// full jump
			if (transform.position.y >= mPlayerJumpHeight || Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position.y - transform.position.y <= 6)
			{

				mPlayerJump = false;
				mPlayerResetJump = true;
				if (hasJump)
				{

					hasJump = false;

				}
			}
		}

		// The landing height matches the y used by setPlayerPosition, so the player returns to the
		// serving ground level.
		if (mPlayerResetJump)
		{

			transform.Translate(Vector3.down * Time.deltaTime * 6.0f, Space.World);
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

	// swipe handler
	void HandleSwipe(string side)
	{
		if (m_rulesScreen.gameObject.activeInHierarchy || Time.timeScale == 0.0f)
			return;
		// service slide; // slidebar
		if (isPlayerServing)
		{
			// Recorded as soon as a serve swipe is taken. While set, the investment blocks in
			// Update and the protection retargeting are skipped.
			isPlayerLeftShuttleOnService = true;
			if (side == "Left")
			{

				ServiceDirectionSide = "Left";
				isPlayerServing = false;
				playerAnimatorController.SetTrigger("canService");
				// The shuttle is launched by playerService 0.5 s later. The foul checks below run
				// immediately, using the player's x compared with point 3.
				Invoke("playerService", 0.5f);

			}
			else if (side == "Right")
			{

				ServiceDirectionSide = "Right";
				isPlayerServing = false;
				playerAnimatorController.SetTrigger("canService");
				Invoke("playerService", 0.5f);

			}

			// A serve must be diagonal. On the right of point 3 a "Right" swipe is a foul, and on
			// the left a "Left" swipe is a foul.
			if (mPlayerPositionSides[3].transform.position.x < transform.position.x && ServiceDirectionSide == "Right")
			{

				playerFoul = true;

			}

			if (mPlayerPositionSides[3].transform.position.x > transform.position.x && ServiceDirectionSide == "Left")
			{

				playerFoul = true;
			}
			// The auto-serve from investment hides the trail; every other serve shows it.
			if (isAutoServiceForTrailRenderer)
			{

				Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(false);

			}
			else
			{

				Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);

			}

			mServiceSlider.StopAndHideServiceSlider();
			Train_shuttleCockManager.objTrain_shuttleCockManager.SetTrailRendererColor(mServiceSlider.GetServeTiming());
		}

		// swipe train
		else if (isSwipe)
		{


			// normal swipe
			if (Train_AiManager.objTrain_AiManager.mAIHitOut)
			{

				// Swiping at an out shot does nothing; the player is unable to hit and the method
				// returns.
				isPlayerAbleToHit = false;

			}
			else
			{
				isPlayerAbleToHit = true;
			}

			if (!isPlayerAbleToHit)
			{

				return;

			}

			// Must run before the accuracy rolls below, because getPlayerAccuracyProbability reads
			// the mSlider bucket that checkSwipe writes.
			checkSwipe();

			if (side == "Left")
			{

				// The first roll decides whether the shot fails. A short swipe goes into the net
				// and a long swipe goes out wide. The probability is lower for higher accuracy and
				// for better timing.
				if (getPlayerAccuracyProbability())
				{

					if (SwipeHandler.instance.getSwipeDistance() <= minSwipeDistance)
					{

						setTargetOut("NetLeft");

					}
					else
					{

						setTargetOut("Left");

					}
				}
				else
				{

					// A good shot then rolls again. On success it becomes a loft, unless the AI
					// lofted, in which case it stays near or far. On failure it is marked
					// isSmashRunning and goes near (short swipe) or far (long swipe).
					if (SwipeHandler.instance.getSwipeDistance() <= minSwipeDistance)
					{

						if (getPlayerAccuracyProbability())
						{

							if (!Train_AiManager.objTrain_AiManager.mAIHitLoft)
							{

								mPlayerHitLoft = true;
								setTargetPosition("isLoftLeft");

							}
							else
							{

								setTargetPosition("LeftNear");

							}

						}
						else
						{

							isSmashRunning = true;
							setTargetPosition("LeftNear");

						}

					}
					else
					{

						if (getPlayerAccuracyProbability())
						{

							if (!Train_AiManager.objTrain_AiManager.mAIHitLoft)
							{

								mPlayerHitLoft = true;
								setTargetPosition("isLoftLeft");

							}
							else
							{

								setTargetPosition("LeftFar");

							}

						}
						else
						{

							isSmashRunning = true;
							setTargetPosition("LeftFar");

						}



					}

				}

			}
			else if (side == "Right")
			{

				if (getPlayerAccuracyProbability())
				{

					// For a right swipe the short-swipe test is getSwipeDistance() >=
					// -minSwipeDistance, while the left swipe uses <= minSwipeDistance.
					if (SwipeHandler.instance.getSwipeDistance() >= -minSwipeDistance)
					{

						setTargetOut("NetRight");

					}
					else
					{

						setTargetOut("Right");

					}

				}
				else
				{

					if (SwipeHandler.instance.getSwipeDistance() >= -minSwipeDistance)
					{

						if (getPlayerAccuracyProbability())
						{

							if (!Train_AiManager.objTrain_AiManager.mAIHitLoft)
							{

								mPlayerHitLoft = true;
								setTargetPosition("isLoftRight");

							}
							else
							{

								setTargetPosition("RightNear");

							}

						}
						else
						{

							isSmashRunning = true;
							setTargetPosition("RightNear");

						}


					}
					else
					{

						if (getPlayerAccuracyProbability())
						{

							if (!Train_AiManager.objTrain_AiManager.mAIHitLoft)
							{

								mPlayerHitLoft = true;
								setTargetPosition("isLoftRight");

							}
							else
							{
								Debug.Log("Smash 2");
								setTargetPosition("RightFar");

							}

						}
						else
						{

							isSmashRunning = true;

							setTargetPosition("RightFar");
						}


					}
				}

			}

			// Consumes the swipe so the next shot needs a new one. The trail is switched on for
			// the coming flight.
			isSwipe = false;
			Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);
		}

	}


	/// <summary>
	/// Resets the jump state, then places the player. When serving, the player goes 1 unit to
	/// either side of point 3 at ground height and aims at the diagonal service box. When not
	/// serving, a random spot is picked in the left or right zone.
	/// </summary>
	public void setPlayerPosition(bool isAIpositionLeft)
	{

		mPlayerJump = false;
		mPlayerResetJump = false;
		if (isPlayerServing)
		{

			if (!isAIpositionLeft)
			{

				// AI on the right puts the player right of point 3, which pairs with the
				// "ServiceLeft" target and a left swipe in playerService.
				transform.position = new Vector3(mPlayerPositionSides[3].transform.position.x + 1f, -12.963f, mPlayerPositionSides[3].transform.position.z);
				setTargetPosition("ServiceLeft");
			}
			if (isAIpositionLeft)
			{

				transform.position = new Vector3(mPlayerPositionSides[3].transform.position.x - 1f, -12.963f, mPlayerPositionSides[3].transform.position.z);
				setTargetPosition("ServiceRight");

			}
		}
		else
		{

			if (isAIpositionLeft)
			{

				transform.position = new Vector3(Random.Range(mPlayerPositionSides[1].transform.position.x, mPlayerPositionSides[2].transform.position.x - 1f), transform.position.y, Random.Range(mPlayerPositionSides[2].transform.position.z, mPlayerPositionSides[6].transform.position.z + 1f));

			}
			if (!isAIpositionLeft)
			{

				transform.position = new Vector3(Random.Range(mPlayerPositionSides[0].transform.position.x + 1f, mPlayerPositionSides[1].transform.position.x), transform.position.y, Random.Range(mPlayerPositionSides[2].transform.position.z, mPlayerPositionSides[6].transform.position.z + 1f));

			}
		}


	}

	/// <summary>
	/// Puts the shuttle beside the player at serve height (y -10.72, 1 unit ahead in z) and starts
	/// the service timing slider.
	/// </summary>
	public void setShuttlePosition()
	{

		Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position = new Vector3(transform.position.x, -10.72f, transform.position.z + 1f);
		mServiceSlider.ShowServiceSlider();
		mServiceSlider.StartSliding();
	}

	// target accoding to swip
	public void setTargetPosition(string side)
	{

		// Clears the net and out flags so that a normal target is not treated as a fault shot.
		hitOnNet = false;
		mPlayerHitOut = false;
		Train_shuttleCockManager.objTrain_shuttleCockManager.EnableShuttleVisibility(true);
		if (side == "ServiceRight")
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.z));
		}
		else if (side == "ServiceLeft")
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.z));

		}
		else if (side == "RightFar")
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));

		}
		else if (side == "RightNear")
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.z));
		}
		else if (side == "LeftFar")
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));

		}
		else if (side == "LeftNear")
		{

			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.z));

		}
		else if (side == "isLoftRight")
		{

			mPlayerHitLoft = true;
			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z));

		}
		else if (side == "isLoftLeft")
		{

			mPlayerHitLoft = true;
			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z));

		}

		mPlayerHitOut = false;

		// The training flags below also launch the shuttle from here, at twice the normal power.
		// Callers set these flags first and then call this method to fire the shot.
		if (Train_GameManager.objTrain_GameManager.isTrainingMode && trainProtectionHasStarted == true)
		{

			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, 2f * getPlayerPower());

		}
		if (isHealthRunning && Train_GameManager.objTrain_GameManager.isTrainingMode)
		{

			Train_shuttleCockManager.objTrain_shuttleCockManager.EnableShuttleVisibility(true);
			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, 2f * getPlayerPower());
			// Clearing isHealthRunning makes the health lesson launch from here only once.
			isHealthRunning = false;

		}
		if (isInvestmentRunning && Train_GameManager.objTrain_GameManager.isTrainingMode)
		{

			particleShotAtPlayerHand.Play();
			Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(55.0f, mTarget, 2f * getPlayerPower());

		}


	}
	/// <summary>
	/// Grades the swipe by the fraction of the shuttle's flight that had passed: under 0.3 is very
	/// early, up to 0.6 early, up to 0.8 good, up to 0.9 late, and beyond that very late. For
	/// example, 1.4 s into a 2 s flight is 0.7, which gives "Good Timing" and value 2. At exactly
	/// 0.6 the earlier branch wins, giving "Early".
	/// </summary>
	void checkSwipe()
	{

		flight_duration = Train_shuttleCockManager.objTrain_shuttleCockManager.getFlightDuration();
		elapse_time = Train_shuttleCockManager.objTrain_shuttleCockManager.getElapsetime();
		// timebar logic
		if (elapse_time < flight_duration * 0.3f)
		{

			swipeText.text = "Very Early";
			mSlider.value = 0;

		}
		else if (elapse_time >= flight_duration * 0.3f && elapse_time <= flight_duration * 0.6f)
		{

			swipeText.text = "Early";
			mSlider.value = 1;

		}
		else if (elapse_time >= flight_duration * 0.6f && elapse_time <= flight_duration * 0.8f)
		{

			swipeText.text = "Good Timing";
			mSlider.value = 2;

		}
		else if (elapse_time >= flight_duration * 0.8f && elapse_time <= flight_duration * 0.9f)
		{

			swipeText.text = "Late";
			mSlider.value = 3;

		}
		else if (elapse_time >= flight_duration * 0.9f)
		{

			swipeText.text = "Very Late";
			mSlider.value = 4;

		}

	}
	/// <summary>
	/// Aims a failed shot. Right and Left land 1 to 4 units beyond the sideline points and 1.5 to
	/// 3.5 units past point 6. Net shots put mNetTarget on the net plane, with height kept 0.2
	/// units inside the net points, and mTarget directly below it in the near zone.
	/// </summary>
	void setTargetOut(string side)
	{

		mPlayerHitOut = true;
		Train_AiManager.objTrain_AiManager.StopRunAnim();


		if (side == "Right")
		{

			Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("outshots");
			hitOnNet = false;
			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x + 1.0f, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x + 4.0f), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z + 1.5f, Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z + 3.5f));

		}
		else if (side == "Left")
		{

			hitOnNet = false;
			Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("outshots");
			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x - 1.0f, Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x - 4.0f), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z + 1.5f, Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z + 3.5f));

		}
		else if (side == "Front")
		{

			hitOnNet = false;
			Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("outshots");
			mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[4].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[4].transform.position.z + 1.5f, Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z + 3.5f));

		}
		else if (side == "NetRight")
		{

			hitOnNet = true;
			Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("netshots");
			// A net shot stops the AI from running, since the shuttle will not reach it.
			AIAnimateTotarget = false;
			mNetTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mTarget.transform.position.x, mNetTargetPoints[2].transform.position.x), Random.Range(mNetTargetPoints[1].transform.position.y + 0.2f, mNetTargetPoints[0].transform.position.y - 0.2f), mNetTargetPoints[1].transform.position.z);
			mTarget.transform.position = new Vector3(mNetTarget.transform.position.x, mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.z));
		}

		else if (side == "NetLeft")
		{

			AIAnimateTotarget = false;
			hitOnNet = true;
			Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("netshots");
			mNetTarget.transform.position = new Vector3(Random.Range(mNetTargetPoints[0].transform.position.x, Train_AiManager.objTrain_AiManager.mTarget.transform.position.x), Random.Range(mNetTargetPoints[1].transform.position.y + 0.2f, mNetTargetPoints[0].transform.position.y - 0.2f), mNetTargetPoints[1].transform.position.z);
			mTarget.transform.position = new Vector3(mNetTarget.transform.position.x, mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.z));

		}
	}


	/// <summary>
	/// Launches a regular serve 0.5 s after the swipe. It compares the swipe direction with which
	/// side of point 3 the player stands on. A same-side swipe is a foul: it re-aims into that box
	/// and keeps the AI still. A diagonal swipe keeps the service target from setPlayerPosition.
	/// </summary>
	void playerService()
	{

		if (mPlayerPositionSides[3].transform.position.x < transform.position.x)
		{

			if (ServiceDirectionSide == "Right")
			{

				mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));
				AIAnimateTotarget = false;
				playerFoul = true;

			}
			else
			{

				playerTakeShot = true;
				AIAnimateTotarget = true;
				Train_AiManager.objTrain_AiManager.isAIAbleToHit = true;
				Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, getPlayerPower());

			}
			// The investment auto-serve uses power 100 instead of the attribute-based power (22.6
			// at 60).
			if (isAutoServiceForTrailRenderer)
			{

				Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, 100.0f);

			}
			else
			{

				Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, getPlayerPower());

			}

			restricProtectionForPlayer = true;
			SetPlayerTargetVisibility(true);
			Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);
		}
		if (mPlayerPositionSides[3].transform.position.x > transform.position.x)
		{

			if (ServiceDirectionSide == "Left")
			{

				AIAnimateTotarget = false;
				mTarget.transform.position = new Vector3(Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[0].transform.position.x, Train_AiManager.objTrain_AiManager.mAIPositionSides[1].transform.position.x), mTarget.transform.position.y, Random.Range(Train_AiManager.objTrain_AiManager.mAIPositionSides[6].transform.position.z, Train_AiManager.objTrain_AiManager.mAIPositionSides[3].transform.position.z));
				playerFoul = true;

			}
			else
			{

				AIAnimateTotarget = true;
				playerTakeShot = true;
				Train_AiManager.objTrain_AiManager.isAIAbleToHit = true;

			}

			if (isAutoServiceForTrailRenderer)
			{

				Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, 100.0f);

			}
			else
			{

				Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(50.0f, mTarget, getPlayerPower());

			}
			restricProtectionForPlayer = true;
			SetPlayerTargetVisibility(true);
			Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);

		}
		if (AudioManager.Instance)
		{

			AudioManager.Instance.PlayAudio(GameSounds.ShotSound);

		}

		// Ends the serve state and clears the auto-serve flag, so the next serve uses normal
		// power.
		isPlayerServing = false;
		isAutoServiceForTrailRenderer = false;
		isFollowCamera = true;
	}


	/// <summary>
	/// Resumes play that the health popups paused.
	/// </summary>
	void OnMaxHealthUserPopupClosed()
	{

		m_maxHealthUserPopup.HidePopup();
		Time.timeScale = 1.0f;

	}

	void OnHealthPerMatchPopupClosed()
	{

		m_healthPerMatchFinished.HidePopup();
		Time.timeScale = 1.0f;

	}

	/// <summary>
	/// Applies a health boost: +10 to each attribute, capped at 90, up to maxHeathButtonUse times
	/// per match. For example, accuracy 85 becomes min(95, 90) = 90, and an attribute already at 90
	/// or more is left unchanged.
	/// </summary>
	public void healthButtonClicked()
	{

		Time.timeScale = 1.0f;
		if (Train_GameManager.objTrain_GameManager.isTrainingMode)
		{

			EnableHeartButton(false);
			Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();
			Train_GameManager.objTrain_GameManager.HideHealthArrow();

		}
		isHealthClicked = true; // app button
		if (heartRemaining > 0)
		{

			if (!_isHeartUsed)
			{

				float tempPlayerAcc = mPlayerAccuracy + 10.0f;
				float tempPlayerAgility = mPlayerAgility + 10.0f;
				float tempPlayerPower = mPlayerPower + 10.0f;

				// Checked before the use counter, so refusing at the ceiling does not spend one of
				// the three uses.
				if (mPlayerAccuracy >= maxAttributesLimit && mPlayerAgility >= maxAttributesLimit && mPlayerPower >= maxAttributesLimit)
				{
					// Player attributes are expired
					Time.timeScale = 0.0f;
					m_maxHealthUserPopup.ShowPopup();
					return;

				}

				// The first three clicks take the counter to 3. The fourth sets _isHeartUsed, and
				// every later click then goes straight to the per-match popup.
				if (heartButtonUsedCounter < maxHeathButtonUse)
				{

					heartButtonUsedCounter++;

				}
				else
				{
					// Max user heart button usage for match exceeded

					_isHeartUsed = true;
					Time.timeScale = 0.0f;
					m_healthPerMatchFinished.ShowPopup();
					return;

				}

				heartCounterBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = heartRemaining.ToString();

				if (AudioManager.Instance)
				{

					AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);
				}

				foreach (RotateImageConstant img in m_lstPowerUpsGlow)
				{

					img.StartRotation();

				}

				// Records the health use in the match stats.
				Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("healthused");

				//resetting max to 90 from 100
				if (mPlayerAccuracy < 90f)
				{
					tempPlayerAcc = tempPlayerAcc > 90f ? 90f : tempPlayerAcc;
				}
				else
				{

					tempPlayerAcc = mPlayerAccuracy;

				}
				if (mPlayerAgility < 90f)
				{
					tempPlayerAgility = tempPlayerAgility > 90f ? 90f : tempPlayerAgility;
				}
				else
				{

					tempPlayerAgility = mPlayerAgility;

				}
				if (mPlayerPower < 90f)
				{
					tempPlayerPower = tempPlayerPower > 90f ? 90f : tempPlayerPower;
				}
				else
				{

					tempPlayerPower = mPlayerPower;

				}

				mPlayerAccuracy = tempPlayerAcc;
				accuracySlider.IncreaseSecondaryValueTo(mPlayerAccuracy, true, false, true);
				mPlayerAgility = tempPlayerAgility;
				agilitySlider.IncreaseSecondaryValueTo(mPlayerAgility, true, false, true);
				mPlayerPower = tempPlayerPower;
				powerSlider.IncreaseSecondaryValueTo(mPlayerPower, true, false, true);

				//glow across power ups
				m_healthGlow.SetActive(true);
				m_attributePanelGlow.SetActive(true);

				// Restarting the coroutine makes repeated clicks keep the glow on for 2 s after
				// the latest click.
				if (m_hideHealthGlowRoutine != null)
					StopCoroutine(m_hideHealthGlowRoutine);
				m_hideHealthGlowRoutine = StartCoroutine(HideHealthGlow());

				// Saves the boosted agility as the baseline that protection will later return to.
				currentAgility = mPlayerAgility;

				if (heartRemaining <= 0)
				{

					heartCounterBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "+";

				}

			}
			else
			{

				Time.timeScale = 0.0f;

				m_healthPerMatchFinished.ShowPopup();
			}


		}
		else // ask for powerpoints to continue
		{


			// With no health left, the power-ups screen opens instead.
			Train_UIGameManager.objTrain_UIGameManager.ShowPowerupsScreen();
		}

	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so the glow stays on for longer if the game is paused
	/// during these two seconds.
	/// </summary>
	IEnumerator HideHealthGlow()
	{
		yield return new WaitForSeconds(2.0f);
		m_healthGlow.SetActive(false);
		m_attributePanelGlow.SetActive(false);
		StopCoroutine(HideHealthGlow());
	}


	/// <summary>
	/// Enabling makes both buttons interactable. Disabling them while no health is left sets
	/// interactable to !enable, which is true. Disabling with health left makes them
	/// non-interactable.
	/// </summary>
	public void EnableHeartButton(bool enable)
	{
		if (enable)
		{


			heartButton.interactable = enable;
			heartCounterBtn.interactable = enable;

		}
		else if (!enable && heartRemaining <= 0)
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

	/// <summary>
	/// Enabling is skipped while an investment is active. As with the heart buttons, disabling with
	/// no uses left sets interactable to true.
	/// </summary>
	public void enableInvestmentButton(bool enable)
	{



		if (enable)
		{

			if (isInvestmentEnable == false)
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

	/// <summary>
	/// Enabling is skipped once protection has been used in this rally. Disabling with no uses left
	/// sets interactable to true.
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
		else if (!enable && protectionsRemaining <= 0)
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

	/// <summary>
	/// Starts an investment power shot. If the player is serving outside training, the serve is
	/// played automatically as a power serve. Otherwise the flags are armed for the investment
	/// block in Update. The other power-up buttons are disabled while it is pending.
	/// </summary>
	public void investmentButtonClick()
	{

		Debug.Log("Investment button Clicked now");

		Time.timeScale = 1.0f;
		if (Train_GameManager.objTrain_GameManager.isTrainingMode)
		{


			// In training, the investment lesson block in Update picks up this flag.
			trainIsInvestmentClicked = true;
			Train_GameManager.objTrain_GameManager.CorrectSwipeTraining();
			Train_GameManager.objTrain_GameManager.HideInvestmentArrow();

		}
		if (investmentRemaining > 0)
		{

			if (isPlayerServing)
			{


				serviceOnInvestment = true;
				if (!Train_GameManager.objTrain_GameManager.isTrainingMode)
				{
					playAutoService();
					Debug.Log("serviceOnInvestment");
					Train_UIGameManager.objTrain_UIGameManager.m_winType = Train_UIGameManager.WinType.Powershot;
				}


			}

			else if (playerTakeShot == false)
			{

				isInvestmentEnable = true;
				isInvestmentRunning = true;

			}






			if (AudioManager.Instance)
			{

				AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);

			}

			Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("investmentused");
			investmentCountButton.GetComponentInChildren<UnityEngine.UI.Text>().text = investmentRemaining.ToString();


			// Set whether or not the player is serving. When serving, the serviceOnInvestment
			// block in Update clears it again.
			isInvestmentEnable = true;

			enableProtectionbutton(false);

			enableInvestmentButton(false);

			EnableHeartButton(false);
			m_investmentGlow.SetActive(true);

			if (investmentRemaining <= 0)
			{

				investmentCountButton.GetComponentInChildren<UnityEngine.UI.Text>().text = "+";


			}

		}
		else
		{

			Train_UIGameManager.objTrain_UIGameManager.ShowPowerupsScreen();

		}

		if (AudioManager.Instance)
		{

			AudioManager.Instance.PlayAudio(GameSounds.ShotSound);

		}
	}

	/// <summary>
	/// Starts protection. In all cases it disables the heart button and shows the glow. After a
	/// foul it stops before maxing the sliders or calling protectionButtonClicked.
	/// </summary>
	public void onProtectionButtonClicked()
	{

		Time.timeScale = 1.0f;
		if (Train_GameManager.objTrain_GameManager.isTrainingMode)
		{

			Train_GameManager.objTrain_GameManager.HideProtectionArrow();
		}

		if (protectionsRemaining > 0)
		{

			if (AudioManager.Instance)
			{

				AudioManager.Instance.PlayAudio(GameSounds.ButtonSound);
			}

			Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats("protectionused");
			_canHeartBeUsed = false;

			EnableHeartButton(false);
			m_protectionGlow.SetActive(true);

			if (playerFoul == true)
			{

				return;

			}

			// The secondary bars go to their maximum; onProtectionUseComplete resets them to their
			// previous values.
			accuracySlider.setSecondaryToMax(true, false);

			agilitySlider.setSecondaryToMax(true, false);
			powerSlider.setSecondaryToMax(true, false);

			protectionCount.GetComponentInChildren<UnityEngine.UI.Text>().text = protectionsRemaining.ToString();
			protectionButtonClicked();

			foreach (RotateImageConstant img in m_lstPowerUpsGlow)
			{

				img.StartRotation();

			}

			if (protectionsRemaining <= 0)
			{

				protectionCount.GetComponentInChildren<UnityEngine.UI.Text>().text = "+";

			}
		}
		else
		{

			Train_UIGameManager.objTrain_UIGameManager.ShowPowerupsScreen();

		}

	}

	/// <summary>
	/// Refills the counters to 10 when GameConfig exists. It does nothing outside training.
	/// </summary>
	public void UpdatePowerupsCounters()
	{

		if (!Train_GameManager.objTrain_GameManager.isTrainingMode)
		{

			return;

		}

		if (GameConfig.Instance)
		{

			heartRemaining = 10;

		}
		heartCounterBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = heartRemaining.ToString();
		if (heartRemaining <= 0)
		{

			heartCounterBtn.GetComponentInChildren<UnityEngine.UI.Text>().text = "+";

		}

		if (GameConfig.Instance)
		{

			protectionsRemaining = 10;

		}
		protectionCount.GetComponentInChildren<UnityEngine.UI.Text>().text = protectionsRemaining.ToString();
		if (protectionsRemaining <= 0)
		{

			protectionCount.GetComponentInChildren<UnityEngine.UI.Text>().text = "+";

		}

		if (GameConfig.Instance)
		{

			investmentRemaining = 10;

		}
		investmentCountButton.GetComponentInChildren<UnityEngine.UI.Text>().text = investmentRemaining.ToString();
		if (investmentRemaining <= 0)
		{

			investmentCountButton.GetComponentInChildren<UnityEngine.UI.Text>().text = "+";

		}
	}

	/// <summary>
	/// Undoes protection: shows the heart button again, hides the shield, restores agility and the
	/// slider values. The glow rotation is stopped only if no health was used, because health also
	/// starts that rotation.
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

			foreach (RotateImageConstant img in m_lstPowerUpsGlow)
			{

				img.StopRotation();

			}

		}

		if (Train_GameManager.objTrain_GameManager.isTrainingMode)
		{

			// In training, the game manager then chooses the next shot for the lesson.
			Train_GameManager.objTrain_GameManager.setDecideShort();
		}
	}

	public void trainOnHealthComplete()
	{

		accuracySlider.ResetToPrevious();

		agilitySlider.ResetToPrevious();
		powerSlider.ResetToPrevious();

	}

	/// <summary>
	/// Applies protection once per rally, guarded by hitProtection. It raises agility to 90 (run
	/// speed 90 / 15 + 7.5 = 13.5) and forces the good-timing bucket. In normal play it then either
	/// auto-serves or, if the player is not serving and has no shot or serve on its way, gives the
	/// player a random target.
	/// </summary>
	public void protectionButtonClicked()
	{

		if (!hitProtection)
		{


			enableShieldOnPlayer(true);

			mPlayerAgility = 90f;
			isPlayerAbleToHit = true;
			isProtectionClicked = true;
			isProtectionUsed = true;
			hitProtection = true;
			enableProtectionbutton(false);
			enableInvestmentButton(false);


			isSwipe = false;
			swipeText.text = "Good Timing";
			mSlider.value = 2;

			if (isPlayerServing)
			{

				if (!Train_GameManager.objTrain_GameManager.isTrainingMode)
				{
					playAutoService();
				}

			}
			else if (isPlayerServing == false)
			{

				if (!Train_GameManager.objTrain_GameManager.isTrainingMode)
				{

					// block for Protection while target is given off sceeen
					if (restricProtectionForPlayer)
					{

						return;
					}

					//ADD THIS FOR MISSED SERVICE IN SERVICE PROTECTION
					if (isPlayerLeftShuttleOnService)
					{

						return;
					}

					if (!isPlayerServing)
					{
						// When the AI lofted, Random.Range(1, 5) leaves out case 0, so the choice
						// is among the four near and far targets.
						int sortTobeGiven;
						if (!Train_AiManager.objTrain_AiManager.mAIHitLoft)
						{

							sortTobeGiven = Random.Range(0, 5);

						}
						else
						{

							sortTobeGiven = Random.Range(1, 5);

						}

						if (sortTobeGiven == 0)
						{

							setTargetPosition("isLoft");

						}
						else if (sortTobeGiven == 1)
						{

							setTargetPosition("LeftNear");

						}
						else if (sortTobeGiven == 2)
						{

							setTargetPosition("LeftFar");

						}
						else if (sortTobeGiven == 3)
						{

							setTargetPosition("RightNear");

						}
						else
						{

							setTargetPosition("RightFar");
						}
						// A lofted AI shot leaves the trail state unchanged.
						if (!Train_AiManager.objTrain_AiManager.mAIHitLoft)
						{

							Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);

						}

					}

				}
			}
		}

	}
	// deciable investment event on service
	public void deciableInvestmentEvent()
	{

		particleShotAtPlayerHand.Stop();

	}
	/// <summary>
	/// Returns agility to the baseline saved in currentAgility.
	/// </summary>
	void resetPlayerAgility()
	{

		mPlayerAgility = currentAgility;

	}


	/// <summary>
	/// Sets player and AI attributes back to 50 and resets the slider bars in order: secondary
	/// values, previous values, secondary fills, then the primary values. It also clears the
	/// health-use count and stops the glow rotation.
	/// </summary>
	public void resetAllPowervalues()
	{

		mPlayerAccuracy = 50.0f;
		mPlayerPower = 50.0f;
		mPlayerAgility = 50.0f;

		currentAgility = mPlayerAgility;
		accuracySlider.ResetSecondaryToZero();
		agilitySlider.ResetSecondaryToZero();
		powerSlider.ResetSecondaryToZero();
		accuracySlider.ResetToPrevious();
		agilitySlider.ResetToPrevious();
		powerSlider.ResetToPrevious();
		accuracySlider.ResetSecondaryFillToZero();
		agilitySlider.ResetSecondaryFillToZero();
		powerSlider.ResetSecondaryFillToZero();
		accuracySlider.setPrimaryInitialValue(0, 100, mPlayerAccuracy);

		agilitySlider.setPrimaryInitialValue(0, 100, mPlayerAgility);
		powerSlider.setPrimaryInitialValue(0, 100, mPlayerPower);
		heartButtonUsedCounter = 0;

		foreach (RotateImageConstant img in m_lstPowerUpsGlow)
		{

			img.StopRotation();

		}
		// AI attributes reset
		Train_AiManager.objTrain_AiManager.mAIAccuracy = 50.0f;
		Train_AiManager.objTrain_AiManager.AIAgility = 50.0f;
		Train_AiManager.objTrain_AiManager.mAIPower = 50.0f;
	}

	public void StopRunAnim()
	{
		playerAnimatorController.SetBool("canRun", false);
		isRunning = false;
	}
	/// <summary>
	/// Clears every swing trigger so a queued trigger cannot fire later, and sets canRun and
	/// canJump to false. Unlike StopRunAnim, it leaves isRunning as it is.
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
	/// Clears the per-rally flags. enableProtectionbutton(false) runs before isProtectionUsed is
	/// reset, so with uses left both protection buttons end up non-interactable.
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
		shotOnInvestment = false;
		isInvestmentEnable = false;
		particleShotAtPlayerHand.Stop();
		SmashParticle.Stop();
		m_investmentGlow.SetActive(false);
		m_protectionGlow.SetActive(false);
	}

	// probability to hit the shuttle
	bool getPlayerAccuracyProbability()
	{

		float timingWeight = Mathf.Abs(mSlider.value / 2 - 1) + 1;
		if (Random.value * 100.0f <= (-0.1f * mPlayerAccuracy + 10) * timingWeight)
		{


			return true;

		}
		else
		{

			return false;

		}

	}

	// player running speed according to player's agility
	float getPlayerAgilityValue()
	{

		return mPlayerAgility / 15 + 7.5f;

	}

	// get player speed according to player's power
	float getPlayerPower()
	{

		return 0.21f * mPlayerPower + 10.0F;

	}

	public bool getHitOnNet()
	{

		return hitOnNet;

	}

	/// <summary>
	/// The player's target marker is shown while the player's shot is in flight. It is usually
	/// paired with hiding the AI's marker.
	/// </summary>
	public void SetPlayerTargetVisibility(bool isOn)
	{

		mTarget.gameObject.SetActive(isOn);

	}
	// fix for the animation not working properly
	public void setRandomPointPlayerWinAnimation()
	{

		int randomChooseAnim = Random.Range(0, 2);
		if (randomChooseAnim == 0)
		{

			playerAnimatorController.SetTrigger("canWin");

		}

		else
		{

			playerAnimatorController.SetTrigger("canWin");
		}

	}

	/// <summary>
	/// Auto-serve used by investment and protection: it sets the serving state, then issues a
	/// synthetic swipe toward the diagonal box. The comparison is case-sensitive, so
	/// playerStandingSide must be exactly lowercase "right" or "left" for a swipe to be sent;
	/// otherwise only the flags change.
	/// </summary>
	public void playAutoService()
	{

		isPlayerServing = true;
		isPlayingNormal = false;
		if (serviceOnInvestment == true)
		{


			// Investment serve: the trail is hidden and the power flag is set, so playerService
			// uses power 100.
			isAutoServiceForTrailRenderer = true;
			Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(false);
			serviceOnProtection = false;
			particleShotAtPlayerHand.Play();
			if (AudioManager.Instance)
			{

				AudioManager.Instance.PlayAudio(GameSounds.PowershotSound);

			}
		}
		else if (serviceOnProtection == true)
		{

			// normal
			isAutoServiceForTrailRenderer = false;
			Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);
			serviceOnInvestment = false;
			if (AudioManager.Instance)
			{

				AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
			}
		}


		if (playerStandingSide == "right")
		{

			HandleSwipe("Left");
			Debug.Log(" Standing in Right-->> swipe in LEFT");


		}
		else if (playerStandingSide == "left")
		{

			HandleSwipe("Right");
			Debug.Log("Standinfg in Left ->> swipe in RIGHT");

		}

	}
	/// <summary>
	/// Shows or hides the shield object on the player.
	/// </summary>
	public void enableShieldOnPlayer(bool isActive)
	{

		mPlayerShiled.SetActive(isActive);


	}
	// setting targets on investments
	void SetRandomTargetsOnInvestment()
	{

		int sortTobeGiven = Random.Range(1, 5);
		if (sortTobeGiven == 1)
		{

			setTargetPosition("LeftNear");
			playerAnimatorController.SetTrigger("hitForeHand");

		}
		else if (sortTobeGiven == 2)
		{

			setTargetPosition("LeftFar");
			playerAnimatorController.SetTrigger("hitForeHand");

		}
		else if (sortTobeGiven == 3)
		{

			setTargetPosition("RightNear");
			playerAnimatorController.SetTrigger("hitBackHand");
		}
		else
		{

			setTargetPosition("RightFar");
			playerAnimatorController.SetTrigger("hitBackHand");
		}
	}

}
