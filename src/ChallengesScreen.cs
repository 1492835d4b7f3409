using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Challenges panel: the three challenges and the five difficulties of the chosen one, of which only the
/// unlocked ones can be chosen. Each choice is handed to GameConfig at once, and the challenge's scene reads
/// it from there.
/// </summary>
public class ChallengesScreen : MonoBehaviour
{
    /// <summary>
    /// Indexed by challenge ID: 0, 1 and 2 play the scenes "Challenge1", "Challenge2" and "Challenge3".
    /// </summary>
    [SerializeField]
    private List<Toggle> m_lstChallengeToggles;

    /// <summary>
    /// Indexed by difficulty, 0 to 4.
    /// </summary>
    [SerializeField]
    private List<Toggle> m_lstDifficultyToggles;

    /// <summary>
    /// One per difficulty, shown while that difficulty is locked for the chosen challenge.
    /// </summary>
    [SerializeField]
    private List<GameObject> m_lstDifficultyLocks;

    /// <summary>
    /// The last chosen challenge is shown again, with its highest unlocked difficulty.
    /// </summary>
    void OnEnable()
    {
        DFAnalyticsManager.CustomEvent(AnalyticsConstants.SCREEN_CHALLENGES);

        Toggle _challenge = m_lstChallengeToggles[GameConfig.Instance.CurrentChallengeSelected];
        _challenge.isOn = true;
        OnChallengeToggled(_challenge);

        if (InstructionHandler.Instance)
        {
            InstructionHandler.Instance.ShowCoachmark(CoachmarkLocation.MainMenuChallenges);
        }
    }

    /// <summary>
    /// How many difficulties of the chosen challenge are unlocked: 1 to 5, from the first.
    /// </summary>
    private int UnlockedCounter
    {
        get
        {
            switch (GameConfig.Instance.CurrentChallengeSelected)
            {
                case 1:
                    return GameConfig.Instance.Challenge2UnlockedCounter;
                case 2:
                    return GameConfig.Instance.Challenge3UnlockedCounter;
                default:
                    return GameConfig.Instance.Challenge1UnlockedCounter;
            }
        }
    }

    /// <summary>
    /// The locks follow the chosen challenge, and its highest unlocked difficulty is chosen, so after a win
    /// the difficulty it unlocked is offered.
    /// </summary>
    public void OnChallengeToggled(Toggle a_toggle)
    {
        if (a_toggle.isOn)
        {
            GameConfig.Instance.CurrentChallengeSelected = m_lstChallengeToggles.IndexOf(a_toggle);

            int _iUnlocked = UnlockedCounter;
            for (int i = 0; i < m_lstDifficultyToggles.Count; i++)
            {
                m_lstDifficultyToggles[i].interactable = i < _iUnlocked;
                m_lstDifficultyLocks[i].SetActive(i >= _iUnlocked);
            }

            Toggle _difficulty = m_lstDifficultyToggles[_iUnlocked - 1];
            _difficulty.isOn = true;
            OnDifficultyToggled(_difficulty);
        }
    }

    /// <summary>
    /// Only unlocked difficulties can be chosen: OnChallengeToggled makes the locked ones non-interactable.
    /// </summary>
    public void OnDifficultyToggled(Toggle a_toggle)
    {
        if (a_toggle.isOn)
        {
            GameConfig.Instance.CurrentSubChallengeSelected = m_lstDifficultyToggles.IndexOf(a_toggle);
        }
    }

    public void OnPlayClicked()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.StopAudio(GameSounds.BackgroundSound);
        }

        SceneManager.LoadScene("Challenge" + (GameConfig.Instance.CurrentChallengeSelected + 1));
    }
}
