/*
 * Plays one of ten AudioSources, each assigned in the Inspector and chosen by a name string, and
 * exposes the instance through a static field.
 */
using UnityEngine;

public class MGAudioManager : MonoBehaviour{

	public AudioSource shotSound;			
	public AudioSource button;			
	public AudioSource loosepoint;
	public AudioSource outsound;			
	public AudioSource smash;		    
	public AudioSource background;	
	public AudioSource noise;		
	public AudioSource getpoint;			
	public AudioSource fireworks;
	public AudioSource machineEject;

	/// <summary>
	/// Set in Awake, so if more than one instance exists, the last one to wake replaces the others.
	/// </summary>
	static public MGAudioManager objMGAudioManager;

	void Start () {
	}

	void Awake () {
		objMGAudioManager = this;
	}

	/// <summary>
	/// Names must match exactly, including case; an unknown name plays nothing.
	/// </summary>
	public void getAudio (string voice ){

		if( voice == "shotSound" ){
			shotSound.Play ();
		}else if( voice == "button" ){
			button.Play ();
		}else if( voice == "loosepoint" ){
			loosepoint.Play ();
		}else if( voice == "outsound" ){
			outsound.Play ();
		}else if( voice == "smash" ){
			smash.Play ();
		}else if( voice == "background" ){
			background.Play ();
		}else if( voice == "noise" ){
			noise.Play ();
		}else if( voice == "getpoint" ){
			getpoint.Play ();
		}else if( voice == "fireworks" ){
			fireworks.Play ();
		}else if( voice == "machineEject" ){
			machineEject.Play ();
		}
	}
}
