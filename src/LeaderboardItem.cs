/*
 * Fills one leaderboard row's rank, name and score labels together from strings the caller has
 * already formatted.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardItem : MonoBehaviour
{
	[SerializeField]
	Text m_tRank;

	[SerializeField]
	Text m_tName;
	
	[SerializeField]
	Text m_tScore;

	public void UpdateFields(string a_strRank, string a_strName, string a_strScore)
	{
		m_tRank.text = a_strRank;
		m_tName.text = a_strName;
		m_tScore.text = a_strScore;
	}
}
