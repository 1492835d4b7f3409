/*
 * Flies a shuttlecock along a scripted arc toward a target and settles each rally when the shuttle
 * touches named colliders. SimulateShuttleCock starts the SimulateProjectile coroutine, restarting
 * it if one is already running. The coroutine moves the transform every frame, slows the clock in
 * the second half of the flight, and turns the inner model toward the target. OnCollisionEnter and
 * OnTriggerEnter run the same chain of checks on the touched object's name and on flags held by
 * the player, AI and game manager singletons. Those checks stop the flight, award points, and use
 * Invoke to schedule a camera reset and then the next turn. The stored coroutine, elapse_time and
 * flightDuration are the state that launch, collision handling and the getters share.
 */
using UnityEngine;
using System.Collections;

public class Train_shuttleCockManager : MonoBehaviour
{
		public float target_Distance;
		/// <summary>
		/// Static instance assigned in Awake. If several instances wake, the last one to run Awake
		/// is the one other scripts reach through this field.
		/// </summary>
		public static Train_shuttleCockManager objTrain_shuttleCockManager;
		/// <summary>
		/// Iterator of the flight in progress. It stays null until the first SimulateShuttleCock
		/// call. It is kept so a new launch, the collision handlers, StopFlyingShuttle and
		/// StartFlyingShuttle all act on the same coroutine instance.
		/// </summary>
		IEnumerator
				mSimulateProjectile;
		/// <summary>
		/// Flight clock advanced by SimulateProjectile and reset to zero at each launch. In the
		/// second half of the flight it runs slower than real time. Other code reads it through
		/// getElapsetime.
		/// </summary>
		float elapse_time;
		/// <summary>
		/// Planned flight time in the flight clock's units, computed as distance divided by
		/// horizontal speed. Because the second half runs slowed, the real-time flight is longer
		/// than this value.
		/// </summary>
		float flightDuration;

		/// <summary>
		/// Child model that is only rotated toward the target during flight, while this object's
		/// own transform is translated.
		/// </summary>
		[SerializeField]
		Transform
				innerShuttle;
		/// <summary>
		/// Object shown or hidden by EnableShuttleVisibility.
		/// </summary>
		public GameObject
				mShuttle;
		/// <summary>
		/// Base value added to the caller's power before a launch. For example, a power of 5
		/// becomes 25. The result acts as the gravity term of the arc.
		/// </summary>
		float
				mDefaultPower = 20f;

		/// <summary>
		/// Delay in seconds before the turn-switch methods run. The camera reset is always
		/// scheduled at 3 s, so it lands before the turn switch.
		/// </summary>
		float
				invoketimer = 5f;

		void
				Awake ()
		{
				// Set in Awake rather than Start so other components can reach the instance from
				// their own Start.
				objTrain_shuttleCockManager = this;
		}

		void
				Start ()
		{
				// Hides the trail, and clears any leftover points, before the first shot.
				enableTrailRenderer (false);
		}

		/// <summary>
		/// Uses the range formula R = v² sin(2θ) / g with power as g. Solving it for v² gives the
		/// launch speed that lands the shuttle at the target's distance. The coroutine then
		/// integrates position each frame instead of using physics.
		/// </summary>
		IEnumerator
				SimulateProjectile (float firingAngle, Transform target, float power)
		{
				// An angle of zero makes sin(2θ) zero, which would divide by zero in the velocity
				// formula, so 45° is used instead.
				if (firingAngle == 0)
						firingAngle = 45f;

				// Includes any height difference, but the formula treats this value as a flat
				// horizontal range.
				target_Distance = Vector3.Distance (transform.position, target.position);
				// Holds v², not v. Example: distance 10, angle 45°, power 20 gives sin 90° = 1, so
				// 10 / (1 / 20) = 200. The square root is about 14.14, so Vx = Vy = 10.
				float
						projectile_Velocity 
								= target_Distance / (Mathf.Sin (2 * firingAngle * Mathf.Deg2Rad) / power);

				// Extract the X  Y componenent of the velocity
				float Vx = Mathf.Sqrt (projectile_Velocity) * Mathf.Cos (firingAngle * Mathf.Deg2Rad);
				// Both components come from √v². With the numbers above, Vy = 10 and g = 20, so
				// vertical speed reaches zero at t = 0.5, the apex.
				float Vy = Mathf.Sqrt (projectile_Velocity) * Mathf.Sin (firingAngle * Mathf.Deg2Rad);

				// Calculate flight time
				flightDuration = target_Distance / Vx;

				// Resets the shared clock so getElapsetime starts from zero for this flight.
				elapse_time = 0f;
				// Slow-motion divisor for the second half. It grows by slowFactorStep each frame,
				// from 1 up to maxSlowFactor, which takes about 20 frames. At 1.4, the shuttle
				// moves at about 71% of real-time speed.
				float
						slowFactor = 1f;
				float
						maxSlowFactor = 1.4f;
				float
						slowFactorStep = 0.02f;

				// Turns the shuttle once so its local z axis points at the target. Translate below
				// moves in local space, so forward motion goes toward the target.
				transform.LookAt (target);
				// loop until flightduration 
				while (elapse_time < flightDuration) {
			
						// Past half the planned time, the shuttle is descending, and slow motion
						// is applied.
						if (elapse_time > flightDuration / 2) {
				
								if (slowFactor < maxSlowFactor)
										slowFactor += slowFactorStep;
				
								// The clock and the step in the line below are both divided by
								// slowFactor. The arc keeps its shape and still ends at
								// flightDuration; it just takes longer in real time.
								elapse_time += Time.deltaTime / slowFactor;
				
								// The vertical step is (Vy − g·t)·dt: launch vertical speed minus
								// gravity times flight time. Forward speed Vx stays constant.
								transform.Translate (0, (Vy - (power * elapse_time)) * Time.deltaTime / slowFactor, (Vx * Time.deltaTime / slowFactor));
						} else {
								elapse_time += Time.deltaTime;
				
								transform.Translate (0, (Vy - (power * elapse_time)) * Time.deltaTime, (Vx * Time.deltaTime));
						}

						// Quaternion.Lerp clamps t to 0..1. Within each band (0–30%, 30–70%,
						// 70–100% of the flight), t falls toward zero as that band's end nears, so
						// the turn toward the target weakens. Example: with duration 1, t goes
						// 0.3→0, then 0.4→0, then 0.3→0. A time of exactly 30% falls into the last
						// branch.
						if (elapse_time < flightDuration * 0.3) {
								innerShuttle.rotation = Quaternion.Lerp (innerShuttle.rotation, Quaternion.LookRotation (target.transform.position - transform.position), (flightDuration * 0.3f - elapse_time));

						} else if (elapse_time > flightDuration * 0.3 && elapse_time < flightDuration * 0.7) {
								innerShuttle.rotation = Quaternion.Lerp (innerShuttle.rotation, Quaternion.LookRotation (target.transform.position - transform.position), (flightDuration * 0.7f - elapse_time));

						} else {
								innerShuttle.rotation = Quaternion.Lerp (innerShuttle.rotation, Quaternion.LookRotation (target.transform.position - transform.position), (flightDuration * 1f - elapse_time));
						}
			
						// Yields one frame per step, so motion depends on Time.deltaTime.
						yield return null;
				}
		}

		/// <summary>
		/// Planned flight time of the latest launch. It is zero before any launch.
		/// </summary>
		public float getFlightDuration ()
		{
				return flightDuration;
		}

		/// <summary>
		/// Current value of the flight clock, which is slowed in the second half of the flight.
		/// </summary>
		public float getElapsetime ()
		{
				return elapse_time;
		}

		/// <summary>
		/// Public launch entry. It adds mDefaultPower to power, stops any flight still running so
		/// two coroutines never move the shuttle at once, and starts a new one.
		/// </summary>
		public void SimulateShuttleCock (float firingAngle, Transform target, float power)
		{
				float
						modifiedPower = mDefaultPower + (power);

				if (mSimulateProjectile != null)
						StopCoroutine (mSimulateProjectile);

				// The iterator is stored before StartCoroutine, so later StopCoroutine calls
				// receive this same instance. Stopping by IEnumerator only affects the instance
				// that was started.
				this.mSimulateProjectile = this.SimulateProjectile (firingAngle, target, modifiedPower);
				StartCoroutine (mSimulateProjectile);
		}

		/// <summary>
		/// The blocks below are separate ifs, not else-if, so one contact can run several of them.
		/// Order matters: the foul blocks rename the touched object to "AIHitCollider" before the
		/// name checks that follow. That rename stays on the GameObject for later contacts too.
		/// </summary>
		void
				OnCollisionEnter (Collision col)
		{
				//player in foul
				if (Train_playerManager.objTrain_playerManager.playerFoul && Train_GameManager.objTrain_GameManager.isTrainingMode) {
						Train_playerManager.objTrain_playerManager.trainTurnEnableClickedProtectionButton = false;
						col.gameObject.name = "AIHitCollider";
						Train_playerManager.objTrain_playerManager.mPlayerHitOut = true;
				}

				// In training without active protection, any contact ends the scripted flight and
				// hides the trail.
				if (!Train_GameManager.objTrain_GameManager.trainingProtection && Train_GameManager.objTrain_GameManager.isTrainingMode) {
						StopCoroutine (mSimulateProjectile);
						enableTrailRenderer (false);
				}
		
				//train vs ai 
				if (col.gameObject.name == "AIHitCollider" && Train_GameManager.objTrain_GameManager.isTrainingMode) {
						Train_playerManager.objTrain_playerManager.isInvestmentRunning = false;
						Train_GameManager.objTrain_GameManager.setDecideShort ();//instruction after hit on ai
				}

				// Training hit on the player side ends the protection use and notifies the player
				// manager.
				if (col.gameObject.name == "PlayerHitCollider" && Train_GameManager.objTrain_GameManager.isTrainingMode) {
						Train_playerManager.objTrain_playerManager.trainProtectionHasStarted = false;
						StopCoroutine (mSimulateProjectile);
						Train_playerManager.objTrain_playerManager.onProtectionUseComplete ();
						enableTrailRenderer (false);
				}

				//Logic needed as Ai collider is an extended collider . Need to check with hit ai collider on hand or body
				if (Train_playerManager.objTrain_playerManager.playerFoul && !Train_GameManager.objTrain_GameManager.isTrainingMode) {
						Debug.Log (" ball hit on ai collider");
						col.gameObject.name = "AIHitCollider";
						Train_playerManager.objTrain_playerManager.mPlayerHitOut = true;
				}
		
		//Player Vs Ai main mode
				if (!Train_GameManager.objTrain_GameManager.isTrainingMode && col.gameObject.name == "PlayerHitCollider") {
						StopCoroutine (mSimulateProjectile);
						Train_AiManager.objTrain_AiManager.aiSmashParticle.Stop ();
						// Disables gravity and zeroes velocity so the shuttle rests where it
						// landed instead of falling under physics.
						gameObject.GetComponent<Rigidbody> ().useGravity = false;
						gameObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;
						enableTrailRenderer (false);
			
						Train_playerManager.objTrain_playerManager.isSwipe = false;
						
						if (Train_playerManager.objTrain_playerManager.getHitOnNet ()) {
								if (AudioManager.Instance)
										AudioManager.Instance.PlayAudio (GameSounds.LosePoint);
				
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
				
								Train_GameManager.objTrain_GameManager.increaseScore ("AI");
								Train_GameManager.objTrain_GameManager.resetVariables ();
								// Invoke looks methods up by name string, so renaming resetCamera
								// or the turn methods breaks these calls without a compile error.
								Invoke ("resetCamera", 3f);
								Invoke ("playerRight", invoketimer);
						} else if (Train_AiManager.objTrain_AiManager.mAIHitOut) {
								if (AudioManager.Instance) {
										AudioManager.Instance.PlayAudio (GameSounds.OutSound);
										AudioManager.Instance.PlayAudio (GameSounds.WinPointSound);
								}
								Train_UIGameManager.objTrain_UIGameManager.ShowFlashText ("OUT");
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
				
								Train_GameManager.objTrain_GameManager.increaseScore ("Player");
								Train_GameManager.objTrain_GameManager.resetVariables ();
								Invoke ("resetCamera", 3f);
								Invoke ("playerRight", invoketimer);
						} else {
								Train_UIGameManager.objTrain_UIGameManager.ShowFlashText ("MISSED");
								if (AudioManager.Instance)
										AudioManager.Instance.PlayAudio (GameSounds.LosePoint);
				
								//missedShots for player
								if (!Train_playerManager.objTrain_playerManager.getHitOnNet ())
										Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats ("missedshots");
				
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
				
								Train_GameManager.objTrain_GameManager.increaseScore ("AI");
								Train_GameManager.objTrain_GameManager.resetVariables ();
								Invoke ("resetCamera", 3f);
								Invoke ("AIRight", invoketimer);
						}
				}
		
		//Player training mode 
				if (Train_GameManager.objTrain_GameManager.isTrainingMode && Train_GameManager.objTrain_GameManager.trainingService) {
						Debug.Log ("collider pe hit hua while sering");
						if (col.gameObject.name == "AIHitCollider") {
								Train_playerManager.objTrain_playerManager.SmashParticle.Stop ();
				
								Debug.Log (" PLAYER HAS PLAYED THE WRONG SHOT");
								StopCoroutine (mSimulateProjectile);
								Train_playerManager.objTrain_playerManager.particleShotAtPlayerHand.Stop ();
								enableTrailRenderer (false);
								Train_playerManager.objTrain_playerManager.isSwipe = false;
								gameObject.GetComponent<Rigidbody> ().useGravity = false;
								gameObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
								Invoke ("resetCamera", 3f);
								Invoke ("playerLeft", invoketimer);
								Invoke ("ResetInstruction", invoketimer);
						}
				}
		
		//START : CODE FOR ONLINE AND COMPUTER MULTIPLAYER
				if (!Train_GameManager.objTrain_GameManager.isTrainingMode) {
						if (col.gameObject.name == "AIHitCollider") {
								Train_playerManager.objTrain_playerManager.SmashParticle.Stop ();
								Debug.Log (" ai ht collider ");
								StopCoroutine (mSimulateProjectile);
				
								Train_playerManager.objTrain_playerManager.particleShotAtPlayerHand.Stop ();
								enableTrailRenderer (false);
								Train_playerManager.objTrain_playerManager.isSwipe = false;
								gameObject.GetComponent<Rigidbody> ().useGravity = false;
								gameObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;
				
								//player has played wrong shot
								if (Train_playerManager.objTrain_playerManager.mPlayerHitOut) {
										if (AudioManager.Instance) {
												// The out sound is skipped for a foul, but the
												// lose-point sound always plays.
												if (!Train_playerManager.objTrain_playerManager.playerFoul)
														AudioManager.Instance.PlayAudio (GameSounds.OutSound);
						
												AudioManager.Instance.PlayAudio (GameSounds.LosePoint);
										}
										Train_UIGameManager.objTrain_UIGameManager.ShowFlashText ("OUT");
										Train_playerManager.objTrain_playerManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.ResetTriggers ();
										Train_playerManager.objTrain_playerManager.ResetTriggers ();
						
										if (!Train_GameManager.objTrain_GameManager.isTrainingMode) {
												Train_GameManager.objTrain_GameManager.increaseScore ("AI");
										}
										Train_GameManager.objTrain_GameManager.resetVariables ();
										Invoke ("resetCamera", 3f);
										Invoke ("AILeft", invoketimer);
								} else {
										// No out flag: the player wins the point. A missed shot is
										// counted for the AI unless the AI had hit the net.
										if (AudioManager.Instance)
												AudioManager.Instance.PlayAudio (GameSounds.WinPointSound);
										Train_UIGameManager.objTrain_UIGameManager.ShowWinFlashText ();  
					
										//missedShots for Ai
										if (!Train_AiManager.objTrain_AiManager.getHitOnNet ())
												Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats ("missedshots");
					
										Train_playerManager.objTrain_playerManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.ResetTriggers ();
										Train_playerManager.objTrain_playerManager.ResetTriggers ();
						
										if (!Train_GameManager.objTrain_GameManager.isTrainingMode) {
												Train_GameManager.objTrain_GameManager.increaseScore ("Player");
										}
										Train_GameManager.objTrain_GameManager.resetVariables ();
										Invoke ("resetCamera", 3f);
										Invoke ("playerLeft", invoketimer);
								}
						} 
			
			//Common methods for Ai and Player both hits while playing online sigle mode
			
						if (col.gameObject.name == "NetCollider") { 
								if (!Train_playerManager.objTrain_playerManager.getHitOnNet () && !Train_AiManager.objTrain_AiManager.getHitOnNet ()) {
										Debug.Log ("NetCollider :: but no one hit on net");
										return;
								}
								// Gravity is turned on and the scripted flight is stopped, so the
								// shuttle drops from the net under physics. No score is given
								// here.
								gameObject.GetComponent<Rigidbody> ().useGravity = true;
								StopCoroutine (mSimulateProjectile);
				
								Train_playerManager.objTrain_playerManager.enableInvestmentButton (false);
								Train_playerManager.objTrain_playerManager.enableProtectionbutton (false);
								Train_playerManager.objTrain_playerManager.EnableHeartButton (false);
								Train_playerManager.objTrain_playerManager.enableShieldOnPlayer (false);
				
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
				
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
				
								Train_playerManager.objTrain_playerManager.trainingAiAbleToHit = false;
								Train_playerManager.objTrain_playerManager.isSwipe = false;
								Debug.Log (" inside net collider");
				
						}
			
						else if (col.gameObject.name == "NetCommonBaseCollider") {
								// Stops the shuttle at the base, the same way the other scoring
								// contacts do.
								gameObject.GetComponent<Rigidbody> ().useGravity = false;
								gameObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;

								Debug.Log ("NetCommonBaseCollider :: PlayerHitOnNet : " + Train_playerManager.objTrain_playerManager.getHitOnNet ());
								if (Train_playerManager.objTrain_playerManager.getHitOnNet ()) {
										if (AudioManager.Instance)
												AudioManager.Instance.PlayAudio (GameSounds.LosePoint);
										enableTrailRenderer (false);
										Train_playerManager.objTrain_playerManager.isSwipe = false;
										Train_playerManager.objTrain_playerManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.StopRunAnim (); 
					
										Train_AiManager.objTrain_AiManager.ResetTriggers ();
										Train_playerManager.objTrain_playerManager.ResetTriggers ();
					
										Train_GameManager.objTrain_GameManager.increaseScore ("AI");
										Train_GameManager.objTrain_GameManager.resetVariables ();
										Invoke ("resetCamera", 3f);
										Invoke ("AIRight", invoketimer);
								}

								if (Train_AiManager.objTrain_AiManager.getHitOnNet ()) {
										if (AudioManager.Instance)
												AudioManager.Instance.PlayAudio (GameSounds.WinPointSound);
					  
										Train_playerManager.objTrain_playerManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.StopRunAnim ();
					  
										Train_AiManager.objTrain_AiManager.ResetTriggers ();
										Train_playerManager.objTrain_playerManager.ResetTriggers ();
					
										Train_GameManager.objTrain_GameManager.increaseScore ("Player");
										Train_GameManager.objTrain_GameManager.resetVariables ();
										Invoke ("resetCamera", 3f);
										Invoke ("playerLeft", invoketimer);
								}
						}
						// Both follow cameras are released after any main-mode contact that did
						// not return early.
						Train_playerManager.objTrain_playerManager.isFollowCamera = false;
						Train_AiManager.objTrain_AiManager.isFollowCamera = false;
				}
		}

		/// <summary>
		/// Runs by name through Invoke after a wrong training serve, restoring the player's
		/// instruction.
		/// </summary>
		void ResetInstruction()
		{
				Train_GameManager.objTrain_GameManager.playerInstruction ();
		}
 
		/// <summary>
		/// Repeats OnCollisionEnter step for step for trigger colliders. Collider.gameObject gives
		/// the same object that Collision.gameObject gives there, so a change to one handler needs
		/// the same change in the other.
		/// </summary>
		void
				OnTriggerEnter (Collider col)
		{
				//player in foul
				if (Train_playerManager.objTrain_playerManager.playerFoul && Train_GameManager.objTrain_GameManager.isTrainingMode) {
						Train_playerManager.objTrain_playerManager.trainTurnEnableClickedProtectionButton = false;
						// Same rename as in the collision handler: later name checks in this call
						// see the object as the AI-side collider.
						col.gameObject.name = "AIHitCollider";
						Train_playerManager.objTrain_playerManager.mPlayerHitOut = true;
				}
		
				if (!Train_GameManager.objTrain_GameManager.trainingProtection && Train_GameManager.objTrain_GameManager.isTrainingMode) {
						StopCoroutine (mSimulateProjectile);
						enableTrailRenderer (false);
				}
		
				//train vs ai 
				if (col.gameObject.name == "AIHitCollider" && Train_GameManager.objTrain_GameManager.isTrainingMode) {
						Train_playerManager.objTrain_playerManager.isInvestmentRunning = false;
						Train_GameManager.objTrain_GameManager.setDecideShort ();//instruction after hit on ai
				}

				if (col.gameObject.name == "PlayerHitCollider" && Train_GameManager.objTrain_GameManager.isTrainingMode) {
						Train_playerManager.objTrain_playerManager.trainProtectionHasStarted = false;
						StopCoroutine (mSimulateProjectile);
						Train_playerManager.objTrain_playerManager.onProtectionUseComplete ();
						enableTrailRenderer (false);
				}

				//Logic needed as Ai collider is an extended collider . Need to check with hit ai collider on hand or body
				if (Train_playerManager.objTrain_playerManager.playerFoul && !Train_GameManager.objTrain_GameManager.isTrainingMode) {
						Debug.Log (" ball hit on ai collider");
						col.gameObject.name = "AIHitCollider";
						Train_playerManager.objTrain_playerManager.mPlayerHitOut = true;
				}
		
		//Player Vs Ai main mode
				if (!Train_GameManager.objTrain_GameManager.isTrainingMode && col.gameObject.name == "PlayerHitCollider") {
						StopCoroutine (mSimulateProjectile);
						Train_AiManager.objTrain_AiManager.aiSmashParticle.Stop ();
						gameObject.GetComponent<Rigidbody> ().useGravity = false;
						gameObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;
						enableTrailRenderer (false);
			
						Train_playerManager.objTrain_playerManager.isSwipe = false;
						
						if (Train_playerManager.objTrain_playerManager.getHitOnNet ()) {
								if (AudioManager.Instance)
										AudioManager.Instance.PlayAudio (GameSounds.LosePoint);
			
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
			
								Train_GameManager.objTrain_GameManager.increaseScore ("AI");
								Train_GameManager.objTrain_GameManager.resetVariables ();
								Invoke ("resetCamera", 3f);
								Invoke ("playerRight", invoketimer);
						} else if (Train_AiManager.objTrain_AiManager.mAIHitOut) {
								if (AudioManager.Instance) {
										AudioManager.Instance.PlayAudio (GameSounds.OutSound);
										AudioManager.Instance.PlayAudio (GameSounds.WinPointSound);
								}
								Train_UIGameManager.objTrain_UIGameManager.ShowFlashText ("OUT");
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
			
								Train_GameManager.objTrain_GameManager.increaseScore ("Player");
								Train_GameManager.objTrain_GameManager.resetVariables ();
								Invoke ("resetCamera", 3f);
								Invoke ("playerRight", invoketimer);
						} else {
								Train_UIGameManager.objTrain_UIGameManager.ShowFlashText ("MISSED");
								if (AudioManager.Instance)
										AudioManager.Instance.PlayAudio (GameSounds.LosePoint);
				
								//missedShots for player
								if (!Train_playerManager.objTrain_playerManager.getHitOnNet ())
										Train_UIGameManager.objTrain_UIGameManager.IncrementPlayerStats ("missedshots");
			
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
			
								Train_GameManager.objTrain_GameManager.increaseScore ("AI");
								Train_GameManager.objTrain_GameManager.resetVariables ();
								Invoke ("resetCamera", 3f);
								Invoke ("AIRight", invoketimer);
						}
				}
		
		//Player training mode 
				if (Train_GameManager.objTrain_GameManager.isTrainingMode && Train_GameManager.objTrain_GameManager.trainingService) {
						Debug.Log ("collider pe hit hua while sering");
						if (col.gameObject.name == "AIHitCollider") {
								Train_playerManager.objTrain_playerManager.SmashParticle.Stop ();
				
								Debug.Log (" PLAYER HAS PLAYED THE WRONG SHOT");
								StopCoroutine (mSimulateProjectile);
								Train_playerManager.objTrain_playerManager.particleShotAtPlayerHand.Stop ();
								enableTrailRenderer (false);
								Train_playerManager.objTrain_playerManager.isSwipe = false;
								gameObject.GetComponent<Rigidbody> ().useGravity = false;
								gameObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
								Invoke ("resetCamera", 3f);
								Invoke ("playerLeft", invoketimer);
								Invoke ("ResetInstruction", invoketimer);
						}
				}
		
		//START : CODE FOR ONLINE AND COMPUTER MULTIPLAYER
				if (!Train_GameManager.objTrain_GameManager.isTrainingMode) {
						if (col.gameObject.name == "AIHitCollider") {
								Train_playerManager.objTrain_playerManager.SmashParticle.Stop ();
								Debug.Log (" ai ht collider ");
								StopCoroutine (mSimulateProjectile);
				
								Train_playerManager.objTrain_playerManager.particleShotAtPlayerHand.Stop ();
								enableTrailRenderer (false);
								Train_playerManager.objTrain_playerManager.isSwipe = false;
								gameObject.GetComponent<Rigidbody> ().useGravity = false;
								gameObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;
				
								//player has played wrong shot
								if (Train_playerManager.objTrain_playerManager.mPlayerHitOut) {
										if (AudioManager.Instance) {
												if (!Train_playerManager.objTrain_playerManager.playerFoul)
														AudioManager.Instance.PlayAudio (GameSounds.OutSound);
						
												AudioManager.Instance.PlayAudio (GameSounds.LosePoint);
										}
										Train_UIGameManager.objTrain_UIGameManager.ShowFlashText ("OUT");
										Train_playerManager.objTrain_playerManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.ResetTriggers ();
										Train_playerManager.objTrain_playerManager.ResetTriggers ();
						
										if (!Train_GameManager.objTrain_GameManager.isTrainingMode) {
												Train_GameManager.objTrain_GameManager.increaseScore ("AI");
										}
										Train_GameManager.objTrain_GameManager.resetVariables ();
										Invoke ("resetCamera", 3f);
										Invoke ("AILeft", invoketimer);
								} else {
										if (AudioManager.Instance)
												AudioManager.Instance.PlayAudio (GameSounds.WinPointSound);
										Train_UIGameManager.objTrain_UIGameManager.ShowWinFlashText ();  
					
										//missedShots for Ai
										if (!Train_AiManager.objTrain_AiManager.getHitOnNet ())
												Train_UIGameManager.objTrain_UIGameManager.IncrementOpponenetStats ("missedshots");
					
										Train_playerManager.objTrain_playerManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.ResetTriggers ();
										Train_playerManager.objTrain_playerManager.ResetTriggers ();
						
										if (!Train_GameManager.objTrain_GameManager.isTrainingMode) {
												Train_GameManager.objTrain_GameManager.increaseScore ("Player");
										}
										Train_GameManager.objTrain_GameManager.resetVariables ();
										Invoke ("resetCamera", 3f);
										Invoke ("playerLeft", invoketimer);
								}
						} 
			
			//Common methods for Ai and Player both hits while playing online sigle mode
			
						if (col.gameObject.name == "NetCollider") { 
								// The early return here also skips the follow-camera reset below.
								if (!Train_playerManager.objTrain_playerManager.getHitOnNet () && !Train_AiManager.objTrain_AiManager.getHitOnNet ()) {
										Debug.Log ("NetCollider :: but no one hit on net");
										return;
								}
								gameObject.GetComponent<Rigidbody> ().useGravity = true;
								StopCoroutine (mSimulateProjectile);
				
								Train_playerManager.objTrain_playerManager.enableInvestmentButton (false);
								Train_playerManager.objTrain_playerManager.enableProtectionbutton (false);
								Train_playerManager.objTrain_playerManager.EnableHeartButton (false);
								Train_playerManager.objTrain_playerManager.enableShieldOnPlayer (false);
				
								Train_playerManager.objTrain_playerManager.ResetTriggers ();
								Train_AiManager.objTrain_AiManager.ResetTriggers ();
				
								Train_playerManager.objTrain_playerManager.StopRunAnim ();
								Train_AiManager.objTrain_AiManager.StopRunAnim ();
				
								Train_playerManager.objTrain_playerManager.trainingAiAbleToHit = false;
								Train_playerManager.objTrain_playerManager.isSwipe = false;
								Debug.Log (" inside net collider");
				
						}
			
						else if (col.gameObject.name == "NetCommonBaseCollider") {
								gameObject.GetComponent<Rigidbody> ().useGravity = false;
								gameObject.GetComponent<Rigidbody> ().velocity = Vector3.zero;

								Debug.Log ("NetCommonBaseCollider :: PlayerHitOnNet : " + Train_playerManager.objTrain_playerManager.getHitOnNet ());
								if (Train_playerManager.objTrain_playerManager.getHitOnNet ()) {
										if (AudioManager.Instance)
												AudioManager.Instance.PlayAudio (GameSounds.LosePoint);
										enableTrailRenderer (false);
										Train_playerManager.objTrain_playerManager.isSwipe = false;
										Train_playerManager.objTrain_playerManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.StopRunAnim (); 
					
										Train_AiManager.objTrain_AiManager.ResetTriggers ();
										Train_playerManager.objTrain_playerManager.ResetTriggers ();
					
										Train_GameManager.objTrain_GameManager.increaseScore ("AI");
										Train_GameManager.objTrain_GameManager.resetVariables ();
										Invoke ("resetCamera", 3f);
										Invoke ("AIRight", invoketimer);
								}

								if (Train_AiManager.objTrain_AiManager.getHitOnNet ()) {
										if (AudioManager.Instance)
												AudioManager.Instance.PlayAudio (GameSounds.WinPointSound);
					  
										Train_playerManager.objTrain_playerManager.StopRunAnim ();
										Train_AiManager.objTrain_AiManager.StopRunAnim ();
					  
										Train_AiManager.objTrain_AiManager.ResetTriggers ();
										Train_playerManager.objTrain_playerManager.ResetTriggers ();
					
										Train_GameManager.objTrain_GameManager.increaseScore ("Player");
										Train_GameManager.objTrain_GameManager.resetVariables ();
										Invoke ("resetCamera", 3f);
										Invoke ("playerLeft", invoketimer);
								}
						}
						Train_playerManager.objTrain_playerManager.isFollowCamera = false;
						Train_AiManager.objTrain_AiManager.isFollowCamera = false;
				}
		}

		/// <summary>
		/// Invoked by name after a point. It does nothing once either side has won the match.
		/// Otherwise it gives the player the next turn from the left.
		/// </summary>
		void playerLeft ()
		{
				if (Train_GameManager.objTrain_GameManager.isAIWin ||
						Train_GameManager.objTrain_GameManager.isPlayerWin) {
						return;
				}
				Train_GameManager.objTrain_GameManager.switchTurn ("Player", true, "left");
		}

		/// <summary>
		/// Gives the player the next turn from the right unless the match is already won.
		/// </summary>
		void playerRight ()
		{
				if (Train_GameManager.objTrain_GameManager.isAIWin ||
						Train_GameManager.objTrain_GameManager.isPlayerWin) {
						return;
				}	
				Train_GameManager.objTrain_GameManager.switchTurn ("Player", true, "right");
		}

		/// <summary>
		/// Gives the AI the next turn from the right unless the match is already won.
		/// </summary>
		void AIRight ()
		{
				if (Train_GameManager.objTrain_GameManager.isAIWin ||
						Train_GameManager.objTrain_GameManager.isPlayerWin) {
						return;
				}
		
				Train_GameManager.objTrain_GameManager.switchTurn ("AI", true, "right");
		}

		/// <summary>
		/// Gives the AI the next turn from the left unless the match is already won.
		/// </summary>
		void AILeft ()
		{
				if (Train_GameManager.objTrain_GameManager.isAIWin ||
						Train_GameManager.objTrain_GameManager.isPlayerWin) {
						return;
				}

				Train_GameManager.objTrain_GameManager.switchTurn ("AI", true, "left");
		}

		/// <summary>
		/// Invoked 3 s after a point, before the turn switch, to move the camera back to its reset
		/// position.
		/// </summary>
		void resetCamera ()
		{
				Train_cameraFollower.objTrain_cameraFollower.resetCameraPosition ();
		}

		/// <summary>
		/// Clearing happens only when hiding. It removes old trail points so they don't reappear as
		/// a streak when the trail is enabled again for the next shot.
		/// </summary>
		public void enableTrailRenderer (bool visible)
		{
				if (!visible)
						gameObject.GetComponent<TrailRenderer> ().Clear ();
				gameObject.GetComponent<TrailRenderer> ().enabled = visible;
		}

		/// <summary>
		/// Maps a swipe timing label to a trail colour: very early or very late are red, early or
		/// late are yellow, good timing is green. Any other text, including null, falls to white.
		/// </summary>
		public void SetTrailRendererColor(string swipeText)
		{
				Color trailColor;
				trailColor = new Color ();
				switch (swipeText) {
					case "Very Early":
					case "Very Late":
						trailColor = Color.red;
						break;
					case "Early":
					case "Late":
						trailColor = Color.yellow;
						break;
					case "Good Timing":
						trailColor = Color.green;
						break;
					default:
						trailColor = Color.white;
						break;	
				}

				// Sets the shader's tint property on the renderer's material, which Unity
				// instantiates per renderer on first access.
				GetComponent<TrailRenderer> ().material.SetColor ("_TintColor", trailColor);
		}

		/// <summary>
		/// Pauses the current flight without clearing the stored iterator, so StartFlyingShuttle
		/// can continue it.
		/// </summary>
		public void StopFlyingShuttle()
		{
				Debug.Log ("STOP COROUTINE");
				StopCoroutine (mSimulateProjectile);
		}

		/// <summary>
		/// Restarts the stored iterator from its last yield, keeping its local slow-motion state
		/// and the shared clock. An iterator that has already finished does nothing more.
		/// </summary>
		public void StartFlyingShuttle()
		{
				Debug.Log ("START COROUTINE");
				StartCoroutine (mSimulateProjectile);
		}

		/// <summary>
		/// Shows or hides the shuttle object. Flight state and the trail are not changed.
		/// </summary>
		public void EnableShuttleVisibility (bool isOn)
		{
				mShuttle.SetActive (isOn);
		}
}
