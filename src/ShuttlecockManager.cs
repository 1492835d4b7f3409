/*
 * Flies the shuttlecock along a scripted arc to a target and scores the rally when it touches a
 * court, net or net-base collider. SimulateShuttleCock starts the SimulateProjectile coroutine,
 * which moves this transform each frame. OnCollisionEnter and OnTriggerEnter stop that flight and
 * pick the point winner from net and out flags held on PlayerManager and AIManager. They then
 * update the score through GamePlayManager and schedule a camera reset and the next serve with
 * Invoke. A net touch only records who hit the net and hands the shuttle to Unity gravity; the
 * point is settled when it later lands.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShuttlecockManager : MonoBehaviour {

	/// <summary>
	/// Straight-line distance from the shuttle to the target, recomputed at the start of every
	/// flight and public so other scripts can read it.
	/// </summary>
	public float target_Distance ;

	/// <summary>
	/// Set in Awake to the instance that woke; other scripts call through it, and if several exist
	/// the last to wake wins.
	/// </summary>
	public static ShuttlecockManager objShuttlecockManager ;


	/// <summary>
	/// Enumerator of the flight now running, kept so it can be passed to StopCoroutine when a new
	/// shot or a landing ends it.
	/// </summary>
	private IEnumerator mSimulateProjectile ;

	/// <summary>
	/// Simulated flight time in seconds; after the apex it advances slower than real time.
	/// </summary>
	private float elapse_time;

	/// <summary>
	/// Total simulated time from launch to target, set by SimulateProjectile; the flight loop stops
	/// once elapse_time reaches it.
	/// </summary>
	private float flightDuration ;

    [SerializeField]
    Transform innerShuttle;

    public GameObject mShuttle;

    /// <summary>
    /// Only its y is used, as the height for shuttlePositionOnCollision.
    /// </summary>
    public GameObject mShuttlePostionGameobject;

    /// <summary>
    /// Base downward acceleration; SimulateShuttleCock adds the caller's power to it, so a power of
    /// 0 flies with 20.
    /// </summary>
    private float mDefaultPower = 20;

    /// <summary>
    /// Seconds before the next serve is set up after a point; this is 2 seconds longer than the 3
    /// second camera reset, so the camera is back first.
    /// </summary>
    private float invoketimer = 5f;

    /// <summary>
    /// Target x and z at the marker's height, refreshed at each launch.
    /// </summary>
    Vector3 shuttlePositionOnCollision;

	void Awake(){


		objShuttlecockManager = this;


	}


	// Use this for initialization
	void Start () {
		
		// Shuttle and trail start hidden until a shot turns them on.
		enableTrailRenderer (false);
        EnableShuttleVisibility(false);
        shuttlePositionOnCollision = new Vector3(transform.position.x, mShuttlePostionGameobject.transform.position.y, transform.position.z);
    }


	/// <summary>
	/// Drives one flight as projectile motion with power acting as gravity. From the range formula
	/// R = v² sin(2θ) / g, projectile_Velocity is v² for a shot that lands at the target's
	/// distance; it is split into Vx along local forward and Vy along local up, and each frame
	/// moves by the velocity at the current time. Example: distance 10, angle 45, power 20 gives v²
	/// = 200, v ≈ 14.14, Vx = Vy = 10 and flightDuration 1 s, and the vertical speed Vy - 20t
	/// reaches zero at t = 0.5, the apex.
	/// </summary>
	IEnumerator SimulateProjectile(float firingAngle , Transform target , float power)
	{
        // An angle of 0 would make sin(2θ) zero and divide by zero below, so it falls back to 45
        // degrees, the angle of greatest range for a given speed.
        if (firingAngle == 0)
            firingAngle = 45;
        shuttlePositionOnCollision = new Vector3(target.position.x, mShuttlePostionGameobject.transform.position.y, target.position.z);

        target_Distance = Vector3.Distance (transform.position, target.position);

		float projectile_Velocity = target_Distance / (Mathf.Sin (2 * firingAngle * Mathf.Deg2Rad) / power);

		float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
		float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

		// Horizontal speed is constant, so the time to cover the distance is distance over Vx.
		flightDuration = target_Distance / Vx;

		elapse_time = 0;

		// From the apex on, both the clock and the step are divided by slowFactor, which grows by
		// 0.02 per frame up to 1.4; the path stays the same but the descent plays up to 1.4 times
		// slower in real time.
		float slowFactor = 1;
		float maxSlowFactor = 1.4f;
		float slowFactorStep = .02f;

		// Points local +z at the target, so the local-space Translate calls carry Vx toward it.
		transform.LookAt(target);

		while(elapse_time < flightDuration)
		{
			
			if(elapse_time > flightDuration/2)
			{
				if(slowFactor < maxSlowFactor)
				{
					slowFactor += slowFactorStep;
				}
				
				elapse_time += Time.deltaTime/slowFactor;
				transform.Translate(0 , (Vy - ( power * elapse_time )) * Time.deltaTime/slowFactor, Vx * Time.deltaTime/slowFactor);
			}
			else
			{
				elapse_time += Time.deltaTime;
				transform.Translate(0 , (Vy - ( power * elapse_time )) * Time.deltaTime, Vx * Time.deltaTime);

			}

            // The model eases toward the target with Quaternion.Lerp, whose weight is clamped to
            // 0..1; in each band the weight is the time left to that band's end, so it shrinks
            // toward 0 as the band closes. Example: flightDuration 1 at elapse_time 0.1 gives
            // weight 0.2. A time exactly at 0.3 of the flight falls to the last branch.
            if (elapse_time < flightDuration * 0.3)
            {

                innerShuttle.rotation = Quaternion.Lerp(innerShuttle.rotation, Quaternion.LookRotation(target.transform.position - transform.position), flightDuration * 0.3f - elapse_time);
            }
            else if (elapse_time > flightDuration * 0.3 && elapse_time < flightDuration * 0.7)
            {
                innerShuttle.rotation = Quaternion.Lerp(innerShuttle.rotation, Quaternion.LookRotation(target.transform.position - transform.position), flightDuration * 0.7f - elapse_time);
            }
            else
            {
                innerShuttle.rotation = Quaternion.Lerp(innerShuttle.rotation, Quaternion.LookRotation(target.transform.position - transform.position),flightDuration*1 - elapse_time);
            }

            // Yields one frame per step, so the flight spreads across frames until elapse_time
            // reaches flightDuration; after that this script moves the shuttle no further.
            yield return null;
		}

	}

	/// <summary>
	/// Read by other scripts during a rally; the value belongs to the latest launch.
	/// </summary>
	public float getFlightDuration()
	{
		return flightDuration ;
	}


	/// <summary>
	/// In simulated time, which after the apex runs slower than real time.
	/// </summary>
	public float getElapsetime()
	{
		return elapse_time ;
	}

	/// <summary>
	/// Starts a new flight toward target, stopping any earlier one first so two coroutines never
	/// move the shuttle at once. StopAllCoroutines also ends every other coroutine on this
	/// component, but not pending Invoke calls.
	/// </summary>
	public void SimulateShuttleCock(float firingAngle , Transform target , float power  )
	{
        // Example: power 5 gives gravity 25; with the same angle and distance a larger g means a
        // higher launch speed and a shorter flight time.
        float tempPower = mDefaultPower + power;

        if (mSimulateProjectile != null)
        {
            StopCoroutine(mSimulateProjectile);
            StopAllCoroutines();
        }
        mSimulateProjectile = SimulateProjectile(firingAngle, target, tempPower);
        StartCoroutine(mSimulateProjectile);
     
       
		}

	/// <summary>
	/// Scores a rally when the shuttle hits one of four scene objects, matched by name: each side's
	/// court collider, the net and the net's base. Objects with any other name only clear the
	/// camera-follow flags at the end.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
        Debug.Log("ShuttlecockManager :: OnCollisionEnter :: " + col.gameObject.name);

        // A player foul counts whatever was hit as the AI's side, so the AI-side branch below runs
        // and scores the point to the AI with the fault sound. The scene object keeps its name.
        string colName = col.gameObject.name;
        if (PlayerManager.objPlayerManager.playerFoul)
        {
            colName = "AIHitCollider";
            PlayerManager.objPlayerManager.mPlayerHitOut = true;
        }
       
     
		// Landing on the player's side: the point goes to the AI unless the AI's shot was out or
		// touched the net.
		if( colName == "PlayerHitCollider" )
		{

			// Freezes the shuttle where it landed: the scripted flight stops, and gravity and
			// velocity are cleared so the Rigidbody does not carry it on.
			StopCoroutine( mSimulateProjectile );
			StopAllCoroutines ();


			GetComponent< Rigidbody >().useGravity = false;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
			enableTrailRenderer(false);

            PlayerManager.objPlayerManager.isSwipe = false;



			// The order of tests decides the point: the player's net touch is checked before the
			// AI's out or net flags.
			if( PlayerManager.objPlayerManager.getHitOnNet() )
			{

				if( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
				}

				PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

			    
				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();

			    GamePlayManager.objGamePlayManager.increaseScore ("AI");

			    GamePlayManager.objGamePlayManager.resetVariables();


				// The camera reset fires at 3 s and the serve helper at invoketimer; the helper
				// first checks whether the match is already won.
				Invoke("resetCamera", 3f );
				Invoke("AIRight",invoketimer);



			}
			else if( AIManager.objAIManager.mAIHitOut || AIManager.objAIManager.getHitOnNet() )
			{

				// Reached when the AI's shot went out or touched the net and came down on the
				// player's side: the player scores and serves from the right.
				if( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.OutSound);
					AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);

				}

                //To prevent ai out text being shown instead of ai hit on net text. 
                if (!AIManager.objAIManager.getHitOnNet())
                    UIGameManager.objUIGameManager.ShowFlashText("OUT");

                PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();

				GamePlayManager.objGamePlayManager.increaseScore ("Player");
				
				GamePlayManager.objGamePlayManager.resetVariables();

				Invoke("resetCamera", 3f );
				Invoke("playerRight",invoketimer);
			}
			else
			{
				// Reached when nothing was flagged: the AI's shot landed in and the player missed
				// it, so the AI scores and serves from the right.
				UIGameManager.objUIGameManager.ShowFlashText("MISSED");

                PlayerManager.objPlayerManager.ShowTimingTextAnim("MISSED");

                if ( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
				}

                if (!PlayerManager.objPlayerManager.getHitOnNet())
                    UIGameManager.objUIGameManager.IncrementPlayerStats("missedshots");

                PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();

				GamePlayManager.objGamePlayManager.increaseScore ("AI");

				GamePlayManager.objGamePlayManager.resetVariables();
				
				Invoke("resetCamera", 3f );
				Invoke("AIRight",invoketimer);

			}

		}

		// Landing on the AI's side: the point goes to the player unless the player's shot was out,
		// fouled or touched the net.
		if( colName == "AIHitCollider" )
		{

			// Same freeze as on the player's side, and the hand particle effect from the player's
			// shot is stopped.
			StopCoroutine( mSimulateProjectile );
			StopAllCoroutines ();

			PlayerManager.objPlayerManager.particleShotAtPlayerHand.Stop();
			enableTrailRenderer(false);
            PlayerManager.objPlayerManager.isSwipe = false;

			GetComponent< Rigidbody >().useGravity = false;
            GetComponent<Rigidbody>().velocity = Vector3.zero;

			// The AI's net touch is tested first here: the player scores and serves from the left.
			if( AIManager.objAIManager.getHitOnNet() )
			{

				if( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);
				}

				PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();


				GamePlayManager.objGamePlayManager.increaseScore ("Player");

				GamePlayManager.objGamePlayManager.resetVariables();

				Invoke("resetCamera", 3f );
				Invoke("playerLeft",invoketimer);
				


			}
			else if(  PlayerManager.objPlayerManager.mPlayerHitOut || PlayerManager.objPlayerManager.getHitOnNet() )
			{

				// The player's shot went out, was fouled or touched the net: the AI scores and
				// serves from the left, and a foul plays the fault sound instead of the out sound.
				if( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
                    if (! PlayerManager.objPlayerManager.playerFoul)
                        AudioManager.Instance.PlayAudio(GameSounds.OutSound);
                    else
                        AudioManager.Instance.PlayAudio(GameSounds.FaultSound);
                }

                //To prevent player out not to show if there is a fault
                if(!PlayerManager.objPlayerManager.getHitOnNet() && !PlayerManager.objPlayerManager.playerFoul)
                    UIGameManager.objUIGameManager.ShowFlashText("OUT");

                PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();


				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();
				
				GamePlayManager.objGamePlayManager.increaseScore ("AI");
				
				GamePlayManager.objGamePlayManager.resetVariables();

				Invoke("resetCamera", 3f );
				Invoke("AILeft",invoketimer);
			}
			else
			{

                // No flag is set, so the player's shot landed in: the player scores, the
                // opponent's missed-shot count rises and the player serves from the left.
                UIGameManager.objUIGameManager.ShowWinFlashText();
     
				if( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);
				}

                if (!AIManager.objAIManager.getHitOnNet())
                    UIGameManager.objUIGameManager.IncrementOpponenetStats("missedshots");


                PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();


				GamePlayManager.objGamePlayManager.increaseScore ("Player");
				
				GamePlayManager.objGamePlayManager.resetVariables();


				Invoke("resetCamera", 3f );
				Invoke("playerLeft",invoketimer);

			}
		}


        // Touching the net does not end the point. The first touch is charged to whoever played
        // last, and the shuttle falls under Unity gravity until a court or net-base collider
        // awards the point from these flags.
        if (colName == "NetCollider")
        {

            // Only the first net touch of a rally is recorded; while either flag is set, later
            // touches do not move the blame.
            if (!PlayerManager.objPlayerManager.getHitOnNet() && !AIManager.objAIManager.getHitOnNet())
            {
                Debug.LogWarning("OnCollisionEnter :: Hit on net by : " + GamePlayManager.objGamePlayManager.m_lastShotPlayedBy);
                if (GamePlayManager.objGamePlayManager.m_lastShotPlayedBy == GamePlayManager.LastShotPlayed.AI)
                {
                    AIManager.objAIManager.hitOnNet = true;            
                }
                else if (GamePlayManager.objGamePlayManager.m_lastShotPlayedBy == GamePlayManager.LastShotPlayed.Player)
                {
                    PlayerManager.objPlayerManager.SetHitOnNet();
                }
                else
                {
                    DFToastMessage.Instance.ShowMessage("SOMETHING UNEXPECTED HAPPENED. CONTACT DEVELOPERS");
                }
            }

            // Gravity is turned on here, while every landing branch turns it off, so only after a
            // net touch does the Rigidbody drop the shuttle.
            GetComponent<Rigidbody>().useGravity = true;

            StopCoroutine(mSimulateProjectile);
            StopAllCoroutines();

            // Power-up buttons, shield, movement to target and AI hitting are switched off so no
            // shot can be played on a shuttle that has hit the net.
            PlayerManager.objPlayerManager.enableInvestmentButton(false);
            PlayerManager.objPlayerManager.enableProtectionbutton(false);
            PlayerManager.objPlayerManager.EnableHeartButton(false);
            PlayerManager.objPlayerManager.enableShieldOnPlayer(false);


            PlayerManager.objPlayerManager.mAnimateToTarget = false;
            AIManager.objAIManager.mAnimateToTarget = false;


            PlayerManager.objPlayerManager.ResetTriggers();
            AIManager.objAIManager.ResetTriggers();

            PlayerManager.objPlayerManager.StopRunAnim();
            AIManager.objAIManager.StopRunAnim();

            PlayerManager.objPlayerManager.isSwipe = false;
            AIManager.objAIManager.isAIAbleToHit = false;

        }

        // The net's base ends a rally after a net touch: whoever's net flag is set loses the
        // point, and with neither set it shows an error toast and awards nothing.
        if (colName == "NetCommonBaseCollider")
        {

            StopCoroutine(mSimulateProjectile);
            StopAllCoroutines();


            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().velocity = Vector3.zero;

            if (PlayerManager.objPlayerManager.getHitOnNet())
            {

                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
                }

                enableTrailRenderer(false);
                PlayerManager.objPlayerManager.isSwipe = false;
                PlayerManager.objPlayerManager.StopRunAnim();
                AIManager.objAIManager.StopRunAnim();


                AIManager.objAIManager.ResetTriggers();
                PlayerManager.objPlayerManager.ResetTriggers();

                GamePlayManager.objGamePlayManager.increaseScore("AI");

                GamePlayManager.objGamePlayManager.resetVariables();


                Invoke("resetCamera", 3f);
                Invoke("AIRight", invoketimer);

            }
            else if (AIManager.objAIManager.getHitOnNet())
            {
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);
                }

                PlayerManager.objPlayerManager.StopRunAnim();
                AIManager.objAIManager.StopRunAnim();

                AIManager.objAIManager.ResetTriggers();
                PlayerManager.objPlayerManager.ResetTriggers();


                GamePlayManager.objGamePlayManager.increaseScore("Player");

                GamePlayManager.objGamePlayManager.resetVariables();


                Invoke("resetCamera", 3f);
                Invoke("playerLeft", invoketimer);
            }else
            {

                DFToastMessage.Instance.ShowMessage("Something horribly wrong happened. Please contact the developers regarding this issue");
            }

        }


        // Runs for every collision whatever the name, so both sides stop following with the
        // camera.
        PlayerManager.objPlayerManager.isFollowCamera = false;
		AIManager.objAIManager.isFollowCamera = false;

	}
	 
	/// <summary>
	/// Does the same scoring as OnCollisionEnter for colliders set as triggers, with the same
	/// names, flags and serve sides. The only difference is the AI-out case on the player's side,
	/// which plays just the out sound.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{

        Debug.Log("ShuttlecockManager :: OnTriggerEnter :: " + col.gameObject.name);

        string colName = col.gameObject.name;
        // A foul is rerouted to the AI-side branch here too.
        if (PlayerManager.objPlayerManager.playerFoul)
        {
            colName = "AIHitCollider";
            PlayerManager.objPlayerManager.mPlayerHitOut = true;
        }

        if ( colName == "PlayerHitCollider" )
		{

			StopCoroutine( mSimulateProjectile );
			StopAllCoroutines ();

		
			GetComponent< Rigidbody >().useGravity = false;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            enableTrailRenderer(false);

            PlayerManager.objPlayerManager.isSwipe = false;



            if ( PlayerManager.objPlayerManager.getHitOnNet() )
			{

				if( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
				}

				PlayerManager.objPlayerManager.StopRunAnim();     
				AIManager.objAIManager.StopRunAnim();

				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();

				GamePlayManager.objGamePlayManager.increaseScore ("AI");

                GamePlayManager.objGamePlayManager.resetVariables();


                Invoke("resetCamera", 3f );
				Invoke("AIRight",invoketimer);



			}
			else if( AIManager.objAIManager.mAIHitOut || AIManager.objAIManager.getHitOnNet() )
			{

				if( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.OutSound);
				}

                //To prevent ai out text being shown instead of ai hit on net text. 
                if (!AIManager.objAIManager.getHitOnNet())
                    UIGameManager.objUIGameManager.ShowFlashText("OUT");

				PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();

				GamePlayManager.objGamePlayManager.increaseScore ("Player");
				
				GamePlayManager.objGamePlayManager.resetVariables();

				Invoke("resetCamera", 3f );
				Invoke("playerRight",invoketimer);
			}
			else
			{

                UIGameManager.objUIGameManager.ShowFlashText("MISSED");

                PlayerManager.objPlayerManager.ShowTimingTextAnim("MISSED");

                if ( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
				}

                if (!PlayerManager.objPlayerManager.getHitOnNet())
                    UIGameManager.objUIGameManager.IncrementPlayerStats("missedshots");

                PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();

				GamePlayManager.objGamePlayManager.increaseScore ("AI");

				GamePlayManager.objGamePlayManager.resetVariables();
				
				Invoke("resetCamera", 3f );
				Invoke("AIRight",invoketimer);

			}

		}

		if( colName == "AIHitCollider" )
		{

			StopCoroutine( mSimulateProjectile );
			StopAllCoroutines ();

			PlayerManager.objPlayerManager.particleShotAtPlayerHand.Stop();
			enableTrailRenderer(false);

            PlayerManager.objPlayerManager.isSwipe = false;

            GetComponent< Rigidbody >().useGravity = false;
                GetComponent<Rigidbody>().velocity = Vector3.zero;

                if (AIManager.objAIManager.getHitOnNet())
			{

				if( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);
				}

				PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();


				GamePlayManager.objGamePlayManager.increaseScore ("Player");

				GamePlayManager.objGamePlayManager.resetVariables();

				Invoke("resetCamera", 3f );
				Invoke("playerLeft",invoketimer);



			}
			else if(  PlayerManager.objPlayerManager.mPlayerHitOut || PlayerManager.objPlayerManager.getHitOnNet() )
			{


				if( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
                    if (!PlayerManager.objPlayerManager.playerFoul)
                        AudioManager.Instance.PlayAudio(GameSounds.OutSound);
                    else
                    {
                        AudioManager.Instance.PlayAudio(GameSounds.FaultSound);
                    }
                }
                //To prevent player out not to show if there is a fault
                if (!PlayerManager.objPlayerManager.getHitOnNet() && !PlayerManager.objPlayerManager.playerFoul)
                    UIGameManager.objUIGameManager.ShowFlashText("OUT");

                PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

					
				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();

				GamePlayManager.objGamePlayManager.increaseScore ("AI");

				GamePlayManager.objGamePlayManager.resetVariables();

				Invoke("resetCamera", 3f );
				Invoke("AILeft",invoketimer);
			}
			else
			{

                UIGameManager.objUIGameManager.ShowWinFlashText();



                if ( AudioManager.Instance )
				{
					AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);
				}

                if (!AIManager.objAIManager.getHitOnNet())
                    UIGameManager.objUIGameManager.IncrementOpponenetStats("missedshots");


                PlayerManager.objPlayerManager.StopRunAnim();
				AIManager.objAIManager.StopRunAnim();

				AIManager.objAIManager.ResetTriggers ();
				PlayerManager.objPlayerManager.ResetTriggers ();


				GamePlayManager.objGamePlayManager.increaseScore ("Player");

				GamePlayManager.objGamePlayManager.resetVariables();


				Invoke("resetCamera", 3f );
				Invoke("playerLeft",invoketimer);

			}
		}


        // As with collisions, the first net touch is charged to the last hitter, and the point
        // waits for a later landing.
        if (colName == "NetCollider")
        {

            if (!PlayerManager.objPlayerManager.getHitOnNet() && !AIManager.objAIManager.getHitOnNet())
            {
                Debug.LogWarning("OnTriggerEnter :: Hit on net by : " + GamePlayManager.objGamePlayManager.m_lastShotPlayedBy);
                if (GamePlayManager.objGamePlayManager.m_lastShotPlayedBy == GamePlayManager.LastShotPlayed.AI)
                {
                    AIManager.objAIManager.hitOnNet = true;
                }
                else if (GamePlayManager.objGamePlayManager.m_lastShotPlayedBy == GamePlayManager.LastShotPlayed.Player)
                {
                    PlayerManager.objPlayerManager.SetHitOnNet();
                }
                else
                {
                    DFToastMessage.Instance.ShowMessage("SOMETHING UNEXPECTED HAPPENED. CONTACT DEVELOPERS");
                }
            }


            GetComponent<Rigidbody>().useGravity = true;

            StopCoroutine(mSimulateProjectile);
            StopAllCoroutines();

            PlayerManager.objPlayerManager.enableInvestmentButton(false);
            PlayerManager.objPlayerManager.enableProtectionbutton(false);
            PlayerManager.objPlayerManager.EnableHeartButton(false);
            PlayerManager.objPlayerManager.enableShieldOnPlayer(false);


            PlayerManager.objPlayerManager.mAnimateToTarget = false;
            AIManager.objAIManager.mAnimateToTarget = false;


            PlayerManager.objPlayerManager.ResetTriggers();
            AIManager.objAIManager.ResetTriggers();

            PlayerManager.objPlayerManager.StopRunAnim();
            AIManager.objAIManager.StopRunAnim();

            PlayerManager.objPlayerManager.isSwipe = false;
            AIManager.objAIManager.isAIAbleToHit = false;
        }

        if (colName == "NetCommonBaseCollider")
        {

            StopCoroutine(mSimulateProjectile);
            StopAllCoroutines();


            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().velocity = Vector3.zero;

            if (PlayerManager.objPlayerManager.getHitOnNet())
            {

                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.LosePoint);
                }

                enableTrailRenderer(false);
                PlayerManager.objPlayerManager.isSwipe = false;
                PlayerManager.objPlayerManager.StopRunAnim();
                AIManager.objAIManager.StopRunAnim();


                AIManager.objAIManager.ResetTriggers();
                PlayerManager.objPlayerManager.ResetTriggers();


                GamePlayManager.objGamePlayManager.increaseScore("AI");

                GamePlayManager.objGamePlayManager.resetVariables();


                Invoke("resetCamera", 3f);
                Invoke("AIRight", invoketimer);

            }
            else if (AIManager.objAIManager.getHitOnNet())
            {
                if (AudioManager.Instance)
                {
                    AudioManager.Instance.PlayAudio(GameSounds.WinPointSound);
                }

                PlayerManager.objPlayerManager.StopRunAnim();
                AIManager.objAIManager.StopRunAnim();

                AIManager.objAIManager.ResetTriggers();
                PlayerManager.objPlayerManager.ResetTriggers();


                GamePlayManager.objGamePlayManager.increaseScore("Player");

                GamePlayManager.objGamePlayManager.resetVariables();


                Invoke("resetCamera", 3f);
                Invoke("playerLeft", invoketimer);

            }
            else
            {

                DFToastMessage.Instance.ShowMessage("Something horribly wrong happened. Please contact the developers regarding this issue");
            }

        }


        PlayerManager.objPlayerManager.isFollowCamera = false;
		AIManager.objAIManager.isFollowCamera = false;
	}

	/// <summary>
	/// Serve helpers run by Invoke after a point; each returns early once either side has won, so
	/// no new serve starts after the match ends. This one gives the player the serve from the left.
	/// </summary>
	void playerLeft() 
	{
        if (GamePlayManager.objGamePlayManager.isAIWin || GamePlayManager.objGamePlayManager.isPlayerWin )
            return;

        GamePlayManager.objGamePlayManager.SwitchTurn (GamePlayManager.PlayerType.Player, true, GamePlayManager.ServiceSide.Left);

	}

	/// <summary>
	/// Player serves from the right.
	/// </summary>
	void playerRight() 
	{
        if (GamePlayManager.objGamePlayManager.isAIWin || GamePlayManager.objGamePlayManager.isPlayerWin)
            return;
        GamePlayManager.objGamePlayManager.SwitchTurn (GamePlayManager.PlayerType.Player, true, GamePlayManager.ServiceSide.Right);
	}


	/// <summary>
	/// AI serves from the right.
	/// </summary>
	void AIRight() 
	{
        if (GamePlayManager.objGamePlayManager.isAIWin || GamePlayManager.objGamePlayManager.isPlayerWin)
            return;
        GamePlayManager.objGamePlayManager.SwitchTurn (GamePlayManager.PlayerType.Oppenent, true, GamePlayManager.ServiceSide.Right);
	}


	/// <summary>
	/// AI serves from the left.
	/// </summary>
	void AILeft() 
	{
        if (GamePlayManager.objGamePlayManager.isAIWin || GamePlayManager.objGamePlayManager.isPlayerWin)
            return;

        GamePlayManager.objGamePlayManager.SwitchTurn (GamePlayManager.PlayerType.Oppenent, true, GamePlayManager.ServiceSide.Left);
	}



	/// <summary>
	/// Runs 3 s after a point, so the camera is back before the next serve is set up.
	/// </summary>
	void resetCamera()
	{

		CameraFollower.objCameraFollower.resetCameraPosition ();

	}

	/// <summary>
	/// Clearing before disabling drops the old points, so a re-enabled trail does not draw a streak
	/// from the last shot's path.
	/// </summary>
	public void enableTrailRenderer(bool visible)
	{

        if (!visible)
        {
            gameObject.GetComponent<TrailRenderer>().Clear();
        }
        gameObject.GetComponent<TrailRenderer> ().enabled = visible;

	}

    /// <summary>
    /// Tints the trail by the timing label of the last swipe: very early or very late gives red,
    /// early or late gives yellow, good timing gives green, and any other label gives white.
    /// Example: "Late" gives yellow.
    /// </summary>
    public void SetTrailRendererColor(string swipeText )
    {
        Color trailColor ;
        trailColor = new Color();
        switch (swipeText)
        {
            case "Very Early":
            case "Very Late":
                trailColor = Color.red;
                break;
            
            case "Early":
            case "Late":
                trailColor = Color.yellow;
                break;
            case "Good Timing":
                trailColor =  Color.green;
                break;
            default:
                trailColor = Color.white;
                    break;
        }

        TrailRenderer trail = GetComponent<TrailRenderer>();
        // Renderer.material gives this trail its own material instance, so the tint does not
        // change other renderers sharing the material; the colour shows only if the shader uses
        // _TintColor.
        trail.material.SetColor("_TintColor", trailColor);

    }

    /// <summary>
    /// Shows or hides the shuttle model; the trail is switched separately by enableTrailRenderer.
    /// </summary>
    public void EnableShuttleVisibility(bool isOn)
    {
        mShuttle.SetActive(isOn);
    }

    private void SetShuttlePostionOnGround()
    {

    }

}
