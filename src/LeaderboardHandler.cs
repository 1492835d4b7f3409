/*
 * Builds the leaderboard screen's global and friends lists from PlayFab entries. Each time the
 * object is enabled it clears both lists, shows a loading screen and requests the global board.
 * The global success handler stores those entries and the player's own entry, then requests the
 * Facebook board; that success handler stores the friends list and renders the global view. Either
 * failure shows an error popup, hides the loading screen and goes back. The toggle handler then
 * switches between the two views, and each view builds its rows only once per activation, from the
 * stored lists.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeaderboardHandler : MonoBehaviour
{
	#region SINGLETON

	/// <summary>
	/// Set in Awake, so Instance reads null before that, and a later Awake on another instance
	/// replaces it.
	/// </summary>
	private static LeaderboardHandler _instance;

	public static LeaderboardHandler Instance
	{
		get
		{
			return _instance;
		}
	}
	#endregion

	/// <summary>
	/// The player's own entry. Its PlayFabId picks the highlighted row in both lists, and its stat
	/// decides whether the global board shows the pinned row. It is null until the global request
	/// succeeds.
	/// </summary>
	PlayerLeaderboardEntry m_userLeaderboardEntry;

	/// <summary>
	/// Both lists stay null until their success handlers run, so the show methods rely on the full
	/// request chain having finished.
	/// </summary>
	List<PlayerLeaderboardEntry> m_globalLeaderboardentries;
	List<PlayerLeaderboardEntry> m_fbLeaderboardEntries;
	

	#region EXPOSED_VARIABLES

	[Header("LoadingScreen")]
	[SerializeField]
	GameObject m_loadingScreen;

	[Header("Prefabs")]
	[SerializeField]
	GameObject m_leaderboardItemPrefab;

	[SerializeField]
	GameObject m_localUserGlobalLeaderboardItemPrefab;

	[Header("Global Leaderboard Items")]
	[SerializeField]
	GameObject m_globalLeaderboardContent;

	/// <summary>
	/// A fixed row outside the scrolling list that pins the player's rank when the player scores
	/// below the 30th entry.
	/// </summary>
	[Header("Global UserLeaderboardContent")]
	[SerializeField]
	GameObject m_localUserLeaderboardItem;

	[Header("FB Leaderboard Items")]
	[SerializeField]
	GameObject m_fbLeaderboardContent;

	[Header("FB UserLeaderboardContent")]
	[SerializeField]
	GameObject m_localUserFBLeaderboardItem;

	[Space(40)]
	[SerializeField]
	ToggleGroup m_toggleGroup;

	[Space(40)]
	[Header("Leaderboard GameObjects")]
	[SerializeField]
	GameObject m_globalLeaderboardGameObject;

	[SerializeField]
	GameObject m_fbLeaderboardGameObject;

	[Space(40)]
	[Header("Leaderboard Error Message Popup")]
	[SerializeField]
	PopupMessage m_leaderboardErrorMessage;

	[Space(40)]
	[Header("Link Facebook Error Popup")]
	[SerializeField]
	PopupMessage m_linkFBAccountPopupMessage;
	#endregion

	/// <summary>
	/// Hides both popups and attaches their close handlers once here, because OnEnable runs on
	/// every activation and would attach them again each time.
	/// </summary>
	private void Awake()
	{		
		_instance = this;

		m_leaderboardErrorMessage.HidePopup();
		m_leaderboardErrorMessage.CloseCallbackFunction += OnLeaderboardErrorClosed;

		m_linkFBAccountPopupMessage.HidePopup();
		m_linkFBAccountPopupMessage.CloseCallbackFunction += OnLinkFBAccountErrorClosed;
	}

	private void Start()
	{
		
	}

	private void Update()
	{
	}

	#region LEADERBOARD_ERROR_POPUP

	void OnLeaderboardErrorClosed()
	{
		m_leaderboardErrorMessage.HidePopup();
	}

	#endregion

	#region LINK_FACEBOOK_POPUP

	void OnLinkFBAccountErrorClosed()
	{
		m_linkFBAccountPopupMessage.HidePopup();
		Mainmenu.Instance.SelectAction("MainMenu");
		Mainmenu.Instance.SelectAction("LoginScreen");
	}

	#endregion

	#region GET_LEADERBOARDS

	/// <summary>
	/// Runs on every activation. It hides both pinned rows until data arrives, removes the rows
	/// from the last visit and starts the request chain.
	/// </summary>
	void OnEnable()
	{
		DFAnalyticsManager.CustomEvent("Screen_Leaderboard");

		m_localUserLeaderboardItem.SetActive(false);
		m_localUserFBLeaderboardItem.SetActive(false);
		SetLoadingScreenState(true);
		
		ClearLeaderboards();

		GetLeaderboards();
	}

	void SetLoadingScreenState(bool a_bSetActive)
	{
		m_loadingScreen.SetActive(a_bSetActive);
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so childCount stays fixed while each loop
	/// walks the children by index.
	/// </summary>
	void ClearLeaderboards()
	{
		for(int i = 0; i < m_globalLeaderboardContent.transform.childCount; i ++)
		{
			Destroy(m_globalLeaderboardContent.transform.GetChild(i).gameObject);
		}

		for (int i = 0; i < m_fbLeaderboardContent.transform.childCount; i++)
		{
			Destroy(m_fbLeaderboardContent.transform.GetChild(i).gameObject);
		}
	}

	void GetLeaderboards()
	{
		PlayFabManager.Instance.RequestToGetGlobalLeaderboard();
	}

	public void OnGlobalLeaderboardSuccess(List<PlayerLeaderboardEntry> a_globalList, PlayerLeaderboardEntry a_userEntry)
	{
		m_userLeaderboardEntry = a_userEntry;
		m_globalLeaderboardentries = a_globalList;
		// The Facebook board is requested only after the global one succeeds, so the view is
		// rendered once both lists are stored.
		PlayFabManager.Instance.GetFacebookLeaderboard();
	}

	public void OnGlobalLeaderboardFailed(LeaderboardErrorCode a_eErrorCode)
	{
		m_leaderboardErrorMessage.ShowPopup();
		SetLoadingScreenState(false);
		Mainmenu.Instance.BackHandler();
	}

	public void OnFBLeaderboardSuccess(List<PlayerLeaderboardEntry> a_facebookList)
	{
		m_fbLeaderboardEntries = a_facebookList;
		OnShowGlobalLeaderboard();
	}

	public void OnFBLeaderboardFailed()
	{
		m_leaderboardErrorMessage.ShowPopup();
		SetLoadingScreenState(false);
		Mainmenu.Instance.BackHandler();
	}
	#endregion

	public void OnToggleValueChanged(Toggle a_toggle)
	{
		if(a_toggle.isOn)
		{
			Debug.Log("Toggle value changed to : " + a_toggle.gameObject.name);
			if(a_toggle.gameObject.name == "GlobalButton")
			{
				DFAnalyticsManager.CustomEvent("Button_Leaderboard_GlobalLeaderboard");
				m_fbLeaderboardGameObject.SetActive(false);
				m_globalLeaderboardGameObject.SetActive(true);
				OnShowGlobalLeaderboard();
			}
			else
			{
				DFAnalyticsManager.CustomEvent("Button_Leaderboard_FacebookLeaderboard");
				//Not linked, show error msg
				if(!(GameConfig.Instance.LoginMethodUsed == LoginMethod.Facebook) && !GameConfig.Instance.IsFacebookLinked)
				{
					m_linkFBAccountPopupMessage.ShowPopup();
					return;
				}
				else
				{
					m_globalLeaderboardGameObject.SetActive(false);
					m_fbLeaderboardGameObject.SetActive(true);
					ShowFacebookLeaderboard();
				}
			}
		}
	}

	/// <summary>
	/// Also called when switching back from the friends tab. The child-count guard keeps the rows
	/// built on the first call instead of adding them twice, and ClearLeaderboards in OnEnable lets
	/// the next activation rebuild them.
	/// </summary>
	void OnShowGlobalLeaderboard()
	{
		SetLoadingScreenState(false);

		if (m_globalLeaderboardContent.transform.childCount >= 1)
		{
			return;
		}

		for (int i = 0; i < m_globalLeaderboardentries.Count; i++)
		{
			GameObject leaderboardItem;
			// The player's own row is built from the separate local-user prefab so it can look
			// different from the other rows.
			if(m_userLeaderboardEntry.PlayFabId != m_globalLeaderboardentries[i].PlayFabId)
			{
				leaderboardItem = Instantiate(m_leaderboardItemPrefab);
			}
			else
			{
				leaderboardItem = Instantiate(m_localUserGlobalLeaderboardItemPrefab);
			}
			
			leaderboardItem.transform.SetParent(m_globalLeaderboardContent.transform, false);
			leaderboardItem.transform.localScale = Vector3.one;
			leaderboardItem.name = "global-leaderboard-item-" + i;
			LeaderboardItem leaderboardItemScript = leaderboardItem.GetComponent<LeaderboardItem>();
			// PlayFab positions start at 0, so an entry at Position 0 is shown as rank 1.
			leaderboardItemScript.UpdateFields((m_globalLeaderboardentries[i].Position + 1).ToString(), m_globalLeaderboardentries[i].DisplayName, m_globalLeaderboardentries[i].StatValue.ToString());
		}

		// The pinned row appears only when at least 30 entries came back and the player's stat is
		// strictly below the 30th entry (index 29). For example, with the 30th at 500 and the
		// player at 420 the row is pinned, while a player at 500, or fewer than 30 entries, hides
		// it.
		if (m_globalLeaderboardentries.Count >= 30)
		{
			if (m_userLeaderboardEntry.StatValue < m_globalLeaderboardentries[29].StatValue)
			{
				m_localUserLeaderboardItem.SetActive(true);
				m_localUserLeaderboardItem.GetComponent<LeaderboardItem>().UpdateFields((m_userLeaderboardEntry.Position + 1).ToString(), 
					m_userLeaderboardEntry.DisplayName, m_userLeaderboardEntry.StatValue.ToString());
			}
			else
			{
				m_localUserLeaderboardItem.SetActive(false);
			}
		}
		else
		{
			m_localUserLeaderboardItem.SetActive(false);
		}
	}

	void ShowFacebookLeaderboard()
	{
		SetLoadingScreenState(false);

		if (m_fbLeaderboardContent.transform.childCount >= 1)
		{
			return;
		}

		// Unlike the global view, this builds at most 30 friend rows even when more entries came
		// back.
		for (int i = 0; i < m_fbLeaderboardEntries.Count && i < 30; i++)
		{
			GameObject leaderboardItem;
			if (m_userLeaderboardEntry.PlayFabId != m_fbLeaderboardEntries[i].PlayFabId)
			{
				leaderboardItem = Instantiate(m_leaderboardItemPrefab);
			}
			else
			{
				leaderboardItem = Instantiate(m_localUserGlobalLeaderboardItemPrefab);
			}

			leaderboardItem.transform.SetParent(m_fbLeaderboardContent.transform, false);
			leaderboardItem.transform.localScale = Vector3.one;
			leaderboardItem.name = "fb-leaderboard-item-" + i;
			LeaderboardItem leaderboardItemScript = leaderboardItem.GetComponent<LeaderboardItem>();
			leaderboardItemScript.UpdateFields((m_fbLeaderboardEntries[i].Position + 1).ToString(), m_fbLeaderboardEntries[i].DisplayName, m_fbLeaderboardEntries[i].StatValue.ToString());
		}

		// The player's own row among the friends entries gives the rank among friends.
		PlayerLeaderboardEntry l_userFBEntry = m_fbLeaderboardEntries.Find(e => e.PlayFabId == m_userLeaderboardEntry.PlayFabId);
		// Find returns null when the player is absent from the friends list, and that case hides
		// the pinned row instead of reading a missing entry.
		if (m_fbLeaderboardEntries.Count >= 30 && l_userFBEntry != null)
		{
			if (l_userFBEntry.StatValue < m_fbLeaderboardEntries[29].StatValue)
			{
				m_localUserFBLeaderboardItem.SetActive(true);
				m_localUserFBLeaderboardItem.GetComponent<LeaderboardItem>().UpdateFields((l_userFBEntry.Position + 1).ToString(), 
					l_userFBEntry.DisplayName, l_userFBEntry.StatValue.ToString());
			}
			else
			{
				m_localUserFBLeaderboardItem.SetActive(false);
			}
		}
		else
		{
			m_localUserFBLeaderboardItem.SetActive(false);
		}

	}
}
