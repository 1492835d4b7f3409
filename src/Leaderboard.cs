/*
 * Builds the global top-30 leaderboard into a scroll view and, when the local player ranks below
 * it, shows them in a separate row. GetLeaderboard stores the local PlayFab id and, unless rows
 * were already built, hides that row and calls GetUserScore. Its callback records the player's
 * score, position and name, then GetScore fetches the top 30. OnCheckInCallback hides the loading
 * screen, adds one row per entry under "Scroll View/Viewport/Content" and decides on the own-rank
 * row. Loaded stops rows from being built twice.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI;

public class Leaderboard : MonoBehaviour {

    public GameObject ItemPrefab;
    public GameObject LocalUserItemPrefab;
    public GameObject scrollview;

    public string CustomID;

    private List<PlayerLeaderboardEntry> LeaderboardList = new List<PlayerLeaderboardEntry>();
    private static List<string> LeaderboardString = new List<string>();

    public string PlayFabId = "YOUR_PLAYFAB_TITLE_ID";

    public bool Loaded;

	public GameObject UserScoreObject;
	public int UserPosition;
	public string UserName;
	public int UserScore;
    public string playFabTitleId = string.Empty;
    /// <summary>
    /// Set by each GetLeaderboard call and compared against entry ids to find the player's own
    /// rows.
    /// </summary>
    private string m_strLocalUserPlayFabID;

    // Use this for initialization
    void Start () {
		// The inspector value replaces PlayFabSettings.TitleId for later PlayFab calls; an empty
		// value only logs a warning.
		PlayFabSettings.TitleId = playFabTitleId;
		
		if (string.IsNullOrEmpty(PlayFabSettings.TitleId)) {
			Debug.LogWarning("Title Id was not set. To continue, enter your title id in the inspector.");
		}
        Loaded = false;
    }

    void OnApiCallError(PlayFabError err){
		string httpCodeMsg = string.Format("HTTP:{0}", err.HttpCode);
		string errMsg = string.Format("ERROR:{0} -- {1}", err.Error, err.ErrorMessage);
		string errDetailMsg = string.Empty;
		if( err.ErrorDetails != null)
		{
			foreach (var kvp in err.ErrorDetails)
			{
				errDetailMsg +=string.Format("{0} \n", kvp.ToString());
			}
		}
		Debug.LogError(string.Format("{0}\n {1}\n {2}\n", httpCodeMsg, errMsg, errDetailMsg));
	}

    public void GetLeaderboard(string a_strLocalUserPlayFabID)
    {
        m_strLocalUserPlayFabID = a_strLocalUserPlayFabID;

        // The scroll view is shown on every call, even when rows already exist.
        scrollview.SetActive (true);

        if (!Loaded) {
			
			UserScoreObject.SetActive(false);
			GetUserScore();
		}
    }

	public void GetUserScore(){
		var request = new GetLeaderboardAroundPlayerRequest{StatisticName="score"};
		PlayFabClientAPI.GetLeaderboardAroundPlayer (request, GetLeaderboardResult, OnApiCallError);
	}

	void GetLeaderboardResult(GetLeaderboardAroundPlayerResult result){
		for (int i=0; i<result.Leaderboard.Count; i++) {
			// If the local id is not among the rows, UserScore, UserPosition and UserName keep
			// their earlier values.
			if (m_strLocalUserPlayFabID == result.Leaderboard [i].PlayFabId) {
				UserScore = result.Leaderboard [i].StatValue;
				UserPosition = result.Leaderboard [i].Position;
				UserName = result.Leaderboard[i].DisplayName;
			}
		}
		Debug.Log ("Leaderboard :: GetLeaderboardResult :: UserName : "+ UserName);
		GetScore ();
	}

    public void GetScore()
    {
        // The fixed count of 30 matches the index 29 check in OnCheckInCallback.
        var request = new GetLeaderboardRequest { StatisticName = "score", MaxResultsCount = 30 };
        PlayFabClientAPI.GetLeaderboard(request, OnCheckInCallback, OnApiCallError);
    }

	private void OnCheckInCallback(GetLeaderboardResult result)
    {
		// The loading screen is hidden as soon as the reply arrives, before any rows are built.
		Mainmenu.Instance.SetLoadingScreenState (false);
		LeaderboardList = result.Leaderboard;

        string fiendInString = string.Empty;
        for (int i = 0; i < LeaderboardList.Count; i++)
        {
            Debug.Log("Creating new Leaderboard Items");

            fiendInString = string.Format("\t {0}: {1}\n", LeaderboardList[i].DisplayName, LeaderboardList[i].Position + 1);
            Debug.Log("CheckIn Results:" + fiendInString);
            GameObject item;
			// Matched by PlayFab id, so another player with the local player's name does not get
			// the local-user prefab.
			if (m_strLocalUserPlayFabID != LeaderboardList[i].PlayFabId) {
				item = Instantiate (ItemPrefab);
			} else {
				item = Instantiate (LocalUserItemPrefab);
			}



            // Passing false keeps the prefab's local layout under Content instead of its world
            // position.
            item.transform.SetParent(transform.Find("Scroll View/Viewport/Content"), false);
            item.name = gameObject.name + "item" + i;

            string pnlname;
            pnlname = item.name;
            // Rows are found by name from this transform, for example "Boarditem5", so each index
            // gives a distinct path.
            transform.Find("Scroll View/Viewport/Content/" + pnlname + "/Description").GetComponent<Text>().text = LeaderboardList[i].DisplayName;
            transform.Find("Scroll View/Viewport/Content/" + pnlname + "/Position").GetComponent<Text>().text = (LeaderboardList[i].Position + 1).ToString();
            transform.Find("Scroll View/Viewport/Content/" + pnlname + "/Score").GetComponent<Text>().text = LeaderboardList[i].StatValue.ToString();

            Loaded = true;
        }

        // For example, UserScore 40 against a 30th score of 55 shows the row with rank
        // UserPosition + 1, while a tie at 55 hides it.
        if (LeaderboardList.Count > 29) {
            if (UserScore < LeaderboardList[29].StatValue) {
                UserScoreObject.SetActive(true);
                UserScoreObject.transform.Find ("Description").GetComponent<Text> ().text = UserName;
                UserScoreObject.transform.Find ("Position").GetComponent<Text> ().text = (UserPosition+1).ToString();
                UserScoreObject.transform.Find ("Score").GetComponent<Text> ().text = UserScore.ToString();
            } else {
                UserScoreObject.SetActive (false);
            }
        } else {
            UserScoreObject.SetActive (false);
        }
	}

	/// <summary>
	/// Only logs the returned display name.
	/// </summary>
	void OnTitleDisplayCallback(UpdateUserTitleDisplayNameResult result)
	{
		Debug.Log ("DisplayName" +result.DisplayName);
    }



    public void SetScore(int score)
    {
    }
}
