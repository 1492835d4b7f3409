/*
 * Runs the computer opponent in a badminton-style rally: Awake dresses the avatar from GameConfig,
 * Start loads its accuracy, agility and power, and Update moves it and decides when and where it
 * hits. PlayerManager raises AIAnimateTotarget after the player's shot, and AnimateAI runs the AI
 * to the player's landing marker. On arrival it arms isSmashing, plus either isPlayingNormal or a
 * jump. Update then waits until the shuttle is close and isAIAbleToHit is set, picks a landing
 * spot with SetTargetPosition or SetTargetOut, and serveShuttle launches the shuttle at mTarget
 * through ShuttlecockManager. A serve follows a timed chain instead: setAIPosition, then AIService
 * after 2 seconds, then serveShuttle half a second later. All state is shared through static
 * singletons (this one, PlayerManager, ShuttlecockManager, GamePlayManager, UIGameManager) and
 * public flags they read and write.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class AIManager : MonoBehaviour
{
    //PUBLIC VARS
    public bool isAIServing;
    /// <summary>
    /// Court reference points on the AI's half: indices 0 and 2 give the side edges in x, index 3
    /// is the home and service spot the AI runs back to, and index 4 gives the back line z used for
    /// long out shots.
    /// </summary>
    public GameObject[] mAIPositionSides;
    public GameObject[] mPlayerPositionSides;
    public static AIManager objAIManager;
    /// <summary>
    /// Landing marker for the AI's shots; SimulateShuttleCock flies the shuttle to it, and it is
    /// shown only while an AI shot is in the air.
    /// </summary>
    public Transform mTarget;
    public bool mAnimateToTarget;
    public GameObject mNet;
    /// <summary>
    /// Box for net shots: x is chosen between indices 1 and 2, y between index 1 plus 0.2 and index
    /// 0 minus 0.2, and z is taken from index 1.
    /// </summary>
    public GameObject[] mNetTargetPoints;
    public bool aITakeShot;
    public bool playerAnimateTotarget;
    public bool isAIHit;
    public bool isAIAbleToHit;
    public Vector3 mTargetCurrentPos;
    public bool mAIHitOut;
    public Vector3[] mTimePointArray;

    //variables
    private float mAIAccuracy = 60f;
    private float mAIPower = 60f;
    private float AIAgility = 60f;

    public bool mAIJump;
    public bool mAIHitLoft;
    public Animator AIAnimatorController;
    private bool isPlayingNormal = false;
    private bool isSmashing = false;
    private bool hasJump = false;
    public bool canSmash = false;
    private bool isRunning = false;
    private bool mAIResetJump;
    float dis_BetweenAIAndBall;
    /// <summary>
    /// World y at which a jump stops rising; the ground height used elsewhere is -12.963, so a full
    /// jump climbs about 1.96 units.
    /// </summary>
    private float mAIJumpHeight = -11f;

    private bool hasSmashed = false;
    private bool hasPlayerLofted = false;
    public bool isFollowCamera;
    public bool mAIHitFronOut;
    public Transform mNetTarget;
    public bool hitOnNet;
    /// <summary>
    /// Counts calls to SetTargetPosition; from the 15th call on, every call ends the rally with a
    /// net or out shot. Nothing in this class resets it.
    /// </summary>
    public int countShotOnProtection;
    public ParticleSystem particleShotAtAIHand;

    public GameObject mMaleCharacter;

    public GameObject mFemaleCharacter;

    public Material mAISkinMaterial;

    public Material mAIOutfitMaterial;

    public Material mAIShoeMaterial;

    public Material mAIRaqueteMaterial;

    [SerializeField]
    private List<GameObject> m_lstRaquets = null;

    [SerializeField]
    private List<GameObject> m_lstCups = null;
    //================================================


    //BUILT IN METHODS
    void Awake()
    {
        // Last Awake wins, so only one AIManager should exist per scene for other classes to reach
        // it.
        objAIManager = this;

        //Load character profile details 
        if (GameConfig.Instance)
        {
            GameConfig.AvatarGender selectedGender = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentGender;
            GameConfig.RaquetTypes selectedRaquetType = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentRacket;
            GameConfig.OutfitTypes selectedOutfitType = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentOutfit;
            GameConfig.SkinColor skincolor = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentSkinColor;
            GameConfig.ShoeTypes selectedShoesType = GameConfig.Instance.CurrentAIPhysicalAttribute.CurrentShoes;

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

            SetSkinTextureToPlayer(selectedGender, skincolor);
            SetOutfitToPlayer(selectedGender, selectedOutfitType);
            SetShoesToPlayer(selectedGender, selectedShoesType);
            SetRacquetToPlayer(selectedRaquetType);
        }
        else
        {
            mMaleCharacter.SetActive(false);
            mFemaleCharacter.SetActive(true);
        }
        // Called after the gender model is activated, because GetComponentInChildren skips
        // inactive objects by default; the Animator found is the visible model's.
        AIAnimatorController = GetComponentInChildren<Animator>();

        // Trophy cups stay hidden until something else shows them.
        foreach (GameObject trophyCup in m_lstCups)
        {
            trophyCup.SetActive(false);
        }
    }

    void Start()
    {
        if (GameConfig.Instance)
        {
            // Overrides the defaults of 60 with the configured opponent attributes; all three feed
            // the formulas at the end of the class.
            mAIAccuracy = GameConfig.Instance.CurrentAIAttributes.Accuracy;
            AIAgility = GameConfig.Instance.CurrentAIAttributes.Agility;
            mAIPower = GameConfig.Instance.CurrentAIAttributes.Power;
        }
        // The marker stays hidden until the AI's first shot makes it visible.
        SetAITargetVisibility(false);
    }
    void Update()
    {
        //start the shuttle play
        AnimateAI();
        // For a normal return, this block only plays the swing animation; the shot itself is fired
        // by the isSmashing block below, once the shuttle is within 3 units.
        if (isPlayingNormal && isAIAbleToHit)
        {
            if (Vector3.Distance(this.transform.position, ShuttlecockManager.objShuttlecockManager.transform.position) < 6f)
            {
                PlayerManager.objPlayerManager.isPlayerLeftShuttleOnService = false;
                ResetTriggers();
                // Compares the AI's marker with the player's marker in x. A negative value gives a
                // backhand; zero counts as positive in Mathf.Sign, so it gives a forehand.
                float mDirection = mTarget.position.x - PlayerManager.objPlayerManager.mTarget.transform.position.x;
                if (Mathf.Sign(mDirection) == -1f)
                {
                    UIGameManager.objUIGameManager.IncrementOpponenetStats("backhandshots");
                    AIAnimatorController.SetTrigger("hitBackHand");
                }
                else
                {
                    AIAnimatorController.SetTrigger("hitForeHand");
                    UIGameManager.objUIGameManager.IncrementOpponenetStats("forehandshots");
                }
                isPlayingNormal = false;
            }
        }
        // Against a loft the AI is mid-jump, so it hits from 6 units away instead of 3.
        dis_BetweenAIAndBall = PlayerManager.objPlayerManager.mPlayerHitLoft ? 6f : 3f;

        if (isSmashing && isAIAbleToHit)
        {
            // isAIAbleToHit is cleared at the end of this block, so each arming yields exactly one
            // shot.
            if (Vector3.Distance(this.transform.position, ShuttlecockManager.objShuttlecockManager.transform.position) < dis_BetweenAIAndBall)
            {
                GamePlayManager.objGamePlayManager.m_lastShotPlayedBy = GamePlayManager.LastShotPlayed.AI;
                isSmashing = false;
                PlayerManager.objPlayerManager.shotOnInvestment = false;
                // canSmash is set when the jump starts in AnimateAI, so a smash happens only after
                // a jump against a player loft. hasSmashed tells serveShuttle to use the flat,
                // fast smash trajectory.
                if (canSmash && PlayerManager.objPlayerManager.mPlayerHitLoft)
                {
                    hasPlayerLofted = true;
                    hasSmashed = true;
                    ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(false);

                    AIAnimatorController.SetTrigger("canSmash");
                    UIGameManager.objUIGameManager.IncrementOpponenetStats("smash");

                    // Play smash on AI play
                    if(AudioManager.Instance)
                    {
                        AudioManager.Instance.PlayAudio(GameSounds.SmashSound);
                    }
                    
                    PlayerManager.objPlayerManager.mPlayerHitLoft = false;
                    canSmash = false;
                }

                // First roll: an out or net shot, with about a 2% chance at accuracy 60. Otherwise
                // a second roll chooses a loft, and failing that a placed shot.
                if (AIAccuracyProbability(false))
                {
                    SetTargetOut();
                }
                else
                {
                    if (AIAccuracyProbability(true))
                    {
                        // Right after the AI smashes, hasPlayerLofted is true, so a loft roll
                        // turns into a random in-court shot instead. The flag is then cleared.
                        if (!hasPlayerLofted)
                        {
                            mAIHitLoft = true;
                            PlayerManager.objPlayerManager.enableInvestmentButton(true);
                            UIGameManager.objUIGameManager.IncrementOpponenetStats("loftshots");
                            SetTargetPosition("IsLoft");
                        }
                        else
                        {
                            hasPlayerLofted = false;
                            SetTargetPosition("Random");
                        }
                    }
                    else
                    {
                        // Compares the x of the marker's current spot with the AI's own x. A
                        // negative difference picks the range between the player's marker and
                        // mPlayerPositionSides[0]; otherwise it picks the range toward index 2.
                        float mDirection = mTarget.position.x - this.transform.position.x;
                        if (Mathf.Sign(mDirection) == -1f)
                        {
                            SetTargetPosition("Right");
                        }
                        else
                        {
                            SetTargetPosition("Left");
                        }
                    }
                    playerAnimateTotarget = true;
                }
                // Disarms the hit and clears the player's protection flag before the shuttle is
                // launched.
                isAIAbleToHit = false;
                PlayerManager.objPlayerManager.hitProtection = false;
                serveShuttle();
            }
        }
    }
    //================================================


    //USER DEFINED METHODS
    private void AnimateAI()
    {
        //start shuttle serving
        if (aITakeShot)
        {
            // Recovery run after a shot: the AI moves back to mAIPositionSides[3] at agility
            // speed, and running stops within 0.1 units.
            if (!isRunning)
            {
                AIAnimatorController.SetBool("canRun", true);
                isRunning = true;
            }
            // MoveTowards never overshoots, so the 0.1 check below is reached. At 6.5 units per
            // second and 60 frames, each step is about 0.11 units.
            this.transform.position = Vector3.MoveTowards(this.transform.position, mAIPositionSides[3].transform.position, Time.deltaTime * getAIAgilityValue());
            if (Vector3.Distance(this.transform.position, mAIPositionSides[3].transform.position) < 0.1f)
            {

                if (isRunning)
                {
                    AIAnimatorController.SetBool("canRun", false);
                    isRunning = false;
                }
                aITakeShot = false;
            }
        }

        // Set by PlayerManager when the player's shot is launched; it cancels any recovery run so
        // the AI chases the new landing spot.
        if (PlayerManager.objPlayerManager.AIAnimateTotarget)
        {
            aITakeShot = false;
            Vector3 newPosToMove = Vector3.zero;
            if (!isRunning)
            {
                AIAnimatorController.SetBool("canRun", true);
                isRunning = true;
            }

            // For an out shot the AI stops at the court edge (index 2 or 0) instead of chasing the
            // target. A long out between the edges stops it on the back line (z of index 4).
            if (PlayerManager.objPlayerManager.mPlayerHitOut)
            {
                if (PlayerManager.objPlayerManager.mTarget.transform.position.x >= mAIPositionSides[2].transform.position.x)
                {
                    newPosToMove = new Vector3(mAIPositionSides[2].transform.position.x, PlayerManager.objPlayerManager.mTarget.transform.position.y, PlayerManager.objPlayerManager.mTarget.transform.position.z - 1.5f);
                }
                else if (PlayerManager.objPlayerManager.mTarget.transform.position.x <= mAIPositionSides[0].transform.position.x)
                {
                    newPosToMove = new Vector3(mAIPositionSides[0].transform.position.x, PlayerManager.objPlayerManager.mTarget.transform.position.y, PlayerManager.objPlayerManager.mTarget.transform.position.z - 1.5f);
                }
                else
                {
                    newPosToMove = new Vector3(PlayerManager.objPlayerManager.mTarget.transform.position.x, PlayerManager.objPlayerManager.mTarget.transform.position.y, mAIPositionSides[4].transform.position.z);
                }
            }
            else
            {
                // Stops half a unit short of the landing spot in z.
                newPosToMove = new Vector3(PlayerManager.objPlayerManager.mTarget.transform.position.x, PlayerManager.objPlayerManager.mTarget.transform.position.y,
                                                                                    PlayerManager.objPlayerManager.mTarget.transform.position.z - 0.5f);
            }
            this.transform.position = Vector3.MoveTowards(this.transform.position, newPosToMove,
                                                               Time.deltaTime * getAIAgilityValue());

            // On arrival the AI arms its hit: a jump against a loft, otherwise a normal swing.
            // Either way, isSmashing lets Update fire the shot.
            if (Vector3.Distance(this.transform.position, newPosToMove) < 0.1f)
            {
                if (isRunning)
                {
                    AIAnimatorController.SetBool("canRun", false);
                    isRunning = false;
                }

                if (PlayerManager.objPlayerManager.mPlayerHitLoft)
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
                // Clearing the request makes the chase run once per player shot.
                PlayerManager.objPlayerManager.AIAnimateTotarget = false;
            }
        }

        //for jump
        if (mAIJump)
        {
            // The jump starts only once the shuttle is within 12 units. The first frame switches
            // the run animation to the jump and arms canSmash.
            if (Vector3.Distance(this.transform.position, ShuttlecockManager.objShuttlecockManager.transform.position) < 12f)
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

                transform.Translate(Vector3.up * Time.deltaTime * 5.0f);
                // The rise at 5 units per second stops at mAIJumpHeight, or earlier once the
                // shuttle is no more than 6 units above the AI. From ground level a full rise
                // takes about 0.39 seconds.
                if (transform.position.y >= mAIJumpHeight ||
                    ShuttlecockManager.objShuttlecockManager.transform.position.y -
                    transform.position.y <= 6.0f)
                {
                    mAIJump = false;
                    mAIResetJump = true;
                    if (hasJump)
                    {
                        hasJump = false;
                    }
                }
            }
        }
        //for reset JUMP
        if (mAIResetJump)
        {
            // The fall at 6 units per second ends at or just below the ground height of -12.963.
            transform.Translate(Vector3.down * Time.deltaTime * 6.0f);
            if (transform.position.y <= -12.963f)
            {
                mAIResetJump = false;
                // After landing, the AI recovers to its home spot only if the last shot was not a
                // net shot and a hit is still armed.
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
    /// Places the AI for the next point and clears leftover jump movement. When serving, it stands
    /// 2 units to one side of the service spot at ground height and serves 2 seconds later; when
    /// receiving, it stands 2 units inside the side edge at the service spot's depth and keeps its
    /// height.
    /// </summary>
    public void setAIPosition(bool isPlayerPositionRight)
    {
        mAIJump = false;
        mAIResetJump = false;
        if (isAIServing)
        {
            PlayerManager.objPlayerManager.enableProtectionbutton(true);
            if (isPlayerPositionRight)
            {
                this.transform.position = new Vector3(mAIPositionSides[3].transform.position.x - 2.0f, -12.963f, mAIPositionSides[3].transform.position.z);
                // AIService then triggers the serve animation and, after 0.5 seconds more,
                // serveShuttle.
                Invoke("AIService", 2.0f);
            }
            else
            {
                this.transform.position = new Vector3(mAIPositionSides[3].transform.position.x + 2.0f, -12.963f, mAIPositionSides[3].transform.position.z);
                Invoke("AIService", 2.0f);
            }
        }
        else
        {
            if (isPlayerPositionRight)
            {
                this.transform.position = new Vector3(mAIPositionSides[0].transform.position.x + 2.0f, this.transform.position.y, mAIPositionSides[3].transform.position.z);
            }
            else if (!isPlayerPositionRight)
            {
                this.transform.position = new Vector3(mAIPositionSides[2].transform.position.x - 2.0f, this.transform.position.y, mAIPositionSides[3].transform.position.z);
            }
        }
    }
    /// <summary>
    /// Moves mTarget to a random spot in the player's half picked by the side name. The z range
    /// runs from one unit in front of index 2 back to index 6, and "IsLoft" starts from index 3
    /// instead. An unknown name leaves the marker unchanged but still counts toward the protection
    /// limit.
    /// </summary>
    public void SetTargetPosition(string side)
    {
        countShotOnProtection++;
        // With a 50/50 roll, this either flags a net shot or sends the shot out. On the net
        // branch, mTarget keeps its previous spot and mAIHitOut is not cleared.
        if (countShotOnProtection >= 15)
        {
            int mRandomNum = UnityEngine.Random.Range(0, 2);
            if (mRandomNum == 1)
            {
                hitOnNet = true;
            }
            else
            {
                SetTargetOut();
            }
        }
        else
        {
            // The service targets split the player's half in x at index 1: "ServiceRight" uses
            // indices 1 to 2, and "ServiceLeft" uses 0 to 1.
            if (side == "ServiceRight")
            {
                mTarget.transform.position = new Vector3(UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[1].transform.position.x, PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.x), mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.z, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "ServiceLeft")
            {
                mTarget.transform.position = new Vector3(UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[0].transform.position.x, PlayerManager.objPlayerManager.mPlayerPositionSides[1].transform.position.x), mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.z, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "Right")
            {
                // "Right" and "Left" choose x between the player's own marker and one side edge,
                // so the shot lands somewhere between where the player is heading and that edge.
                mTarget.transform.position = new Vector3(UnityEngine.Random.Range(PlayerManager.objPlayerManager.mTarget.transform.position.x, PlayerManager.objPlayerManager.mPlayerPositionSides[0].transform.position.x), mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.z - 1, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "Left")
            {
                mTarget.transform.position = new Vector3(UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.x, PlayerManager.objPlayerManager.mTarget.transform.position.x), mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.z - 1, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "Random")
            {
                mTarget.transform.position = new Vector3(UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[0].transform.position.x, PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.x), mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.z - 1, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z));
            }
            else if (side == "IsLoft")
            {
                mTarget.transform.position = new Vector3(UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[0].transform.position.x, PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.x), mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[3].transform.position.z - 1, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z));
            }
            // Marks the shot as landing in, undoing an earlier out flag.
            mAIHitOut = false;
        }
    }
    /// <summary>
    /// Launches the AI's shot at the current marker, or at mNetTarget for a net shot. It also hands
    /// the turn to the player, starts the recovery run unless the shot is a net shot, and works out
    /// angle and speed. The serve angle is set first; a loft then overrides it, and a smash
    /// overrides both.
    /// </summary>
    private void serveShuttle()
    {
        PlayerManager.objPlayerManager.isPlayerLeftShuttleOnService = false;
        GamePlayManager.objGamePlayManager.m_lastShotPlayedBy = GamePlayManager.LastShotPlayed.AI;
        if(AudioManager.Instance)
        {
            AudioManager.Instance.PlayAudio(GameSounds.ShotSound);
        }

        if (isRunning)
        {
            AIAnimatorController.SetBool("canRun", false);
            isRunning = false;
        }

        // After a net shot the AI stays where it is instead of running back to its home spot.
        if (hitOnNet)
        {
            aITakeShot = false;
        }
        else
        {
            aITakeShot = true;
        }

        PlayerManager.objPlayerManager.playerTakeShot = false;

        if (isAIServing)
        {
            playerAnimateTotarget = true;
        }
        // Records where the player's marker was when the AI hit.
        mTargetCurrentPos = getTargetPosition();
        PlayerManager.objPlayerManager.isSwipe = true;
        PlayerManager.objPlayerManager.particleShotAtPlayerHand.Stop();
        float firingAngle = 0f;
        float newSpeed = 0f;
        if (isAIServing)
        {

            // A serve uses an angle of 45 to 55 at base power, for example 22.6 at power 60.
            firingAngle = UnityEngine.Random.Range(45f, 55f);
            newSpeed = getAIPower();
        }
        // A loft arcs steeply at 70 to 75 and keeps that angle, because the non-smash branch below
        // skips its own angle choice for lofts.
        if (mAIHitLoft)
        {
            firingAngle = UnityEngine.Random.Range(70f, 75f);
            newSpeed = getAIPower();
            ShuttlecockManager.objShuttlecockManager.SetTrailRendererColor("White");
            ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(true);
        }

        if (hasSmashed)
        {
            // A smash is flatter (angle 25–35) and 20 faster than a normal shot. The flag is
            // cleared so only one shot uses it.
            firingAngle = UnityEngine.Random.Range(25f, 35f);
            newSpeed = getAIPower() + 20;
            ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(false);
            particleShotAtAIHand.Play();
            hasSmashed = false;
        }
        else
        {
            newSpeed = getAIPower();
            // A loft or a serve keeps its angle from above. Otherwise a near-net target or AI position
            // (within 6 units in z, the AI playing from the far side) gets the higher arc of 50–55.
            // Deeper exchanges use 30–40.
            if (!mAIHitLoft && !isAIServing)
            {
                if (mNet.transform.position.z - mTarget.transform.position.z < 6 || (this.transform.position.z - mNet.transform.position.z) < 6)
                {
                    firingAngle = UnityEngine.Random.Range(50f, 55f);
                }
                else
                {
                    firingAngle = UnityEngine.Random.Range(30f, 40f);
                }
            }
            ShuttlecockManager.objShuttlecockManager.SetTrailRendererColor("White");
            ShuttlecockManager.objShuttlecockManager.enableTrailRenderer(true);
        }
        if (hitOnNet)
        {
            // A net shot flies to mNetTarget with a fixed 20 angle and 10 extra speed.
            ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(20f, mNetTarget, newSpeed + 10);
            SetAITargetVisibility(true);
            PlayerManager.objPlayerManager.SetPlayerTargetVisibility(false);
        }
        else
        {
            ShuttlecockManager.objShuttlecockManager.SimulateShuttleCock(firingAngle, mTarget, newSpeed);
            SetAITargetVisibility(true);
            PlayerManager.objPlayerManager.SetPlayerTargetVisibility(false);
        }
        PlayerManager.objPlayerManager.restricProtectionForPlayer = false;
        // Once served, the rest of the rally is played as returns.
        isAIServing = false;
        // Clears the jump animation flag a tenth of a second after the shot.
        Invoke("ResetJump", 0.1f);
    }

    /// <summary>
    /// Exposes the smash flag that serveShuttle reads and clears.
    /// </summary>
    public bool returnHasSmashed()
    {
        return hasSmashed;
    }

    private void ResetJump()
    {
        AIAnimatorController.SetBool("canJump", false);
    }

    /// <summary>
    /// Puts the shuttle 1 unit toward lower z from the AI, at the fixed height -10.72, ready for a
    /// serve.
    /// </summary>
    public void setShuttlePosition()
    {
        ShuttlecockManager.objShuttlecockManager.transform.position =
            new Vector3(this.transform.position.x, -10.72f, this.transform.position.z - 1.0f);
    }

    /// <summary>
    /// Returns the player's marker position as a new vector taken at call time.
    /// </summary>
    public Vector3 getTargetPosition()
    {
        return new Vector3(PlayerManager.objPlayerManager.mTarget.transform.position.x,
                              PlayerManager.objPlayerManager.mTarget.transform.position.y,
                              PlayerManager.objPlayerManager.mTarget.transform.position.z);
    }

    /// <summary>
    /// Picks one of four endings with equal odds, and each one adds to the opponent stats: wide
    /// past edge 2, wide past edge 0, long past the back area, or into the net. Every case sets
    /// mAIHitOut. Only the net case leaves playerAnimateTotarget false, so the player does not
    /// chase that shot.
    /// </summary>
    private void SetTargetOut()
    {
        int mIntRandom = UnityEngine.Random.Range(0, 4);
        PlayerManager.objPlayerManager.StopRunAnim();
        switch (mIntRandom)
        {
            case 0:
                mAIHitFronOut = false;
                hitOnNet = false;
                playerAnimateTotarget = true;
                UIGameManager.objUIGameManager.IncrementOpponenetStats("outshots");

                // Places the marker 2.5 to 4 units beyond the player's index 2 edge in x, at a
                // depth between index 2 minus 2.5 and index 6 minus 3.
                mTarget.transform.position = new Vector3(UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.x + 2.5f, PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.x + 4.0f), mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.z - 2.5f, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z - 3f));
                break;
            case 1:
                mAIHitFronOut = false;
                hitOnNet = false;
                playerAnimateTotarget = true;
                UIGameManager.objUIGameManager.IncrementOpponenetStats("outshots");
                mTarget.transform.position = new Vector3(UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[0].transform.position.x - 2.5f, PlayerManager.objPlayerManager.mPlayerPositionSides[0].transform.position.x - 4.0f), mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.z - 2.5f, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z - 3f));
                break;
            case 2:
                mAIHitFronOut = true;
                hitOnNet = false;
                playerAnimateTotarget = true;
                UIGameManager.objUIGameManager.IncrementOpponenetStats("outshots");

                // The long out sets mAIHitFronOut and spans x between indices 4 and 6.
                mTarget.transform.position = new Vector3(UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[4].transform.position.x, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.x), mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[4].transform.position.z - 2.5f, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z - 3f));
                break;
            case 3:
                mAIHitFronOut = false;
                hitOnNet = true;
                playerAnimateTotarget = false;
                UIGameManager.objUIGameManager.IncrementOpponenetStats("netshots");
                // The net point is chosen within the net box. mTarget is then lined up with it in
                // x and given an in-court z; serveShuttle flies the shuttle to mNetTarget.
                mNetTarget.transform.position = new Vector3(UnityEngine.Random.Range(mNetTargetPoints[1].transform.position.x, mNetTargetPoints[2].transform.position.x),
                                                            UnityEngine.Random.Range(mNetTargetPoints[1].transform.position.y + 0.2f, mNetTargetPoints[0].transform.position.y - 0.2f),
                                                            mNetTargetPoints[1].transform.position.z);
                mTarget.transform.position = new Vector3(mNetTarget.transform.position.x, mTarget.transform.position.y, UnityEngine.Random.Range(PlayerManager.objPlayerManager.mPlayerPositionSides[2].transform.position.z, PlayerManager.objPlayerManager.mPlayerPositionSides[6].transform.position.z));

                break;

        }

        mAIHitOut = true;
    }

    /// <summary>
    /// Second step of the serve chain; isFollowCamera is raised here for other components to read.
    /// </summary>
    private void AIService()
    {
        AIAnimatorController.SetTrigger("canService");
        ShuttlecockManager.objShuttlecockManager.EnableShuttleVisibility(true);
        isFollowCamera = true;
        Invoke("serveShuttle", 0.5f);
    }
    public void StopRunAnim()
    {
        AIAnimatorController.SetBool("canRun", false);
        isRunning = false;
    }
    /// <summary>
    /// Clears every pending one-shot trigger and the jump and run flags, so a trigger set in an
    /// earlier rally cannot fire later.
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
    /// Clears every rally flag. It leaves countShotOnProtection, isRunning and the run animation
    /// untouched.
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
        particleShotAtAIHand.Stop();

    }
    /// <summary>
    /// Returns true with a probability in percent that falls linearly with accuracy. For a loft,
    /// (-0.15*acc + 15)*2 gives 12% at accuracy 60 and 30% at accuracy 0. For an out, (-0.1*acc +
    /// 10)/2 gives 2% at accuracy 60 and 5% at accuracy 0. At accuracy 100 both reach 0, and only a
    /// random value of exactly 0 passes.
    /// </summary>
    private bool AIAccuracyProbability(bool doubleLoftChance)
    {
        float mDifficultyOffsetRandom = 1.0f;
        // y = -0.15x + 15
        if (doubleLoftChance)
        {
            if (UnityEngine.Random.value * 100.0f <= ((-0.15f * mAIAccuracy + 15.0f) * 2.0f * mDifficultyOffsetRandom))
            {
                return true;
            }
            return false;
        }
        else
        {
            // y = -0.1x + 10
            if (UnityEngine.Random.value * 100.0f <= ((-0.1f * mAIAccuracy + 10.0f) / 2.0f * mDifficultyOffsetRandom))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Run speed in units per second: agility 60 gives 60/15/2 + 4.5 = 6.5, and agility 0 gives
    /// 4.5.
    /// </summary>
    private float getAIAgilityValue()
    {
        // y = x/15/2+4.5
        return (AIAgility / 15f) / 2.0f + 4.5f;
    }
    /// <summary>
    /// Launch speed passed to SimulateShuttleCock: power 60 gives 22.6, and a smash adds 20, giving
    /// 42.6.
    /// </summary>
    private float getAIPower()
    {
        // y = 0.21x+10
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
    /// <summary>
    /// Picks one of the two win animations with equal odds.
    /// </summary>
    public void setRandomPointAIWinAnimation()
    {
        int mRandomAnim = UnityEngine.Random.Range(0, 2);
        if (mRandomAnim == 0)
        {
            AIAnimatorController.SetTrigger("canWin");
        }
        else
        {
            AIAnimatorController.SetTrigger("canWin2");
        }
    }

    /// <summary>
    /// Sets the gender's skin texture on the shared skin material, then tints it. Both are set on a
    /// shared material asset, so anything else using it changes too.
    /// </summary>
    void SetSkinTextureToPlayer(GameConfig.AvatarGender gender, GameConfig.SkinColor skinColor)
    {
        Texture skinTexture = PlayerPhysicalAttributeManager.Instance.GetSkinTexturefromGender(gender);
        mAISkinMaterial.mainTexture = skinTexture;

        //SetSkinToneToPlayer
        SetSkinToneToPlayer(skinColor);
    }

    void SetSkinToneToPlayer(GameConfig.SkinColor skinColor)
    {
        Color color =   PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(skinColor);
        mAISkinMaterial.color = color;

    }


    /// <summary>
    /// Each of these setters swaps one main texture fetched from PlayerPhysicalAttributeManager for
    /// the given gender and item.
    /// </summary>
    void SetOutfitToPlayer(GameConfig.AvatarGender gender, GameConfig.OutfitTypes outfit)
    {
        Texture outfitTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(gender, outfit);
        mAIOutfitMaterial.mainTexture = outfitTexture;
    }

    void SetShoesToPlayer(GameConfig.AvatarGender gender, GameConfig.ShoeTypes shoes)
    {
        Texture shoeTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(gender, shoes);
        mAIShoeMaterial.mainTexture = shoeTexture;
    }

    void SetRacquetToPlayer(GameConfig.RaquetTypes racquet)
    {
        Texture raquetTexture = PlayerPhysicalAttributeManager.Instance.GetRacquetTextureFromID(racquet);
        mAIRaqueteMaterial.mainTexture = raquetTexture;
    }

    /// <summary>
    /// Plays the tournament-win animation; ResetTriggers does not clear this trigger.
    /// </summary>
    public void ShowTournamentWinAnim()
    {
        AIAnimatorController.SetTrigger("canTournamentWin");
    }
    //======================================
}
