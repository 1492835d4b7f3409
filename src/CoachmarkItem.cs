using UnityEngine;

/// <summary>
/// One coachmark overlay. InstructionHandler shows and hides it and remembers per session
/// whether it was already shown.
/// </summary>
public class CoachmarkItem : MonoBehaviour 
{
	//Set when shown; cleared only by InstructionHandler.OnInstructionsEnabledAgain
	private bool m_bHasShowedThisCoachMarkThisSession = false;

	public bool HasShowedThisCoachMarkThisSession
	{
		get { return m_bHasShowedThisCoachMarkThisSession; }
		set { m_bHasShowedThisCoachMarkThisSession = value; }
	}

	/// <summary>
	/// Shows the overlay and marks it as shown, so it is not shown again this session.
	/// </summary>
	public void ShowCoachMark()
	{
		gameObject.SetActive (true);
		m_bHasShowedThisCoachMarkThisSession = true;
	}

	public void HideCoachMark()
	{
		gameObject.SetActive (false);
	}
}
