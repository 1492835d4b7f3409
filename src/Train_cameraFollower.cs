/*
 * Moves the match camera in LateUpdate, after the players and the shuttle have moved that frame.
 * While either side's isFollowCamera flag is set, it tracks the shuttle. Otherwise it picks one
 * mode in priority order: a close-up of the player or AI when Train_GameManager's followPlayer or
 * followAI is set, a return to the rally position when resetCamera is set, or an orbit around the
 * winner when isPlayerWin or isAIWin is set. The close-up and win modes clear competing flags on
 * the player, AI and game manager singletons. resetCameraPosition starts the return, and resetvar,
 * invoked once the camera is back, restores shuttle following.
 */
using UnityEngine;

public class Train_cameraFollower : MonoBehaviour {

		float rotxLimiter;
		Vector3 playerPosition;
		Vector3 AIPosition;
		float angle;
		Quaternion origRotation;
		Vector3 origPosition;
		Vector3 followPosition;
		public static Train_cameraFollower objTrain_cameraFollower;
		bool resetCamera;
		public ParticleSystem mParticle;
		/// <summary>
		/// Degrees turned per frame while orbiting the winner; winCamera does not scale it by
		/// deltaTime.
		/// </summary>
		float winingRotationCameraSpeed = 1f;
		/// <summary>
		/// World units per second for the close-up and reset moves, passed to MoveTowards.
		/// </summary>
		float pointCamSpeed = 25f;
		float resetCamSpeed = 25f;
		
	void Awake () {
		objTrain_cameraFollower = this;
	}

	// Use this for initialization
	void Start () {
		// Captured once at start. The rotation is restored during close-ups, and the y and z of
		// the position anchor the rally view.
		origRotation = transform.rotation;
		origPosition = transform.position;
			mParticle.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void LateUpdate ()  {
			
		// Close-up targets, recomputed each frame so the camera chases a moving character: 7 above
		// and 13 toward negative z from the player, 10 above and 30 toward negative z from the AI.
		playerPosition = new Vector3(Train_playerManager.objTrain_playerManager.transform.position.x,Train_playerManager.objTrain_playerManager.transform.position.y +7f,Train_playerManager.objTrain_playerManager.transform.position.z - 13f);
		AIPosition = new Vector3(Train_AiManager.objTrain_AiManager.transform.position.x,Train_AiManager.objTrain_AiManager.transform.position.y + 10f ,Train_AiManager.objTrain_AiManager.transform.position.z - 30f);
		
		// Only the camera's x follows the shuttle, clamped to 3..5. For example, a shuttle at x 8
		// gives 5, and one at x -2 gives 3.
		float dynamicXpos = Mathf.Clamp(Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position.x, 3f,5f);
		
		followPosition = new Vector3(dynamicXpos,origPosition.y,origPosition.z);
		
			// Shuttle tracking. It clears followPlayer and followAI before the branches below test
			// them, so no close-up runs while either isFollowCamera flag is set.
			if(Train_playerManager.objTrain_playerManager.isFollowCamera == true || Train_AiManager.objTrain_AiManager.isFollowCamera == true){ // Follow Shuttle In Camera
				// Pitch falls as the shuttle moves toward positive z, clamped to 16..21 degrees. A
				// shuttle at z 0 gives 26, clamped to 21; at z 8 it gives 18.
				angle = -Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position.z + 26;
				Train_GameManager.objTrain_GameManager.followPlayer = false;
				Train_GameManager.objTrain_GameManager.followAI = false;
				angle = Mathf.Clamp(angle, 16f, 21f);

				transform.position = Vector3.MoveTowards(transform.position, followPosition, 2 * Time.deltaTime);
				transform.localEulerAngles = Vector3.Slerp(transform.localEulerAngles ,new Vector3(angle,transform.localEulerAngles.y,transform.localEulerAngles.z), 2 * Time.deltaTime);
			}
		
		if(Train_GameManager.objTrain_GameManager.followPlayer == true){
			Train_playerManager.objTrain_playerManager.isFollowCamera = false;
			Train_AiManager.objTrain_AiManager.isFollowCamera = false;
			Train_GameManager.objTrain_GameManager.followAI = false;
			
			transform.position = Vector3.MoveTowards(transform.position, playerPosition,pointCamSpeed * Time.deltaTime);
			transform.rotation = Quaternion.Slerp(transform.rotation ,origRotation, Time.deltaTime * 2);
			
			// On arrival, fires the player's "canWin" trigger when setType is "set1" with
			// currentSet below 1, or "set3" with currentSet at most 2. Clearing followPlayer ends
			// the close-up after one arrival.
			if(Vector3.Distance(transform.position,playerPosition) < .01f){
				if (Train_GameManager.objTrain_GameManager.setType == "set1" && Train_GameManager.objTrain_GameManager.currentSet < 1){
					Train_playerManager.objTrain_playerManager.playerAnimatorController.SetTrigger("canWin");
				}
				else if (Train_GameManager.objTrain_GameManager.setType == "set3" && Train_GameManager.objTrain_GameManager.currentSet <= 2){  
					Train_playerManager.objTrain_playerManager.playerAnimatorController.SetTrigger("canWin");
				}
				Train_GameManager.objTrain_GameManager.followPlayer = false;
			}
		}
		else if(Train_GameManager.objTrain_GameManager.followAI == true){
			Train_playerManager.objTrain_playerManager.isFollowCamera = false;
			Train_AiManager.objTrain_AiManager.isFollowCamera = false;
			Train_GameManager.objTrain_GameManager.followPlayer = false;
			
			transform.position = Vector3.MoveTowards(transform.position, AIPosition,pointCamSpeed* Time.deltaTime);
			transform.rotation = Quaternion.Slerp(transform.rotation ,origRotation, Time.deltaTime * 2);
			
			// Same arrival rule as the player close-up, applied to the AI's animator.
			if(Vector3.Distance(transform.position,AIPosition) < .01f){
				if (Train_GameManager.objTrain_GameManager.setType == "set1" && Train_GameManager.objTrain_GameManager.currentSet < 1){
					Train_AiManager.objTrain_AiManager.AIAnimatorController.SetTrigger("canWin");
				}
				else if (Train_GameManager.objTrain_GameManager.setType == "set3" && Train_GameManager.objTrain_GameManager.currentSet <= 2){  
					Train_AiManager.objTrain_AiManager.AIAnimatorController.SetTrigger("canWin");
				}
				Train_GameManager.objTrain_GameManager.followAI = false;
			}
		}
		else if(resetCamera == true){ // Reset Camera To Origin Position
			// Returns to the rally view. Once within 0.1 units, it schedules resetvar one second
			// later on scaled time.
			transform.position = Vector3.MoveTowards(transform.position, followPosition, resetCamSpeed * Time.deltaTime);
			if(Vector3.Distance(transform.position,followPosition) < .1f){
				if (!Train_GameManager.objTrain_GameManager.isAIWin || !Train_GameManager.objTrain_GameManager.isPlayerWin)
				{
					Invoke("resetvar",1f);
				}
			}
		}
		else if(Train_GameManager.objTrain_GameManager.isPlayerWin)
		{
			// The win orbit clears every competing flag, including the other side's win flag, so
			// this branch keeps running on each later frame.
			Train_GameManager.objTrain_GameManager.isAIWin = false;
			Train_playerManager.objTrain_playerManager.isFollowCamera = false;
			Train_AiManager.objTrain_AiManager.isFollowCamera = false;
			Train_GameManager.objTrain_GameManager.followPlayer = false;
			Train_GameManager.objTrain_GameManager.followAI = false;
			resetCamera = false;

			winCamera(Train_playerManager.objTrain_playerManager.transform);
		}
		else if(Train_GameManager.objTrain_GameManager.isAIWin){
			
			Train_GameManager.objTrain_GameManager.isPlayerWin = false;
			Train_playerManager.objTrain_playerManager.isFollowCamera = false;
			Train_AiManager.objTrain_AiManager.isFollowCamera = false;
			Train_GameManager.objTrain_GameManager.followPlayer = false;
			Train_GameManager.objTrain_GameManager.followAI = false;
			resetCamera = false;

			winCamera(Train_AiManager.objTrain_AiManager.transform);
			}
		
	}
		
		/// <summary>
		/// Has effect only while neither side has won, so a running win orbit is never interrupted.
		/// </summary>
		public void resetCameraPosition(){
			if(	Train_GameManager.objTrain_GameManager.isAIWin==false && Train_GameManager.objTrain_GameManager.isPlayerWin== false ){
				resetCamera  = true;
				Train_playerManager.objTrain_playerManager.isFollowCamera = false;
				Train_AiManager.objTrain_AiManager.isFollowCamera = false;
				Train_GameManager.objTrain_GameManager.followPlayer = false;
				Train_GameManager.objTrain_GameManager.followAI = false;
			}
		}
		
		/// <summary>
		/// Ends the reset and re-enables shuttle tracking for both sides.
		/// </summary>
		void resetvar(){
			resetCamera = false;
			Train_playerManager.objTrain_playerManager.isFollowCamera = true;
			Train_AiManager.objTrain_AiManager.isFollowCamera = true;
			Train_GameManager.objTrain_GameManager.followPlayer = false;
			Train_GameManager.objTrain_GameManager.followAI = false;
		}
		
		void winCamera(Transform target){
			// Places the celebration particles 10 units above the winner, shows them, and rotates
			// the camera about the vertical axis through the winner.
			mParticle.transform.position = new Vector3(target.position.x,target.transform.position.y + 10, target.position.z);
			mParticle.gameObject.SetActive(true);
			transform.RotateAround (target.position, Vector3.up, (-winingRotationCameraSpeed));
		}
		
}
