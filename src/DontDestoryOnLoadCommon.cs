/*
 * Keeps its object alive across scene loads by flagging it in Awake.
 */
using UnityEngine;

public class DontDestoryOnLoadCommon : MonoBehaviour {

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }


    void Start () {
	
	}
	
	void Update () {
	
	}
}
