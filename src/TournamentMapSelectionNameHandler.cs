/*
 * Fills a tournament entry's country and name labels and chooses which star badge to show.
 * SetNames and SetStars are independent, and each only writes to the serialized UI references.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentMapSelectionNameHandler : MonoBehaviour
{
    [SerializeField]
    private Text m_tCountryName;
    [SerializeField]
    private Text m_tTournamentName;
    [SerializeField]
    private GameObject m_gOneStar;
    [SerializeField]
    private GameObject m_gThreeStars;

    public void SetNames(string a_strCountryName, string a_strTournamentName)
    {
        m_tCountryName.text = a_strCountryName;
        m_tTournamentName.text = a_strTournamentName;
    }

    public void SetStars(bool isCompleted, bool[] dominated)
    {
        if (isCompleted)
        {
            int dominationLevel = 0;
            foreach (bool value in dominated)
            {
                dominationLevel = value ? dominationLevel+ 1 : dominationLevel;
            }

            // Counts the true flags: {true, false, true} gives 2, which shows three stars, while
            // one true flag or none shows one star.
            if (dominationLevel >= 2)
            {
                m_gOneStar.SetActive(false);
                m_gThreeStars.SetActive(true);
            }
            else
            {
                m_gOneStar.SetActive(true);
                m_gThreeStars.SetActive(false);
            }
        }
        else
        {
            // An incomplete tournament hides both badges without reading dominated.
            m_gOneStar.SetActive(false);
            m_gThreeStars.SetActive(false);
        }
    }
}
