/*
 * Shows a splash effect at a given place: the object hides itself at start, and playSplashAnim
 * reactivates it, picks its texture and fires the animator trigger.
 */
using UnityEngine;

public class SplashAnimation : MonoBehaviour {

    public Animator splashAnimatorController;

    public Texture NormalTexture;
    public Texture Smashtexture;

    // Use this for initialization
    void Awake()
    {

        splashAnimatorController = GetComponent<Animator>();
    }
	void Start () {
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void playSplashAnim(string texture)
    {

        gameObject.SetActive(true);

        // "Normal" picks NormalTexture; any other string picks Smashtexture.
        if (texture == "Normal")
            transform.GetComponent<MeshRenderer>().material.mainTexture = NormalTexture;
        else
            transform.GetComponent<MeshRenderer>().material.mainTexture = Smashtexture;

        splashAnimatorController.SetTrigger("SplashAnim");

    }


    public void setSplashPostion(Transform t_position)
    {
        transform.position = t_position.position;
    }
}
