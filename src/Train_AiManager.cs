/*
 * Drives the computer opponent in a shuttlecock rally. It dresses the avatar and runs it toward
 * where the player's shot will land. It plays the swing, jump and smash animations, then picks a
 * landing point and launches the shuttle back through the shuttlecock manager. Each frame, Update
 * branches on the game manager's training flag: training uses trainingAIRun and AIswipe, while a
 * match uses AnimateAI and then the hit and shot-selection blocks that end in serveShuttle.
 * Coordination runs through public flags shared with the player manager, such as
 * AIAnimateTotarget, mPlayerHitLoft and trainingAiAbleToHit, which the other side sets and this
 * code clears.
 */
using UnityEngine;
public class Train_AiManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one reached here; setTargetPosition
    /// reads its own mTarget back through this reference in the Right and Left cases.
    /// </summary>
    public static Train_AiManager objTrain_AiManager;
    public bool isAIServing = false;
    /// <summary>
    /// Court markers on the AI's side. Indices 0 and 2 bound the x of a chase after an out shot.
    /// Index 3 is the serving and recovery spot, and 1 and 6 bound random placement.
    /// </summary>
    public GameObject[] mAIPositionSides;
    public GameObject[] mPlayerPositionSides;
    /// <summary>
    /// Marker for where the AI's next shot lands; every shot-selection method moves it and passes
    /// it to SimulateShuttleCock as the destination. Only its x and z are ever changed here, never
    /// its y.
    /// </summary>
    public Transform mTarget;
    public bool mAnimateToTarget = false;
    public GameObject mNet;
    /// <summary>
    /// Points framing the net face. Points 1 and 2 give the x span and point 1 the z plane for a
    /// net hit, while the height range runs from point 1 plus 0.2 to point 0 minus 0.2.
    /// </summary>
    public GameObject[] mNetTargetPoints;
    public bool aITakeShot = false;
    public bool playerAnimateTotarget = false;
    public bool isAIHit = false;
    public bool isAIAbleToHit = false;
    public Vector3 mTargetCurrentPos;
    public bool mAIHitOut = false;
    public Vector3[] mTimePointArray;
    public bool mAIJump = false;
    public bool mAIHitLoft = false;
    /// <summary>
    /// Replaced in Awake by the Animator found under the active model, so a value set in the
    /// Inspector does not survive.
    /// </summary>
    public Animator AIAnimatorController;

    private bool isPlayingNormal;
    private bool isSmashing;
    private bool hasJump;
    public bool canSmash;
    private bool isRunning;
    private bool mAIResetJump;
    /// <summary>
    /// Top of the jump in world y. The AI rises from the ground height -12.963 used elsewhere until
    /// it reaches this value or gets within 6 units below the shuttle.
    /// </summary>
    private float mAIJumpHeight = -11f;
    /// <summary>
    /// Hit reach recomputed every match frame: 6 when the player's last shot was a loft, otherwise
    /// 3.
    /// </summary>
    private float dis_BetweenAIAndBall;
    private bool hasSmashed;
    private bool hasPlayerLofted;
    public bool isFollowCamera = false;
    public bool mAIHitFronOut;
    public Transform mNetTarget;
    public bool hitOnNet;
    [HideInInspector]
    public int countShotOnProtection = 0;
    /// <summary>
    /// Counts AIswipe returns made while the player's protection mode is on. Once it exceeds 2,
    /// Update sets countOverFlow, and the next AIswipe plays one special shot and sets
    /// protectionCountComplete so it happens only once.
    /// </summary>
    public int trainProtectionShotCount = 0;
    public bool countOverFlow = false;
    public bool protectionCountComplete = false;
    int luckyNumber;
    public bool trainingPlayerAbletohit = true;
    public bool istrainingHitAction = false;

    /// <summary>
    /// Default skill values. Start replaces them from GameConfig in a match, or with fixed values
    /// in training; getAIAgilityValue, getAIPower and AIAccuracyProbability scale them.
    /// </summary>
    public float mAIAccuracy = 60;
    public float mAIPower = 60f;
    public float AIAgility = 60f;
    public ParticleSystem aiSmashParticle;
    private bool isSmashRunning;

    public GameObject mMaleCharacter = null;
    public GameObject mFemaleCharacter = null;
    public Material mAISkinMaterial;
    public Material mAIOutfitMaterial;
    public Material mAIShoeMaterial;
    public Material mAIRaqueteMaterial;

    /// <summary>
    /// Stores the static instance and shows the male or female model from the configured AI gender.
    /// It then applies skin, outfit, shoe and racquet textures; with no GameConfig it shows the
    /// female model and leaves the materials alone. The Animator lookup has to stay after the
    /// SetActive calls: GetComponentInChildren skips inactive objects by default, so only the model
    /// just activated can supply it.
    /// </summary>
    private void Awake()
    {
        objTrain_AiManager = this;
        countShotOnProtection = 0;
        if (GameConfig.Instance)
        {
            GameConfig.AvatarGender gender = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentGender;
            GameConfig.RaquetTypes raquetType = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentRacket;
            GameConfig.OutfitTypes outfit = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentOutfit;
            GameConfig.SkinColor skinColor = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentSkinColor;
            GameConfig.ShoeTypes shoeType = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentShoes;

            // Any gender other than Male selects the female model.
            if (GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentGender == GameConfig.AvatarGender.Male)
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
            SetShoesToPlayer(gender, shoeType);
            SetRacquetToPlayer(raquetType);
        }
        else
        {
            mMaleCharacter.SetActive(false);
            mFemaleCharacter.SetActive(true);
        }
        AIAnimatorController = GetComponentInChildren<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        if (!Train_GameManager.objTrain_GameManager.isTrainingMode)
        {
            if (GameConfig.Instance)
            {
                mAIAccuracy = GameConfig.Instance.CurrentAIAttributes.Accuracy;
                AIAgility = GameConfig.Instance.CurrentAIAttributes.Agility;
                mAIPower = GameConfig.Instance.CurrentAIAttributes.Power;
            }
        }
        else if (Train_GameManager.objTrain_GameManager.isTrainingMode)
        {
            if (GameConfig.Instance)
            {
                // Agility 500 gives getAIAgilityValue 500/15/2+4.5, about 21.2 units per second,
                // against 6.5 for the default 60.
                mAIAccuracy = 500f;
                AIAgility = 500f;
                mAIPower = 100f;
            }
            else
            {
                // 300 agility gives 300/15/2+4.5 = 14.5 units per second.
                AIAgility = 300f;
            }
        }
        SetAITargetVisibility(false);
    }

    /// <summary>
    /// The texture lookup depends on gender, while the tint set by SetSkinToneToPlayer depends only
    /// on the skin colour ID; both land on the same skin material.
    /// </summary>
    private void SetSkinTextureToPlayer(GameConfig.AvatarGender gender, GameConfig.SkinColor skinColor)
    {
        mAISkinMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetSkinTexturefromGender(gender);
        SetSkinToneToPlayer(skinColor);
    }

    private void SetSkinToneToPlayer(GameConfig.SkinColor skinColor)
    {
        mAISkinMaterial.color = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(skinColor);
    }

    /// <summary>
    /// Each of these setters writes only mainTexture, so the rest of the material's settings stay
    /// as authored.
    /// </summary>
    private void SetOutfitToPlayer(GameConfig.AvatarGender gender, GameConfig.OutfitTypes outfit)
    {
        mAIOutfitMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(gender, outfit);
    }

    private void SetShoesToPlayer(GameConfig.AvatarGender gender, GameConfig.ShoeTypes shoes)
    {
        mAIShoeMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(gender, shoes);
    }

    private void SetRacquetToPlayer(GameConfig.RaquetTypes racquet)
    {
        mAIRaqueteMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetRacquetTextureFromID(racquet);
    }

    // Update is called once per frame
    void Update()
    {
        // Training branch. The swipe flags are forced false every frame. The AI runs while the
        // player manager's AIAnimateTotarget is set, and it returns the shuttle from inside 3.5
        // units.
        if (Train_GameManager.objTrain_GameManager.isTrainingMode)
        {
            Train_playerManager.objTrain_playerManager.isRightSwipe = false;
            Train_playerManager.objTrain_playerManager.isLeftSwipe = false;
            if (Train_playerManager.objTrain_playerManager.AIAnimateTotarget)
            {
                trainingAIRun();
            }
            // A swing animation starts inside 8 units, ahead of the actual return at 3.5;
            // istrainingHitAction blocks a second trigger while it stays true.
            if (isAIAbleToHit && !istrainingHitAction && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) <= 8f)
            {
                istrainingHitAction = true;
                // Random.Range with int arguments excludes the upper bound, so this gives 1 or 2,
                // splitting backhand and forehand evenly.
                luckyNumber = Random.Range(1, 3);
                if (luckyNumber == 1)
                {
                    AIAnimatorController.SetTrigger("hitBackHand");
                }
                else if (luckyNumber == 2)
                {
                    AIAnimatorController.SetTrigger("hitForeHand");
                }
            }
            // Inside 3.5 units the AI returns the shuttle only if the player manager allows it.
            // AIAnimateTotarget is cleared either way, so the chase ends at this distance.
            if (Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) <= 3.5f)
            {
                Train_playerManager.objTrain_playerManager.isPlayerLeftShuttleOnService = false;
                if (Train_playerManager.objTrain_playerManager.trainingAiAbleToHit)
                {
                    AIswipe();
                }
                Train_playerManager.objTrain_playerManager.AIAnimateTotarget = false;
            }
            // Fires once, after the third protection-mode return (count 3). Clearing
            // trainProtectionHasStarted stops AIswipe from counting further, and countOverFlow
            // arms the one-off special shot in AIswipe.
            if (trainProtectionShotCount > 2 && !countOverFlow)
            {
                countOverFlow = true;
                Train_playerManager.objTrain_playerManager.trainProtectionHasStarted = false;
            }

        }

        // Match branch, in order. AnimateAI moves and jumps the AI, and a running investment
        // during normal play revokes the AI's right to hit. The swing animation starts inside 6.8
        // units, and the shot is chosen and launched once the shuttle is within
        // dis_BetweenAIAndBall.
        if (!Train_GameManager.objTrain_GameManager.isTrainingMode)
        {
            AnimateAI();
            if (Train_playerManager.objTrain_playerManager.isInvestmentRunning && Train_playerManager.objTrain_playerManager.isPlayingNormal == true)
            {
                isAIAbleToHit = false;
            }
            if (isPlayingNormal && isAIAbleToHit && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 6.8f)
            {
                Train_playerManager.objTrain_playerManager.isPlayerLeftShuttleOnService = false;
                ResetTriggers();
                Train_playerManager.objTrain_playerManager.SmashParticle.Stop();
                // Compares the AI marker's x with the player's target x. Mathf.Sign returns 1 for
                // zero, so only a strictly negative difference plays the backhand: 2 minus 5 gives
                // -3, a backhand, while 5 minus 5 gives 0, a forehand.
                float xValue = mTarget.transform.position.x - Train_playerManager.objTrain_playerManager.mTarget.transform.position.x;
                if (Mathf.Sign(xValue) == -1)
                {
                    Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats("backhandshots");
                    AIAnimatorController.SetTrigger("hitBackHand");
                }
                else
                {
                    AIAnimatorController.SetTrigger("hitForeHand");
                    Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats("forehandshots");
                }
                // Clearing isPlayingNormal limits this block to one swing per approach; the
                // isSmashing block below launches the shot, and AnimateAI arms both flags on the
                // same arrival.
                isPlayingNormal = false;
            }
            dis_BetweenAIAndBall = Train_playerManager.objTrain_playerManager.mPlayerHitLoft ? 6f : 3;
            // AnimateAI sets isSmashing on every arrival, lofted or not, so this block handles all
            // match returns. After a player loft the hit starts from up to 6 units away instead of
            // 3.
            if (isSmashing && isAIAbleToHit && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < dis_BetweenAIAndBall)
            {
                isSmashing = false;
                // A smash needs canSmash, which AnimateAI sets when the jump begins, plus a player
                // loft. It sets hasSmashed so serveShuttle uses the flat, harder trajectory. It
                // also sets hasPlayerLofted, so the next successful loft roll, here or on a later
                // return, aims at a random spot instead and clears the flag.
                if (canSmash && Train_playerManager.objTrain_playerManager.mPlayerHitLoft)
                {
                    hasPlayerLofted = true;
                    Debug.Log(" Ai Can Smash");
                    Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(false);
                    aiSmashParticle.Play();
                    isSmashRunning = true;
                    hasSmashed = true;
                    AIAnimatorController.SetTrigger("canSmash");
                    Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats("smash");
                    if (AudioManager.Instance)
                    {
                        AudioManager.Instance.PlayAudio(GameSounds.SmashSound);
                    }
                    Train_playerManager.objTrain_playerManager.mPlayerHitLoft = false;
                    canSmash = false;
                }

                // Shot choice: first the out-or-net roll, then the loft roll, otherwise a side
                // shot. At the default accuracy of 60, the first roll succeeds about 2% of the
                // time and the loft roll about 12%.
                if (AIAccuracyProbability(false))
                {
                    SetTargetOut();
                }
                else
                {
                    if (AIAccuracyProbability(true))
                    {
                        if (!hasPlayerLofted)
                        {
                            mAIHitLoft = true;
                            Train_playerManager.objTrain_playerManager.enableInvestmentButton(true);
                            Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats("loftshots");
                            setTargetPosition("IsLoft");
                        }
                        else
                        {
                            hasPlayerLofted = false;
                            setTargetPosition("Random");
                        }
                    }
                    else
                    {
                        // Side shot chosen from where the current marker lies relative to the AI:
                        // a negative difference picks "Right", zero or positive picks "Left".
                        float xValue = mTarget.transform.position.x - transform.position.x;
                        if (Mathf.Sign(xValue) == -1)
                        {
                            setTargetPosition("Right");
                        }
                        else
                        {
                            setTargetPosition("Left");
                        }
                    }

                    // Only the in-court branches set this here; SetTargetOut sets
                    // playerAnimateTotarget itself, to false for a net shot.
                    playerAnimateTotarget = true;
                }
                // Revoking the hit right before serveShuttle stops this block from firing again
                // next frame while the shuttle is still in reach.
                isAIAbleToHit = false;
                Train_playerManager.objTrain_playerManager.hitProtection = false;
                serveShuttle();
            }
        }
    }

    /// <summary>
    /// Training copy of the chase in AnimateAI. The AI runs to the player's target with z reduced
    /// by 0.5, or after an out shot to the x of side marker 0 or 2 with z reduced by 1.5. On
    /// arrival within 0.1 units it stops running and arms isSmashing, plus a jump if the player
    /// lofted.
    /// </summary>
    private void trainingAIRun()
    {
        if (Train_playerManager.objTrain_playerManager.AIAnimateTotarget)
        {
            aITakeShot = false;
            Vector3 aiTargetPos = Vector3.zero;
            if (!isRunning)
            {
                AIAnimatorController.SetBool("canRun", true);
                isRunning = true;

            }
            if (Train_playerManager.objTrain_playerManager.mPlayerHitOut)
            {
                if (Train_playerManager.objTrain_playerManager.mTarget.transform.position.x >= mAIPositionSides[2].transform.position.x)
                {
                    aiTargetPos = new Vector3(mAIPositionSides[2].transform.position.x, Train_playerManager.objTrain_playerManager.mTarget.transform.position.y, Train_playerManager.objTrain_playerManager.mTarget.transform.position.z - 1.5f);
                }
                else if (Train_playerManager.objTrain_playerManager.mTarget.transform.position.x <= mAIPositionSides[0].transform.position.x)
                {
                    aiTargetPos = new Vector3(mAIPositionSides[0].transform.position.x, Train_playerManager.objTrain_playerManager.mTarget.transform.position.y, Train_playerManager.objTrain_playerManager.mTarget.transform.position.z - 1.5f);
                }
            }
            else
            {
                aiTargetPos = new Vector3(Train_playerManager.objTrain_playerManager.mTarget.transform.position.x, Train_playerManager.objTrain_playerManager.mTarget.transform.position.y, Train_playerManager.objTrain_playerManager.mTarget.transform.position.z - 0.5f);
            }
            // MoveTowards never overshoots, so each frame covers at most deltaTime times the
            // agility speed; at 60 frames per second and agility 60 that is 6.5/60, about 0.11
            // units.
            transform.position = Vector3.MoveTowards(transform.position, aiTargetPos, Time.deltaTime * getAIAgilityValue());

            if (Vector3.Distance(transform.position, aiTargetPos) < 0.1f)
            {
                if (isRunning)
                {
                    AIAnimatorController.SetBool("canRun", false);
                    isRunning = false;
                }
                if (Train_playerManager.objTrain_playerManager.mPlayerHitLoft)
                {
                    mAIJump = true;
                    isPlayingNormal = false;
                    isSmashing = true;
                }
                else
                {
                    mAIJump = false;
                    isPlayingNormal = true;
                    isSmashing = true;
                }
                Train_playerManager.objTrain_playerManager.AIAnimateTotarget = false;
            }
        }
    }


    /// <summary>
    /// Training return. It shows the AI target, picks one of two landing zones on the player's
    /// court with equal odds and launches at 62 degrees, or 55 when the game manager's
    /// trainingSmash is set. Afterwards it hands the turn to the player and either counts a
    /// protection shot or calls setDecideShort on the game manager, then plays the shot sound.
    /// </summary>
    public void AIswipe()
    {
        if (Train_GameManager.objTrain_GameManager.isTrainingMode)
        {
            Train_playerManager.objTrain_playerManager.SmashParticle.Stop();
        }
        SetAITargetVisibility(true);
        int luckyNum = Random.Range(1, 3);

        // One-off shot after the protection count overflows. It blocks the player from hitting and
        // aims into the zone between player markers 4 and 6. It then launches at 35 degrees with a
        // fixed force of 20 and returns early, skipping every hand-over step below.
        if (countOverFlow && !protectionCountComplete)
        {
            protectionCountComplete = true;
            ResetTriggers();
            Train_playerManager.objTrain_playerManager.isPlayerAbleToHit = false;
            mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[4].transform.position.x, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[4].transform.position.z - 2.5f, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z - 3f));
            Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(35f, mTarget, 20f);
            return;
        }
        else
        {
            // luckyNum 1 covers the x span between player markers 0 and 1, and 2 the span between
            // 1 and 2; both take z between markers 2 and 6. In training getAIPower gives
            // 0.21*100+10 = 31.
            if (luckyNum == 1)
            {
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[0].transform.position.x, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[1].transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z));
                if (Train_GameManager.objTrain_GameManager.trainingSmash == false)
                {
                    Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(62f, mTarget, getAIPower());
                }
                else
                {
                    Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(55f, mTarget, getAIPower());
                }
            }
            if (luckyNum == 2)
            {
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[1].transform.position.x, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z));
                if (Train_GameManager.objTrain_GameManager.trainingSmash == false)
                {
                    Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(62f, mTarget, getAIPower());
                }
                else
                {
                    Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(55f, mTarget, getAIPower());
                }
            }
        }
        playerAnimateTotarget = true;
        trainingPlayerAbletohit = true;
        Train_playerManager.objTrain_playerManager.ResetTriggers();
        if (Train_GameManager.objTrain_GameManager.isTrainingMode)
        {
            if (Train_playerManager.objTrain_playerManager.trainProtectionHasStarted)
            {
                trainProtectionShotCount++;
                Train_playerManager.objTrain_playerManager.trainIsProtectionRunning = true;
            }
            else
            {
                Train_GameManager.objTrain_GameManager.setDecideShort();
            }
            Train_playerManager.objTrain_playerManager.SetPlayerTargetVisibility(false);
        }
        Train_playerManager.objTrain_playerManager.trainingAiAbleToHit = false;
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
        }
        Train_shuttleCockManager.objTrain_shuttleCockManager.SetTrailRendererColor("White");
    }

    /// <summary>
    /// Match movement, run every frame in this order: recovery run to side marker 3 after a shot,
    /// chase of the player's target when the player manager asks, jump when armed and near the
    /// shuttle, then the fall. Each stage clears its own flag. Landing starts the recovery run only
    /// if the AI may still hit and its last shot was not a net shot.
    /// </summary>
    void AnimateAI()
    {
        if (aITakeShot)
        {
            if (!isRunning)
            {
                AIAnimatorController.SetBool("canRun", true);
                isRunning = true;
            }
            // Arrival within 0.1 units of marker 3 stops the run animation and ends the recovery.
            transform.position = Vector3.MoveTowards(transform.position, mAIPositionSides[3].transform.position, Time.deltaTime * getAIAgilityValue());
            if (Vector3.Distance(transform.position, mAIPositionSides[3].transform.position) < 0.1f)
            {
                if (isRunning)
                {
                    AIAnimatorController.SetBool("canRun", false);
                    isRunning = false;
                }
                aITakeShot = false;
            }
        }

        if (Train_playerManager.objTrain_playerManager.AIAnimateTotarget)
        {
            // A new chase cancels any unfinished recovery run toward marker 3.
            aITakeShot = false;
            Vector3 aiTargetPos = Vector3.zero;
            if (!isRunning)
            {
                AIAnimatorController.SetBool("canRun", true);
                isRunning = true;
            }
            if (Train_playerManager.objTrain_playerManager.mPlayerHitOut)
            {
                if (Train_playerManager.objTrain_playerManager.mTarget.transform.position.x >= mAIPositionSides[2].transform.position.x)
                {
                    aiTargetPos = new Vector3(mAIPositionSides[2].transform.position.x, Train_playerManager.objTrain_playerManager.mTarget.transform.position.y, Train_playerManager.objTrain_playerManager.mTarget.transform.position.z - 1.5f);
                }
                else if (Train_playerManager.objTrain_playerManager.mTarget.transform.position.x <= mAIPositionSides[0].transform.position.x)
                {
                    aiTargetPos = new Vector3(mAIPositionSides[0].transform.position.x, Train_playerManager.objTrain_playerManager.mTarget.transform.position.y, Train_playerManager.objTrain_playerManager.mTarget.transform.position.z - 1.5f);
                }
            }
            else
            {
                aiTargetPos = new Vector3(Train_playerManager.objTrain_playerManager.mTarget.transform.position.x, Train_playerManager.objTrain_playerManager.mTarget.transform.position.y, Train_playerManager.objTrain_playerManager.mTarget.transform.position.z - 0.5f);
            }
            transform.position = Vector3.MoveTowards(transform.position, aiTargetPos, Time.deltaTime * getAIAgilityValue());

            if (Vector3.Distance(transform.position, aiTargetPos) < 0.1f)
            {
                if (isRunning)
                {
                    AIAnimatorController.SetBool("canRun", false);
                    isRunning = false;
                }
                if (Train_playerManager.objTrain_playerManager.mPlayerHitLoft)
                {
                    mAIJump = true;
                    isPlayingNormal = false;
                    isSmashing = true;
                }
                else
                {
                    mAIJump = false;
                    isPlayingNormal = true;
                    isSmashing = true;
                }
                Train_playerManager.objTrain_playerManager.AIAnimateTotarget = false;
            }
        }

        // The jump starts only within 12 units of the shuttle. hasJump lets canSmash and the jump
        // animation be set once per jump, and the AI then rises 5 units per second.
        if (mAIJump && Vector3.Distance(transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 12f)
        {
            if (!hasJump)
            {
                if (isRunning)
                {
                    AIAnimatorController.SetBool("canRun", false);
                    isRunning = false;
                }
                AIAnimatorController.SetBool("canJump", true);
                hasJump = true;
                canSmash = true;
            }
            transform.Translate(Vector3.up * Time.deltaTime * 5, Space.World);
            // The rise ends when y reaches mAIJumpHeight (-11) or the shuttle is no more than 6
            // units above the AI; from -12.963, the climb to -11 takes about 1.963/5, roughly 0.39
            // seconds.
            if (transform.position.y >= mAIJumpHeight || Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position.y - transform.position.y <= 6f)
            {
                mAIJump = false;
                mAIResetJump = true;
                if (hasJump)
                {
                    hasJump = false;
                }
            }
        }

        // Falls at 6 units per second until y is at or below -12.963; the last step can end
        // slightly under that value.
        if (mAIResetJump)
        {
            transform.Translate(Vector3.down * Time.deltaTime * 6, Space.World);
            if (transform.position.y <= -12.963f)
            {
                mAIResetJump = false;
                if (hitOnNet)
                {
                    aITakeShot = false;
                }
                else if (isAIAbleToHit)
                {
                    aITakeShot = true;
                }
            }
        }
    }

    /// <summary>
    /// Places the AI at the start of a point, after clearing both jump flags so no pending jump or
    /// fall moves it. When serving, it stands 1 unit to either side of marker 3 at height -12.963
    /// and serves through AIService after 2 seconds. Otherwise it keeps its height and takes a
    /// random spot between markers 0 and 1, or 1 and 2, in x, and markers 1 and 6 in z.
    /// </summary>
    public void setAIPosition(bool isPlayerPositionRight)
    {
        mAIJump = false;
        mAIResetJump = false;
        if (isAIServing)
        {
            Train_playerManager.objTrain_playerManager.enableProtectionbutton(true);
            if (isPlayerPositionRight)
            {
                transform.position = new Vector3(mAIPositionSides[3].transform.position.x - 1f, -12.963f, mAIPositionSides[3].transform.position.z);
                Invoke("AIService", 2f);
            }
            else
            {
                transform.position = new Vector3(mAIPositionSides[3].transform.position.x + 1f, -12.963f, mAIPositionSides[3].transform.position.z);
                Invoke("AIService", 2f);
            }
        }
        else if (isPlayerPositionRight)
        {
            transform.position = new Vector3(Random.Range(mAIPositionSides[0].transform.position.x + 1f, mAIPositionSides[1].transform.position.x), transform.position.y, Random.Range(mAIPositionSides[1].transform.position.z, mAIPositionSides[6].transform.position.z - 1f));
        }
        else if (!isPlayerPositionRight)
        {
            transform.position = new Vector3(Random.Range(mAIPositionSides[1].transform.position.x, mAIPositionSides[2].transform.position.x - 1f), transform.position.y, Random.Range(mAIPositionSides[1].transform.position.z, mAIPositionSides[6].transform.position.z - 1f));
        }
    }

    /// <summary>
    /// Moves mTarget into a named zone of the player's court. Names are compared exactly, so an
    /// unknown name leaves the marker where it was but still clears mAIHitOut. On every fifteenth
    /// call a 0-or-1 roll instead sets hitOnNet or calls SetTargetOut, ignores the requested side
    /// and restarts the counter.
    /// </summary>
    public void setTargetPosition(string side)
    {
        countShotOnProtection++;
        if (countShotOnProtection >= 15)
        {
            int netChance = Random.Range(0, 2);
            if (netChance == 1)
            {
                hitOnNet = true;
            }
            else
            {
                SetTargetOut();
            }
            countShotOnProtection = 0;
        }
        else
        {
            if (side == "ServiceRight")
            {
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[1].transform.position.x, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "ServiceLeft")
            {
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[0].transform.position.x, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[1].transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "Right")
            {
                // Right and Left use the marker's current x as one end of the x range, so the new
                // point is drawn between it and player marker 0 or 2.
                mTarget.transform.position = new Vector3(Random.Range(objTrain_AiManager.mTarget.transform.position.x, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[0].transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "Left")
            {
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.x, objTrain_AiManager.mTarget.transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "Random")
            {
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[0].transform.position.x, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "IsLoft")
            {
                // IsLoft takes marker 3 instead of marker 2 as one z bound.
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[0].transform.position.x, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[3].transform.position.z, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z));
            }
            mAIHitOut = false;
        }
    }

    /// <summary>
    /// Launches the AI's shot. It stops running, decides whether to run back to marker 3 and
    /// snapshots the player's target. It then picks angle and force and calls SimulateShuttleCock
    /// toward mNetTarget for a net shot, or toward mTarget otherwise. Update calls it directly;
    /// AIService calls it through Invoke half a second after the serve animation.
    /// </summary>
    void serveShuttle()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
        }
        if (isRunning)
        {
            AIAnimatorController.SetBool("canRun", false);
            isRunning = false;
        }
        if (hitOnNet)
        {
            aITakeShot = false;
        }
        else
        {
            aITakeShot = true;
        }
        Train_playerManager.objTrain_playerManager.playerTakeShot = false;
        if (isAIServing)
        {
            playerAnimateTotarget = true;
        }
        mTargetCurrentPos = getTargetPosition();
        // The Update smash branch turns the trail off and sets isSmashRunning, and only
        // ResetCanHit clears that flag, so the trail stays off from then on.
        if (!isSmashRunning)
        {
            Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);
        }
        Train_playerManager.objTrain_playerManager.isSwipe = true;
        float ballAngle = 0f;
        float ballForce = 0f;
        if (isAIServing)
        {
            ballAngle = Random.Range(45f, 55f);
            ballForce = getAIPower();
        }
        // This chain sets the final angle and force on every call. A loft goes up at 70 to 75
        // degrees. A smash flies at 25 to 35 degrees with 20 extra force, e.g. 22.6+20 = 42.6 at
        // power 60, and consumes hasSmashed so the next shot is normal.
        if (mAIHitLoft)
        {
            ballAngle = Random.Range(70f, 75f);
            ballForce = getAIPower();
        }
        else if (hasSmashed)
        {
            ballAngle = Random.Range(25f, 35f);
            ballForce = getAIPower() + 20f;
            hasSmashed = false;
        }
        else
        {
            ballForce = getAIPower();
            // A normal shot steepens to 50 to 55 degrees when the landing point or the AI is
            // within 6 units of the net in z; with the net at z 0 and the target at z -4 the gap
            // is 4, below 6, so the steep range applies.
            if (mNet.transform.position.z - mTarget.transform.position.z < 6 || transform.position.z - mNet.transform.position.z < 6)
            {
                ballAngle = Random.Range(50f, 55f);
            }
            else
            {
                ballAngle = Random.Range(30f, 40f);
            }
        }

        if (hitOnNet)
        {
            // A net shot flies at a flat 15 degrees toward the point on the net with 10 extra
            // force.
            Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(15f, mNetTarget, ballForce + 10);
            SetAITargetVisibility(true);
            Train_playerManager.objTrain_playerManager.SetPlayerTargetVisibility(false);
        }
        else
        {
            Train_shuttleCockManager.objTrain_shuttleCockManager.SimulateShuttleCock(ballAngle, mTarget, ballForce);
            SetAITargetVisibility(true);
            Train_playerManager.objTrain_playerManager.SetPlayerTargetVisibility(false);
        }
        Train_playerManager.objTrain_playerManager.restricProtectionForPlayer = false;
        Train_shuttleCockManager.objTrain_shuttleCockManager.EnableShuttleVisibility(true);
        Train_shuttleCockManager.objTrain_shuttleCockManager.SetTrailRendererColor("White");
        // Clears the canJump bool 0.1 seconds after the shot.
        Invoke("ResetJump", 0.1f);
    }

    void ResetJump()
    {
        AIAnimatorController.SetBool("canJump", false);
    }

    /// <summary>
    /// Puts the shuttle at the AI's x, 1 unit less in z, at the fixed height -10.72.
    /// </summary>
    public void setShuttlePosition()
    {
        Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position = new Vector3(transform.position.x, -10.72f, transform.position.z - 1f);
    }

    /// <summary>
    /// Vector3 is a value type, so the caller gets a snapshot that later moves of the player's
    /// marker leave unchanged.
    /// </summary>
    public Vector3 getTargetPosition()
    {
        return new Vector3(Train_playerManager.objTrain_playerManager.mTarget.transform.position.x, Train_playerManager.objTrain_playerManager.mTarget.transform.position.y, Train_playerManager.objTrain_playerManager.mTarget.transform.position.z);
    }

    /// <summary>
    /// Makes the AI miss. It picks one of four outcomes with equal odds, since Random.Range(0, 4)
    /// gives 0 to 3. It disables the player's protection and investment buttons, stops the player's
    /// run and records the shot in the opponent stats. Cases 0 and 1 offset the target 2.5 to 4
    /// units in x past player markers 2 and 0, case 2 lands between markers 4 and 6 and sets
    /// mAIHitFronOut, and case 3 is a net hit.
    /// </summary>
    void SetTargetOut()
    {
        int exitSide = Random.Range(0, 4);
        Train_playerManager.objTrain_playerManager.enableProtectionbutton(false);
        Train_playerManager.objTrain_playerManager.enableInvestmentButton(false);
        Train_playerManager.objTrain_playerManager.StopRunAnim();
        switch (exitSide)
        {
            case 0:
                mAIHitFronOut = false;
                hitOnNet = false;
                playerAnimateTotarget = true;
                Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats("outshots");
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.x + 2.5f, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.x + 4f), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z - 2.5f, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z - 3f));
                break;
            case 1:
                mAIHitFronOut = false;
                hitOnNet = false;
                playerAnimateTotarget = true;
                Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats("outshots");
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[0].transform.position.x - 2.5f, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[0].transform.position.x - 4f), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z - 2.5f, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z - 3f));
                break;
            case 2:
                mAIHitFronOut = true;
                hitOnNet = false;
                playerAnimateTotarget = true;
                Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats("outshots");
                mTarget.transform.position = new Vector3(Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[4].transform.position.x, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.x), mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[4].transform.position.z - 2.5f, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z - 3f));
                break;
            case 3:
                mAIHitFronOut = false;
                hitOnNet = true;
                playerAnimateTotarget = false;
                Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats("netshots");
                // The net point lies between net points 1 and 2 in x, 0.2 units inside the height
                // span from point 1 to point 0, at point 1's z. mTarget takes the same x with a
                // random depth between player markers 2 and 6.
                mNetTarget.transform.position = new Vector3(Random.Range(mNetTargetPoints[1].transform.position.x, mNetTargetPoints[2].transform.position.x), Random.Range(mNetTargetPoints[1].transform.position.y + 0.2f, mNetTargetPoints[0].transform.position.y - 0.2f), mNetTargetPoints[1].transform.position.z);
                mTarget.transform.position = new Vector3(mNetTarget.transform.position.x, mTarget.transform.position.y, Random.Range(Train_playerManager.objTrain_playerManager.mPlayerPositionSides[2].transform.position.z, Train_playerManager.objTrain_playerManager.mPlayerPositionSides[6].transform.position.z));
                break;
        }
        // Set for every case, the net hit included.
        mAIHitOut = true;
    }
    /// <summary>
    /// Plays the serve animation, turns on isFollowCamera and launches the shuttle half a second
    /// later, so a serve leaves 2.5 seconds after setAIPosition.
    /// </summary>
    void AIService()
    {
        AIAnimatorController.SetTrigger("canService");
        isFollowCamera = true;
        Invoke("serveShuttle", 0.5f);
    }

    public void StopRunAnim()
    {
        AIAnimatorController.SetBool("canRun", false);
        isRunning = false;
    }

    /// <summary>
    /// Animator triggers stay set until a transition consumes them, so clearing them here keeps an
    /// earlier swing, smash or win from firing later; the canJump and canRun bools are cleared too.
    /// </summary>
    public void ResetTriggers()
    {
        AIAnimatorController.ResetTrigger("canSmash");
        AIAnimatorController.ResetTrigger("canService");
        AIAnimatorController.ResetTrigger("hitForeHand");
        AIAnimatorController.ResetTrigger("hitBackHand");
        AIAnimatorController.ResetTrigger("canWin");
        ResetJump();
        AIAnimatorController.SetBool("canRun", false);
    }

    /// <summary>
    /// Returns every rally flag to false for a new point. countShotOnProtection,
    /// trainProtectionShotCount and the protection flags are left untouched, so they carry across
    /// points.
    /// </summary>
    public void ResetCanHit()
    {
        isPlayingNormal = false;
        isSmashing = false;
        canSmash = false;
        hasSmashed = false;
        hasPlayerLofted = false;
        hasJump = false;
        mAIResetJump = false;
        isAIServing = false;
        mAnimateToTarget = false;
        aITakeShot = false;
        playerAnimateTotarget = false;
        isAIHit = false;
        isAIAbleToHit = false;
        mAIHitOut = false;
        mAIJump = false;
        mAIHitLoft = false;
        mAIHitFronOut = false;
        hitOnNet = false;
        isSmashRunning = false;
    }

    /// <summary>
    /// Rolls a percentage against a linear function of accuracy. With true it is the loft chance
    /// (-0.15*accuracy+15)*2, e.g. 12 at accuracy 60 and 0 at 100. With false it is the out chance
    /// (-0.1*accuracy+10)/2, e.g. 2 at 60. Above 100 both thresholds turn negative, and since
    /// Random.value*100 is never below 0 the roll then always fails.
    /// </summary>
    private bool AIAccuracyProbability(bool doubleLoftChance)
    {
        float compensator = 1f;
        if (doubleLoftChance)
        {
            if ((Random.value * 100f) <= ((-0.15f * mAIAccuracy + 15f) * 2f * compensator))
            {
                return true;
            }
            return false;
        }
        if ((Random.value * 100f) <= ((-0.1f * mAIAccuracy + 10f) / 2f * compensator))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Run speed in units per second for MoveTowards, equal to AIAgility/30+4.5: 6.5 at agility 60,
    /// 4.5 at 0.
    /// </summary>
    private float getAIAgilityValue()
    {
        return AIAgility / 15f / 2f + 4.5f;
    }

    /// <summary>
    /// Shot force for SimulateShuttleCock: 0.21*power+10, e.g. 22.6 at power 60 and 31 at 100.
    /// </summary>
    private float getAIPower()
    {
        return 0.21f * mAIPower + 10;
    }

    public bool getHitOnNet()
    {
        return hitOnNet;
    }

    public void SetAITargetVisibility(bool isOn)
    {
        mTarget.gameObject.SetActive(isOn);
    }

    public void setRandomPointAIWinAnimation()
    {
        int randomWinAnimNum = Random.Range(0, 2);
        if (randomWinAnimNum == 0)
        {
            AIAnimatorController.SetTrigger("canWin");
        }
        else
        {
            AIAnimatorController.SetTrigger("canWin");
        }
    }
}
