/*
 * Signs the player in through Facebook, logs into PlayFab with the Facebook access token, sets the
 * PlayFab display name to the Facebook name and builds a friends leaderboard. Control runs from
 * LoginFacebook to HandleResult, which sends the picture and name Graph requests. The name reply
 * calls OnLoginComplete, then FacebookLogin, and either login branch updates the display name
 * before asking Mainmenu for the leaderboards. GetLeaderboard chains GetUserScore, FriendLists and
 * GetFriends, which builds rows under Content guarded by isLoaded, and then GetAccountInfo
 * collects friends' Facebook ids. MyPlayfabID, stored at login, is what every later step compares
 * against to find the local player.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.UI;
using Facebook.Unity;

public class FacebookLeaderboard : MonoBehaviour {

    public RawImage ProfilePicture;
    private string UserName;
    public GameObject ItemPrefab;
    public GameObject LocalUserItemPrefab;
    string MyPlayfabID;
    public RawImage otherpicture;
    public string FacebookString;
    string PlayFabString;
    /// <summary>
    /// Replaced as a whole by the friend leaderboard result in GetFriends.
    /// </summary>
    public List<PlayerLeaderboardEntry> friendsList = new List<PlayerLeaderboardEntry>();
    public List<FriendInfo> facebookIds = new List<FriendInfo>();
    /// <summary>
    /// Filled by accountinforesult in the order PlayFab returns friends; entries are only appended,
    /// never cleared, and FbCallPicture indexes into this list.
    /// </summary>
    public List<string> FacebookID = new List<string>();
    public List<string> FriendPlayFabID = new List<string>();
    public List<string> PlayFabID = new List<string>();
    public List<string> ItemName = new List<string>();
    public int TotalIdRetrieved;
    public List<Texture> FbPicture = new List<Texture>();
   public List<UserAccountInfo> FbAccountInfo = new List<UserAccountInfo>();
    /// <summary>
    /// Index into FacebookID of the picture last requested; ApplyProfilePicture advances it by one
    /// after each successful picture.
    /// </summary>
    public int CurrentIdNumber;
    public int NextIdNumber;
    public int PreviousIdNumber;
	/// <summary>
	/// Set once at least one friend row is built; while true, GetFriends skips building so rows are
	/// not created twice.
	/// </summary>
	public bool isLoaded;
	public Transform Content;
	/// <summary>
	/// Filled by GetLeaderboardResult; keeps its previous value (0 at first) when the player's id
	/// is not in that result.
	/// </summary>
	private int MyPlayFabUserScore;
	private string MyPlayFabUserName;
	private int MyPlayFabUserPosition;
	public GameObject UserScoreObject;

	void Awake ()
	{
        PlayFab.PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
        isLoaded = false;

    }

	private void OnInitComplete()
	{

	}

	// 2.2. Login Callback
	private void OnLoginComplete()
	{
        // Reached from UserCallBack; when not logged in, the loading screen is hidden so the menu
        // is not left blocked.
        if (FB.IsLoggedIn)
        {
			Debug.Log("FB is logged in");
            Debug.Log("(1)" + !string.IsNullOrEmpty(AccessToken.CurrentAccessToken.TokenString));
            FacebookLogin(AccessToken.CurrentAccessToken.TokenString);
        }
        else
        {
            Mainmenu.Instance.SetLoadingScreenState(false);
            Debug.Log("FB is not logged in");
        }

    }

    void Start () {
	}

	void FacebookLogin(string UserAccessToken){

		// CreateAccount makes PlayFab create an account when none is linked to this Facebook user,
		// and NewlyCreated then tells the two cases apart.
		var request = new LoginWithFacebookRequest { TitleId = PlayFabSettings.TitleId, AccessToken = UserAccessToken , CreateAccount =true};

		PlayFabClientAPI.LoginWithFacebook (request, result => {
					// Both branches store the PlayFab id and then set the display name; they
					// differ only in the log text.
					if(result.NewlyCreated == true){
						MyPlayfabID = result.PlayFabId;
						Debug.Log("PlayFabID"+ result.PlayFabId);
						RegisterSuccess(result.PlayFabId);
						}else{
						MyPlayfabID = result.PlayFabId;
						Debug.Log("PlayFabID"+ result.PlayFabId);
						FacebookLoginSuccess(result.PlayFabId);
						}

		},error =>{

						Debug.Log("HTTP: "+error.HttpCode);
						Debug.Log("HTTP Status: "+error.HttpStatus);
						Debug.Log("Error Detail: "+ error.ErrorDetails);
						Debug.Log("Error Message"+ error.ErrorMessage);
						OnApiCallError(error);
                        // The loading screen is hidden only after the error is logged; without
                        // this it would stay up after a failed login.
                        Mainmenu.Instance.SetLoadingScreenState(false);
                    });

	}


	/// <summary>
	/// Both login branches end here, and leaderboards are requested only after the display name is
	/// set, so the player's own entry carries the Facebook name.
	/// </summary>
	void OnTitleDisplayCallback(UpdateUserTitleDisplayNameResult result)
	{
		Debug.Log ("DisplayName : " +result.DisplayName);
        Mainmenu.Instance.GetBothLeaderboards(MyPlayfabID);
	}

	void RegisterSuccess(string playfabid)
	{
		Debug.Log ("WWWWWWWWWWW new id created : " +playfabid);
		// UserName was filled from the "/me?fields=name" reply, which runs before the PlayFab
		// login starts.
		var request = new UpdateUserTitleDisplayNameRequest { DisplayName = UserName};
		PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnTitleDisplayCallback, OnApiCallError);

	}

	void FacebookLoginSuccess(string playfabid)
	{
		Debug.Log ("login into playfab with facebook" +playfabid);
	
        var request = new UpdateUserTitleDisplayNameRequest { DisplayName = UserName };

        PlayFabClientAPI.UpdateUserTitleDisplayName(request, OnTitleDisplayCallback, OnApiCallError);
	}

	/// <summary>
	/// Joins the HTTP code, error and every detail entry into one error log; it does not hide the
	/// loading screen or tell the user.
	/// </summary>
	void OnApiCallError(PlayFabError err)
	{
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

	// 2.1. Login Button
	public void LoginFacebook()
    {
     // user_friends is requested alongside the profile so the friend leaderboard and friends list
     // can include Facebook friends.
     FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" , "user_friends" },HandleResult);
    }

	public void LogOutFacebook(){
		FB.LogOut ();
	}

	protected void HandleResult(IResult result)
	{
		if (result == null) 
		{
		}

		// Error is checked first, then cancel; only a non-empty raw result continues, and any
		// other result leaves the loading screen as it is.
		if (!string.IsNullOrEmpty (result.Error)) 
		{
			Mainmenu.Instance.SetLoadingScreenState(false);
		} 
		else if( result.Cancelled)
		{
			Mainmenu.Instance.SetLoadingScreenState(false);
		}
		else if( !string.IsNullOrEmpty(result.RawResult) )
		{
			Debug.Log ("Succcess");
			// The two Graph requests run independently; only the name reply continues the login.
			FB.API("/me/picture", HttpMethod.GET, ProfilePhotoCallback);
            FB.API ("/me?fields=name", HttpMethod.GET, UserCallBack);

		}

	}
	void IdCallBack (IResult result){
		if (result.Error == null){
			// Concatenating with an empty string turns the dictionary value into its string form.
			string id = "" + result.ResultDictionary["id"];
			Debug.Log("ID" +id);
		}else {
			Debug.Log("error" + result.Error);
		}
	}
	void UserCallBack (IResult result){
		if (result.Error == null){
            UserName = "" + result.ResultDictionary["name"];
            Debug.Log ("UserName : "+ UserName);
			// The name is set before this call, so the display-name update later in the chain has
			// it.
			OnLoginComplete();
			
		}else {
			Debug.Log("error" + result.Error);
			Mainmenu.Instance.SetLoadingScreenState(false);
		}
	}

	void ProfilePhotoCallback(IGraphResult result)
	{
		if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
		{
		}
	}
	void OnHideUnity(bool isGameShown)
	{

	}

    public void GetAccountInfo(){
		// Only Facebook friends are requested; Steam friends are excluded.
		var request = new GetFriendsListRequest{IncludeFacebookFriends=true, IncludeSteamFriends = false};
		PlayFabClientAPI.GetFriendsList(request,accountinforesult,OnApiCallError);
		}


		void accountinforesult(GetFriendsListResult resultCallback){
			foreach(var friends in resultCallback.Friends){
				FacebookID.Add(friends.FacebookInfo.FacebookId);
			}
		}

	void FbCallPicture(int value)
	{
		// Requests "/{id}/picture" for the friend at that index; ApplyProfilePicture handles the
		// reply and requests the next index.
		FB.API("/"+FacebookID[value]+"/picture", HttpMethod.GET, ApplyProfilePicture);
	}

	public void GetLeaderboard(){

		// Starts the chain GetUserScore, GetLeaderboardResult, FriendLists, GetFriends,
		// GetAccountInfo; each step is started from the previous callback, so their order is kept.
		GetUserScore ();

	}
	public void FriendLists(){
		// Up to 100 results, so the player's own row is among them; GetFriends shows the first 30.
		var request = new GetFriendLeaderboardRequest{StatisticName ="score", MaxResultsCount = 100, IncludeFacebookFriends =true};
		PlayFabClientAPI.GetFriendLeaderboard (request, GetFriends, OnApiCallError);


	}
	public void GetUserScore(){
		var request = new GetLeaderboardAroundPlayerRequest{StatisticName="score"};
		PlayFabClientAPI.GetLeaderboardAroundPlayer (request, GetLeaderboardResult, OnApiCallError);
	}

	void GetLeaderboardResult(GetLeaderboardAroundPlayerResult result){
		for (int i=0; i<result.Leaderboard.Count; i++) {
			// Scans the rows around the player for the local id; if it is missing, the stored
			// score, position and name keep their earlier values.
			if (MyPlayfabID == result.Leaderboard [i].PlayFabId) {
				MyPlayFabUserScore = result.Leaderboard [i].StatValue;
				MyPlayFabUserPosition = result.Leaderboard [i].Position;
				MyPlayFabUserName = result.Leaderboard[i].DisplayName;
			}
		}
		Debug.Log ("Leaderboard :: GetLeaderboardResult :: UserName : "+ UserName);

		FriendLists ();
	}

	void GetFriends(GetLeaderboardResult result){
		if (!isLoaded) {
			// Hidden before rows are built so it shows only if the check below turns it on.
			UserScoreObject.SetActive (false);
			friendsList = result.Leaderboard;
			Debug.Log ("Friends");
			TotalIdRetrieved = friendsList.Count;
			Debug.Log ("Total ID" + TotalIdRetrieved);
			// At most 30 rows even though up to 100 entries are fetched; for example 45 entries
			// build rows 0 to 29.
			for (int i = 0; i < friendsList.Count && i < 30; i++) {
				Debug.Log("Creating Facebook Leaderboard Items");
				// Position is zero-based, so adding one gives the shown rank: Position 0 displays
				// as 1.
				Debug.Log (string.Format ("\t {0}: {1}\n", friendsList [i].PlayFabId, friendsList [i].Position + 1));

				PlayFabString = friendsList [i].PlayFabId;
				PlayFabID.Add (PlayFabString);
				GameObject item;
				// Matched by PlayFab id, so another entry with the same display name is not taken
				// for the local user.
				if (MyPlayfabID != friendsList[i].PlayFabId) {
					item = Instantiate (ItemPrefab);
				} else {
					item = Instantiate (LocalUserItemPrefab);
				}



				item.transform.SetParent (Content);
				// The name joins this object's name and the index, for example "Board" and 3 give
				// "Boarditem3"; the Find calls below rely on it to reach the row's children.
				item.name = gameObject.name + "item" + i;
					// SetParent without a second argument keeps world scale, so the local scale is
					// reset to 1.
					item.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);

				string pnlname;
				pnlname = item.name;

				ItemName.Add (pnlname);
				// Each row prefab needs children named Description, Position and Score with Text
				// components for these lookups to find them.
				Content.transform.Find (pnlname + "/Description").GetComponent<Text> ().text = friendsList[i].DisplayName;
				Content.transform.Find (pnlname + "/Position").GetComponent<Text> ().text = (friendsList [i].Position + 1).ToString ();
				Content.transform.Find (pnlname + "/Score").GetComponent<Text> ().text = friendsList [i].StatValue.ToString ();
				isLoaded = true;
			}

			// The own-rank row shows only when 30 rows came back and the player's score is below
			// the 30th; its rank is the player's own row among the friends entries, so Position 31
			// shows rank 32. A tie with the 30th hides it.
			PlayerLeaderboardEntry l_userFriendEntry = friendsList.Find(e => e.PlayFabId == MyPlayfabID);
			if (friendsList.Count > 29 && l_userFriendEntry != null) {
				if (MyPlayFabUserScore < friendsList [29].StatValue) {
					UserScoreObject.SetActive (true);
					UserScoreObject.transform.Find ("Description").GetComponent<Text> ().text = MyPlayFabUserName;
					UserScoreObject.transform.Find ("Position").GetComponent<Text> ().text = (l_userFriendEntry.Position + 1).ToString ();
					UserScoreObject.transform.Find ("Score").GetComponent<Text> ().text = MyPlayFabUserScore.ToString ();
				} else {
					UserScoreObject.SetActive (false);
				}

		} else {
				UserScoreObject.SetActive(false);
		}
			// Runs whether or not rows were built in this call.
			GetAccountInfo ();
	}
}
	/// <summary>
	/// Appends each returned picture and then requests the next friend's picture; a failed or empty
	/// reply ends the chain, since the next request is made only on success.
	/// </summary>
	void ApplyProfilePicture (IGraphResult result){
		if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
		{
			FbPicture.Add (result.Texture);

			// With 3 ids and CurrentIdNumber 0, pictures 1 and 2 are requested in turn, then it
			// stops because 3 is not less than 3.
			if (CurrentIdNumber + 1 < FacebookID.Count) {
				CurrentIdNumber++;
				FbCallPicture (CurrentIdNumber);
                Debug.Log("CurrentID: " + CurrentIdNumber + " Value: " + FacebookID[CurrentIdNumber]);

                    for(int i = 0; i < FbPicture.Count;i++)
                    {
                    }
            }

		}
	}

    /// <summary>
    /// Returns the id stored at PlayFab login, or null before that login completes.
    /// </summary>
    public string GetMyPlayFabID()
    {
        return MyPlayfabID;
    }

}
