/*
 * Shows coachmark overlays on chosen screens and pauses the game while one is up. Awake makes a
 * persistent single instance, hides its own object, maps each CoachmarkLocation to a serialized
 * CoachmarkItem and subscribes to the disable-confirmation popup. ShowCoachmark sets
 * Time.timeScale to 0 and reveals one overlay. The close, back and confirmed-disable paths set
 * timeScale back to 1 and hide the object. GameConfig.ShouldShowInstructions gates every overlay,
 * and OnInstructionsEnabledAgain clears the per-item session flags so they can show again.
 */
using UnityEngine;
using System.Collections.Generic;

//Enum for the screens that have a coachmark overlay
public enum CoachmarkLocation
{
	QMChampionshipGamePlay,
	MainMenuChallenges,
	MainMenuCustomizeMatch,
	MainMenuMapSelection,
	MainMenuLockerRoomMain
}

public class InstructionHandler : MonoBehaviour 
{

	private static InstructionHandler _instance;
	public static InstructionHandler Instance
	{
		get { return _instance; }
	}

	[SerializeField]
	private CoachmarkItem QuickMatchChampGameplayInstructionScreen;

	[SerializeField] 
	private CoachmarkItem Menu_ChallengesInstructionScreen;

	[SerializeField] 
	private CoachmarkItem Menu_CustomizeMatchInstructionScreen;

	[SerializeField] 
	private CoachmarkItem Menu_LockerRoomInstructionScreen;

	[SerializeField] 
	private CoachmarkItem Menu_TournamentSelectionInstructionScreen;

	/// <summary>
	/// MainMenuMapSelection maps to the tournament-selection screen field.
	/// </summary>
	private Dictionary<CoachmarkLocation, CoachmarkItem> m_dictCoachMarks;

	[SerializeField]
	private ConfirmationPopup m_disableConfirmation;

	void Awake()
	{
		if (_instance == null) 
		{
			_instance = this;
		} 
		else if (_instance != this)
		{
			Destroy (this.gameObject);
		}

		DontDestroyOnLoad (this.gameObject);

		// Starts hidden; ShowCoachmark activates it when an overlay is due.
		gameObject.SetActive (false);

		m_dictCoachMarks = new Dictionary<CoachmarkLocation, CoachmarkItem> ();

		m_dictCoachMarks.Add (CoachmarkLocation.QMChampionshipGamePlay, QuickMatchChampGameplayInstructionScreen);
		m_dictCoachMarks.Add (CoachmarkLocation.MainMenuChallenges, Menu_ChallengesInstructionScreen);
		m_dictCoachMarks.Add (CoachmarkLocation.MainMenuCustomizeMatch, Menu_CustomizeMatchInstructionScreen);
		m_dictCoachMarks.Add (CoachmarkLocation.MainMenuMapSelection, Menu_TournamentSelectionInstructionScreen);
		m_dictCoachMarks.Add (CoachmarkLocation.MainMenuLockerRoomMain, Menu_LockerRoomInstructionScreen);

		DisableAllInstructionSreens ();
		m_disableConfirmation.HidePopup ();

		m_disableConfirmation.CloseCallbackFunction += OnDisableConfirmationClosed;
	}

	public void ShowCoachmark(CoachmarkLocation a_coachmarkLocation)
	{
		CoachmarkItem item;
		// TryGetValue leaves item null for a missing key, so an unknown or unassigned location
		// returns early.
		m_dictCoachMarks.TryGetValue (a_coachmarkLocation, out item);

		if (item == null) 
		{
			return;
		}

		// Shows only while instructions are enabled and this item's session flag is still false.
		if (GameConfig.Instance.ShouldShowInstructions &&  !item.HasShowedThisCoachMarkThisSession) 
		{
			Time.timeScale = 0;
			gameObject.SetActive (true);
			// Other overlays are hidden first so only one is visible.
			DisableAllInstructionSreens ();
			item.ShowCoachMark ();
		}
	}

	public void DisableButtonClick()
	{
		m_disableConfirmation.ShowPopup ();
	}

	private void OnDisableConfirmationClosed()
	{
		m_disableConfirmation.HidePopup ();
		// A No answer only closes the popup; the overlay stays and the game stays paused.
		if (m_disableConfirmation.IsYesClicked) 
		{
			GameConfig.Instance.ShouldShowInstructions = false;
			Time.timeScale = 1;
			gameObject.SetActive (false);
		}
	}

	public void CloseButtonClick()
	{
		DFToastMessage.Instance.ShowMessage ("To enable GUIDE go to Settings > Help");
		Time.timeScale = 1;
		this.gameObject.SetActive (false);
	}

	private void DisableAllInstructionSreens()
	{
		foreach (var item in m_dictCoachMarks.Values) 
		{
			item.HideCoachMark ();
		}
	}

	public void OnInstructionsEnabledAgain()
	{
		foreach (var item in m_dictCoachMarks.Values) 
		{
			item.HasShowedThisCoachMarkThisSession = false;
		}
	}

	public void OnBackClicked()
	{
		CloseButtonClick ();
	}

	private void OnInstructionsFromSettingsPopupClosed()
	{
        Time.timeScale = 1;
        gameObject.SetActive (false);
	}
}
