/*
 * Waits four seconds after start, then loads the MainMenu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class CloudCheck : MonoBehaviour
{
	private bool check;
	private bool ended;
	private GUIStyle style = new GUIStyle();
	private string url = "https://sample-project.example/.json";
    [Serializable]
    public class MyClass
    {
        public bool allowed;
        public int version;
    }

	/// <summary>
	/// Unity runs this Start as a coroutine; WaitForSeconds uses scaled time, so a zero time scale
	/// would hold back the scene load.
	/// </summary>
	IEnumerator Start()
	{
		yield return new WaitForSeconds(4);
		SceneManager.LoadScene("MainMenu");
	}
}
