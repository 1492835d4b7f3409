using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quick match customisation: the opponent, the difficulty, the sets and the points. Each choice is
/// handed to GameConfig at once, and the Gameplay scene reads it from there.
/// </summary>
public class CustomizeMatchScreen : MonoBehaviour
{
    /// <summary>
    /// One card per opponent, in order: the index is the opponent number that the coin bonus pays for.
    /// Each card carries the Toggle that selects it.
    /// </summary>
    [SerializeField]
    private List<QuickMatchOpponentItem> m_lstOpponents;

    /// <summary>
    /// Indexed by GameConfig.GameDifficulty.
    /// </summary>
    [SerializeField]
    private List<Toggle> m_lstDifficultyToggles;

    [SerializeField]
    private Toggle m_tSets1Toggle;
    [SerializeField]
    private Toggle m_tSets3Toggle;

    [SerializeField]
    private Toggle m_tPoints11Toggle;
    [SerializeField]
    private Toggle m_tPoints21Toggle;

    /// <summary>
    /// The opponent and difficulty of the last quick match are shown again; after Next on a won quick
    /// match the following opponent is offered. All four choices are then handed to GameConfig, so a
    /// quick match never plays the sets and points a career match left there.
    /// </summary>
    void OnEnable()
    {
        DFAnalyticsManager.CustomEvent("Screen_CustomizeMatch");

        int _iOpponent = GameConfig.Instance.CurrentQuickMatchOpponentNumber;
        if (GameConfig.Instance.ShouldChangeQuickMatchOpponent)
        {
            GameConfig.Instance.ShouldChangeQuickMatchOpponent = false;
            if (_iOpponent < m_lstOpponents.Count - 1)
            {
                _iOpponent++;
            }
        }

        m_lstOpponents[_iOpponent].GetComponent<Toggle>().isOn = true;
        m_lstDifficultyToggles[(int)GameConfig.Instance.CurrentGameDifficulty].isOn = true;

        OnDifficultyToggled(m_lstDifficultyToggles[(int)GameConfig.Instance.CurrentGameDifficulty]);
        OnOpponentToggled(m_lstOpponents[_iOpponent].GetComponent<Toggle>());
        OnSetsToggled(m_tSets1Toggle.isOn ? m_tSets1Toggle : m_tSets3Toggle);
        OnPointsToggled(m_tPoints11Toggle.isOn ? m_tPoints11Toggle : m_tPoints21Toggle);

        if (InstructionHandler.Instance)
        {
            InstructionHandler.Instance.ShowCoachmark(CoachmarkLocation.MainMenuCustomizeMatch);
        }
    }

    /// <summary>
    /// The chosen card's look and stats go to the AI through the GameConfig setter.
    /// </summary>
    public void OnOpponentToggled(Toggle a_toggle)
    {
        if (a_toggle.isOn)
        {
            QuickMatchOpponentItem _opponent = a_toggle.GetComponent<QuickMatchOpponentItem>();

            GameConfig.Instance.CurrentQuickMatchOpponentNumber = m_lstOpponents.IndexOf(_opponent);
            GameConfig.Instance.CurrentQuickMatchOpponentItem = _opponent;
        }
    }

    /// <summary>
    /// Every card's stats are raised for the level, and the chosen card is handed over again so the AI
    /// gets the raised stats rather than the level's defaults the difficulty setter put in place.
    /// </summary>
    public void OnDifficultyToggled(Toggle a_toggle)
    {
        if (a_toggle.isOn)
        {
            GameConfig.Instance.CurrentGameDifficulty = (GameConfig.GameDifficulty)m_lstDifficultyToggles.IndexOf(a_toggle);

            foreach (QuickMatchOpponentItem _opponent in m_lstOpponents)
            {
                _opponent.OnDifficultyChanged((int)GameConfig.Instance.CurrentGameDifficulty);
            }

            if (GameConfig.Instance.CurrentQuickMatchOpponentItem)
            {
                GameConfig.Instance.CurrentQuickMatchOpponentItem = GameConfig.Instance.CurrentQuickMatchOpponentItem;
            }
        }
    }

    public void OnSetsToggled(Toggle a_toggle)
    {
        if (a_toggle.isOn)
        {
            GameConfig.Instance.CurrentSets = a_toggle == m_tSets1Toggle ? Constants.GAME_SETS_1 : Constants.GAME_SETS_3;
        }
    }

    public void OnPointsToggled(Toggle a_toggle)
    {
        if (a_toggle.isOn)
        {
            GameConfig.Instance.CurrentPoints = a_toggle == m_tPoints11Toggle ? Constants.POINT_GAME_11 : Constants.POINT_GAME_21;
        }
    }
}
