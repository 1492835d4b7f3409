/*
 * Drives the match camera in LateUpdate from flags shared with GamePlayManager, PlayerManager and
 * AIManager. During a rally it tracks the shuttlecock within a narrow band. After a point,
 * followPlayer or followAI pulls it to a close-up of that side and triggers its point animation;
 * resetCameraPosition then sends it back, and one second after it arrives, resetvar turns rally
 * tracking on again. A set win flag makes it orbit the winner under an active particle effect. The
 * branches run in a fixed priority (player close-up, AI close-up, reset, player win, AI win), and
 * each one clears the flags of the others.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    private float rotxLimiter;
    private Vector3 playerPosition;
    private Vector3 AIPosition;
    private float angle;
    private Quaternion origRotation;
    private Vector3 origPosition;
    private Vector3 followPosition;
    /// <summary>
    /// Static handle set in Awake; the last instance to wake replaces any earlier one.
    /// </summary>
    public static CameraFollower objCameraFollower;
    bool resetCamera;
    public ParticleSystem mParticle;
    float AIRadius;


    /// <summary>
    /// Height above the AI for its close-up, chosen by court type in Start.
    /// </summary>
    float AItargetHeight;

    [SerializeField]
    private float winingRotaionCameraSpeed = 1f;
    [SerializeField]
    private float pointCamSpeed = 25f;
    [SerializeField]
    private float resetCamSpeed = 25f;
    void Awake()
    {
        objCameraFollower = this;
    }

    void Start()
    {
        origRotation = transform.rotation;
        origPosition = transform.position;
        // The particle effect stays hidden until winCamera turns it on.
        mParticle.gameObject.SetActive(false);

        if(GameConfig.Instance)
        {
            if(GameConfig.Instance.GameCourtType == GameConfig.CourtType.Outdoor)
            {
                AIRadius = 17f;
                AItargetHeight = 8f;
            }
            else
            {
                AIRadius = 20f;
                AItargetHeight = 10f;
            }
        }
        else
        {
            AIRadius = 20f;
            AItargetHeight = 10f;
        }
        
    }

    void LateUpdate()
    {
        // The player close-up target is 7 units above the player and 13 behind on z.
        playerPosition = new Vector3(PlayerManager.objPlayerManager.transform.position.x, PlayerManager.objPlayerManager.transform.position.y + 7f, PlayerManager.objPlayerManager.transform.position.z - 13f);
        // While the AI has won, its close-up target sits 17 units behind on z instead of 20.
        if(GamePlayManager.objGamePlayManager.isAIWin)
        {
            AIRadius = 17f;
        }
        else
        {
            AIRadius = 20f;
        }


        
        AIPosition = new Vector3(AIManager.objAIManager.transform.position.x, AIManager.objAIManager.transform.position.y + AItargetHeight, AIManager.objAIManager.transform.position.z - AIRadius);
       
        
        // Only x tracks the shuttlecock, clamped to the range 3 to 5, while y and z keep the
        // starting position; for example, a shuttle at x 8 gives x 5.
        float xPos = Mathf.Clamp(ShuttlecockManager.objShuttlecockManager.transform.position.x,3, 5);
        followPosition = new Vector3(xPos, origPosition.y, origPosition.z);
        // The rally follow block is an if, not part of the else chain below. It gives way to a
        // requested close-up, which clears isFollowCamera.
        if ((PlayerManager.objPlayerManager.isFollowCamera || AIManager.objAIManager.isFollowCamera)
            && !GamePlayManager.objGamePlayManager.followPlayer && !GamePlayManager.objGamePlayManager.followAI)
        {
             // Pitch drops as the shuttlecock moves up z: at z 8 it is 18 degrees, and at z 2 the
             // value 24 is clamped to 21.
             angle = -ShuttlecockManager.objShuttlecockManager.transform.position.z + 26f;
            GamePlayManager.objGamePlayManager.followPlayer = false;
            GamePlayManager.objGamePlayManager.followAI = false;
            angle = Mathf.Clamp(angle, 16, 21);

            // Moves at a fixed 2 units per second, so rally tracking is slow next to pointCamSpeed
            // and resetCamSpeed.
            transform.position = Vector3.MoveTowards(transform.position, followPosition, 2 * Time.deltaTime);


            transform.localEulerAngles = Vector3.Slerp(transform.localEulerAngles, new Vector3(angle, transform.localEulerAngles.y, transform.localEulerAngles.z), 2 * Time.deltaTime);
        }

        if (GamePlayManager.objGamePlayManager.followPlayer)
        {
            PlayerManager.objPlayerManager.isFollowCamera = false;
            AIManager.objAIManager.isFollowCamera = false;
            GamePlayManager.objGamePlayManager.followAI = false;
            transform.position = Vector3.MoveTowards(transform.position, playerPosition, pointCamSpeed * Time.deltaTime);
            // Rotation eases back to the starting rotation, undoing any rally pitch.
            transform.rotation = Quaternion.Slerp(transform.rotation, origRotation, Time.deltaTime * 2);

            // The animation fires once, on the frame the camera arrives, because followPlayer is
            // cleared in the same block.
            if (Vector3.Distance(transform.position, playerPosition) < 0.01f)
            {
                // setType is compared as a string, so only "set1" and "set3" can trigger the
                // animation, and "set3" skips it when isPlayerWin is already set.
                if (GamePlayManager.objGamePlayManager.setType == "set1" && GamePlayManager.objGamePlayManager.currentSet < 1)
                {
                    PlayerManager.objPlayerManager.setRandomPointPlayerWinAnimation();
                }
                else if (GamePlayManager.objGamePlayManager.setType == "set3")
                {
                    if(GamePlayManager.objGamePlayManager.currentSet <= 2)
                    {
                         Debug.Log("player win set3");
                        if (!GamePlayManager.objGamePlayManager.isPlayerWin)
                        {
                            PlayerManager.objPlayerManager.setRandomPointPlayerWinAnimation();
                        }
                    }                   
                }
                // Clearing the flag leaves the camera at the close-up until resetCameraPosition or
                // a win flag moves it.
                GamePlayManager.objGamePlayManager.followPlayer = false;
            }
        }
       else if (GamePlayManager.objGamePlayManager.followAI)
        {
            PlayerManager.objPlayerManager.isFollowCamera = false;
            AIManager.objAIManager.isFollowCamera = false;
            GamePlayManager.objGamePlayManager.followPlayer = false;
            transform.position = Vector3.MoveTowards(transform.position, AIPosition, pointCamSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Slerp(transform.rotation, origRotation, Time.deltaTime * 2);

            // Uses the same one-shot arrival rule as the player close-up.
            if (Vector3.Distance(transform.position, AIPosition) < 0.01f)
            {
                if (GamePlayManager.objGamePlayManager.setType == "set1" && GamePlayManager.objGamePlayManager.currentSet < 1)
                {
                    AIManager.objAIManager.setRandomPointAIWinAnimation();
                }
                else if(GamePlayManager.objGamePlayManager.setType =="set3")
                {
                    if(GamePlayManager.objGamePlayManager.currentSet <= 2)
                    {
                        Debug.Log("Ai win set 3");
                        if (!GamePlayManager.objGamePlayManager.isAIWin)
                        {
                            AIManager.objAIManager.setRandomPointAIWinAnimation();
                        }
                    }
                }
                GamePlayManager.objGamePlayManager.followAI = false;
            }
        }
        else if(resetCamera)
        {
            // Returns at resetCamSpeed to the clamped rally position, with a looser arrival
            // threshold of 0.1.
            transform.position = Vector3.MoveTowards(transform.position, followPosition, resetCamSpeed * Time.deltaTime);
            if (Vector3.Distance(transform.position, followPosition) < 0.1f)
            {
                // True unless both win flags are set. The reset ends here, so resetvar is queued
                // once, one second later.
                if (!GamePlayManager.objGamePlayManager.isAIWin || !GamePlayManager.objGamePlayManager.isPlayerWin)
                {
                    resetCamera = false;
                    // Invoked by name, so renaming resetvar would silently stop rally tracking
                    // from resuming.
                    Invoke("resetvar", 1f);
                }
            }            
        }
        else if(GamePlayManager.objGamePlayManager.isPlayerWin)
        {
            
            // isPlayerWin is tested before isAIWin, so if both are set the player's celebration
            // runs and isAIWin is cleared.
            CameraFollower.objCameraFollower.winCamera(PlayerManager.objPlayerManager.transform);
            GamePlayManager.objGamePlayManager.isAIWin = false;
            PlayerManager.objPlayerManager.isFollowCamera = false;
            AIManager.objAIManager.isFollowCamera = false;
            GamePlayManager.objGamePlayManager.followPlayer = false;
            GamePlayManager.objGamePlayManager.followAI = false;
            resetCamera = false;
        }
        else if(GamePlayManager.objGamePlayManager.isAIWin)
        {
            CameraFollower.objCameraFollower.winCamera(AIManager.objAIManager.transform);
            GamePlayManager.objGamePlayManager.isPlayerWin = false;
            PlayerManager.objPlayerManager.isFollowCamera = false;
            AIManager.objAIManager.isFollowCamera = false;
            GamePlayManager.objGamePlayManager.followPlayer = false;
            GamePlayManager.objGamePlayManager.followAI = false;
            resetCamera = false;
        }

    }
    /// <summary>
    /// Ignored during a win, so the orbit is not interrupted.
    /// </summary>
    public void resetCameraPosition()
    {
        if(GamePlayManager.objGamePlayManager.isAIWin || GamePlayManager.objGamePlayManager.isPlayerWin)
        {
            return;
        }
        resetCamera = true;
        PlayerManager.objPlayerManager.isFollowCamera = false;
        AIManager.objAIManager.isFollowCamera = false;
        GamePlayManager.objGamePlayManager.followPlayer = false;
        GamePlayManager.objGamePlayManager.followAI = false;
    }
    /// <summary>
    /// Setting isFollowCamera on both managers re-enables the rally block in LateUpdate.
    /// </summary>
    void resetvar()
    {
        resetCamera = false;
        PlayerManager.objPlayerManager.isFollowCamera = true;
        AIManager.objAIManager.isFollowCamera = true;
        GamePlayManager.objGamePlayManager.followPlayer = false;
        GamePlayManager.objGamePlayManager.followAI = false;
    }
    void winCamera(Transform target)
    {
        // The particle effect is placed 10 units above the target.
        mParticle.transform.position = new Vector3(target.position.x, target.transform.position.y + 10f, target.position.z);
        mParticle.gameObject.SetActive(true);
        // Rotates by winingRotaionCameraSpeed degrees each frame without scaling by deltaTime, so
        // the orbit speed depends on the frame rate.
        transform.RotateAround(target.position, Vector3.up, -winingRotaionCameraSpeed);
    }
}
