/*
 * Fills the end-of-match coin breakdown each time the screen is enabled, after sending the
 * SCREEN_COIN_DETAILS analytics event. Each row is a CoinDetailsItem showing a label, a count or
 * YES/NO, the coins per unit and the coins earned. For quick matches and championships the figures
 * come from UIGameManager.objUIGameManager and UIGameManager constants; for challenges they come
 * from MGUIManager.Instance. Values are first copied into fields and then pushed into the rows,
 * and the grand total row is written last whenever GameConfig.Instance exists.
 */
using UnityEngine;

/// <summary>
/// Row references are assigned in the inspector; the int and string fields are plain caches that
/// persist between enables, so a field not set on one enable still holds what an earlier one left
/// (0 or null at first).
/// </summary>
public class CoinDetailsScreen : MonoBehaviour {
	[Header("Smash")]
	[SerializeField] CoinDetailsItem m_cdiSmash;
	int m_iSmashCount;
	int m_iSmashCoinPerUnit;
	int m_iSmashTotal;

	[Header("Good Shot")]
	[SerializeField] CoinDetailsItem m_cdiGoodShot;
	int m_iGoodShotCount;
	int m_iGoodShotCoinPerUnit;
	int m_iGoodShotTotal;

	[Header("Points Scored")]
	[SerializeField] CoinDetailsItem m_cdiPointsScored;
	int m_iPointsScoredCount;
	int m_iPointsScoredCoinPerUnit;
	int m_iPointsScoredTotal;

	[Header("Games Won")]
	[SerializeField] CoinDetailsItem m_cdiGamesWon;
	int m_iGamesWonCount;
	int m_iGamesWonCoinPerUnit;
	int m_iGamesWonTotal;

	[Header("Domination")]
	[SerializeField] CoinDetailsItem m_cdiDomination;
	string m_strDomination;
	int m_iDominationCoinPerUnit;
	int m_iDominationTotal;

	[Header("No Error")]
	[SerializeField] CoinDetailsItem m_cdiNoError;
	string m_strNoError;
	int m_iNoErrorCoinPerUnit;
	int m_iNoErrorTotal;

	[Header("Match Win")]
	[SerializeField] CoinDetailsItem m_cdiMatchWin;
	string m_strMatchWin;
	string m_strMatchWonOrLost;
	int m_iMatchWinCoinPerUnit;
	int m_iMatchWinTotal;

	[Header("Quick Match")]
	[Header("Quick Match Opponent Bonus")]
	[SerializeField] CoinDetailsItem m_cdiQMOpponentBonus;
	int m_iQMOpponentBonusCoinPerUnit;
	int m_iQMOpponentBonusTotal;

	[Header("Quick Match Difficulty Bonus")]
	[SerializeField] CoinDetailsItem m_cdiQMDifficultyBonus;
	int m_iQMDifficultyBonusCoinPerUnit;
	int m_iQMDifficultyBonusTotal;

	[Header("Tournament")]
	[Header("Tournament Win")]
	[SerializeField] CoinDetailsItem m_cdiAllTournamentsWin;
	string m_strAllTournamentsWin;
	int m_iAllTournamentsWinCoinPerUnit;
	int m_iAllTournamentsWinTotal;

	[Header("Tournament Win")]
	[SerializeField] CoinDetailsItem m_cdiTournamentWin;
	string m_strTournamentWin;
	int m_iTournamentWinCoinPerUnit;
	int m_iTournamentWinTotal;

	[Header("Challenges")]
	[Header("Challenge Completed")]
	[SerializeField] CoinDetailsItem m_cdiChallengeWon;
	string m_strChallengeWon;
	int m_iChallengeWonCoinPerUnit;
	int m_iChallengeWonTotal;

	[Header("Challenge Difficulty")]
	[SerializeField] CoinDetailsItem m_cdiChallengeDifficulty;
	int m_iChallengeDifficultyCoinPerUnit;
	int m_iChallengeDifficultyTotal;

	[Header("Grand Total")]
	[Header("Grand Total")]
	[SerializeField] CoinDetailsItem m_cdiGrandTotal;
	int m_iGrandTotalTotal;

	/// <summary>
	/// Runs on every enable, so reopening the screen refreshes the rows from the managers' current
	/// state.
	/// </summary>
	void OnEnable() {
		DFAnalyticsManager.CustomEvent(AnalyticsConstants.SCREEN_COIN_DETAILS);

		// Unity's bool conversion is false for a missing or destroyed GameConfig, in which case no
		// row is updated, not even the grand total.
		if(GameConfig.Instance) {
			if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch || GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
				m_iSmashCount = UIGameManager.objUIGameManager.GoodSmashCount;
				m_iSmashCoinPerUnit = UIGameManager.COINS_PER_GOOD_SMASH;
				m_iSmashTotal = UIGameManager.objUIGameManager.GoodSmashCoins;

				m_iGoodShotCount = UIGameManager.objUIGameManager.GoodShotCount;
				m_iGoodShotCoinPerUnit = UIGameManager.COINS_PER_GOOD_NORMAL;
				m_iGoodShotTotal = UIGameManager.objUIGameManager.GoodShotCount;

				m_iPointsScoredCount = UIGameManager.objUIGameManager.PointsScoredCount;
				m_iPointsScoredCoinPerUnit = UIGameManager.COINS_PER_POINT_SCORED;
				m_iPointsScoredTotal = UIGameManager.objUIGameManager.PointsScoredCoins;

				m_iGamesWonCount = UIGameManager.objUIGameManager.GamesWonCount;
				m_iGamesWonCoinPerUnit = UIGameManager.COINS_PER_GAME_WIN;
				m_iGamesWonTotal = UIGameManager.objUIGameManager.GamesWonCoins;

				// Yes/no outcomes go in the count column as text, while the bonus they earned goes
				// in the total column.
				m_strDomination = (UIGameManager.objUIGameManager.DidPlayerDominate ? "YES" : "NO");
				m_iDominationCoinPerUnit = UIGameManager.COINS_FOR_DOMINATION;
				m_iDominationTotal = UIGameManager.objUIGameManager.DominationBonus;

				m_strNoError = (UIGameManager.objUIGameManager.DidPlayerPlayWithNoError ? "YES" : "NO");
				m_iNoErrorCoinPerUnit = UIGameManager.COINS_FOR_NO_ERROR;
				m_iNoErrorTotal = UIGameManager.objUIGameManager.NoErrorCoins;

				m_strMatchWin = (UIGameManager.objUIGameManager.DidPlayerWin ? "YES" : "NO");
				// WON or LOST fills the count column of both quick match bonus rows, whose labels
				// say they apply on winning.
				m_strMatchWonOrLost = (UIGameManager.objUIGameManager.DidPlayerWin ? "WON" : "LOST");

				// Match-win figures differ by mode. A championship uses the per-match rate and
				// TournamentMatchNumberBonus and fills the two tournament rows. A quick match
				// shows QuickMatchWinBonus as both rate and total and fills the two quick match
				// bonus rows. Fields for the other mode are left untouched here.
				if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
					m_iMatchWinCoinPerUnit = UIGameManager.objUIGameManager.CoinPerUnitForMatchWinChampionship;
					m_iMatchWinTotal = UIGameManager.objUIGameManager.TournamentMatchNumberBonus;

					m_strTournamentWin = (UIGameManager.objUIGameManager.DidPlayerWinTournament ? "YES" : "NO");
					m_iTournamentWinCoinPerUnit = UIGameManager.objUIGameManager.CoinPerUnitForTournamentWin;
					m_iTournamentWinTotal = UIGameManager.objUIGameManager.TournamentWinBonus;

					m_strAllTournamentsWin = (UIGameManager.objUIGameManager.DidPlayerWinAllTournaments ? "YES" : "NO");
					m_iAllTournamentsWinCoinPerUnit = UIGameManager.ALL_TOURNAMENT_WON_BONUS;
					m_iAllTournamentsWinTotal = UIGameManager.objUIGameManager.AllTournamentsWonBonus;
				}else {
					m_iMatchWinCoinPerUnit = UIGameManager.objUIGameManager.QuickMatchWinBonus;
					m_iMatchWinTotal = UIGameManager.objUIGameManager.QuickMatchWinBonus;

					m_iQMOpponentBonusCoinPerUnit = UIGameManager.objUIGameManager.QuickMatchOpponentBonusDefault;
					m_iQMOpponentBonusTotal = UIGameManager.objUIGameManager.QuickMatchOpponentBonus;

					m_iQMDifficultyBonusCoinPerUnit = UIGameManager.objUIGameManager.QuickMatchDifficultyBonusDefault;
					m_iQMDifficultyBonusTotal = UIGameManager.objUIGameManager.QuickMatchDifficultyBonus;
				}

				m_iGrandTotalTotal = UIGameManager.objUIGameManager.CoinsToGive;

				// All rows are written regardless of mode, including those whose fields this
				// enable did not set; the mode check below hides the rows that do not apply.
				m_cdiSmash.UpdateItem("SMASH", m_iSmashCount.ToString(), m_iSmashCoinPerUnit.ToString(), m_iSmashTotal.ToString());
				m_cdiGoodShot.UpdateItem("GOOD SHOT", m_iGoodShotCount.ToString(), m_iGoodShotCoinPerUnit.ToString(), m_iGoodShotTotal.ToString());
				m_cdiPointsScored.UpdateItem("POINTS SCORED", m_iPointsScoredCount.ToString(), m_iPointsScoredCoinPerUnit.ToString(), m_iPointsScoredTotal.ToString());
				m_cdiGamesWon.UpdateItem("GAMES WON", m_iGamesWonCount.ToString(), m_iGamesWonCoinPerUnit.ToString(), m_iGamesWonTotal.ToString());
				m_cdiDomination.UpdateItem("DOMINATED", m_strDomination, m_iDominationCoinPerUnit.ToString(), m_iDominationTotal.ToString());
				m_cdiNoError.UpdateItem("ZERO POINT SCORED BY OPPONENT", m_strNoError, m_iNoErrorCoinPerUnit.ToString(), m_iNoErrorTotal.ToString());
				m_cdiMatchWin.UpdateItem("MATCH WIN", m_strMatchWin, m_iMatchWinCoinPerUnit.ToString(), m_iMatchWinTotal.ToString());

				m_cdiQMOpponentBonus.UpdateItem("OPPONENT DIFFICULTY ( ON WINNING)", m_strMatchWonOrLost, m_iQMOpponentBonusCoinPerUnit.ToString(), m_iQMOpponentBonusTotal.ToString());
				m_cdiQMDifficultyBonus.UpdateItem("LEVEL DIFFICULTY ( ON WINNING)", m_strMatchWonOrLost, m_iQMDifficultyBonusCoinPerUnit.ToString(), m_iQMDifficultyBonusTotal.ToString());

				m_cdiTournamentWin.UpdateItem("TOURNAMENT WIN", m_strTournamentWin, m_iTournamentWinCoinPerUnit.ToString(), m_iTournamentWinTotal.ToString());
				m_cdiAllTournamentsWin.UpdateItem("CHAMPIONSHIP WIN", m_strAllTournamentsWin, m_iAllTournamentsWinCoinPerUnit.ToString(), m_iAllTournamentsWinTotal.ToString());

				// This method only switches rows off, so a row hidden on one enable stays hidden
				// on later enables of this screen unless other code reactivates it.
				if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
					m_cdiQMOpponentBonus.gameObject.SetActive(false);
					m_cdiQMDifficultyBonus.gameObject.SetActive(false);
				}else if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch) {
					m_cdiTournamentWin.gameObject.SetActive(false);
					m_cdiAllTournamentsWin.gameObject.SetActive(false);
				}
			}else if(GameConfig.Instance.CurrentGameType == GameConfig.GameType.Challenges) {
				// Both challenge rows show the same YES/NO in their count column, taken from
				// MGUIManager.Instance.isPlayerWin.
				m_strChallengeWon = (MGUIManager.Instance.isPlayerWin ? "YES" : "NO");
				m_iChallengeWonCoinPerUnit = MGUIManager.BASE_COINS_WIN_DEFAULT;
				m_iChallengeWonTotal = MGUIManager.Instance.BaseCoins;

				m_iChallengeDifficultyCoinPerUnit = MGUIManager.Instance.WinnableCoinsWonForDifficulty;
				m_iChallengeDifficultyTotal = MGUIManager.Instance.DifficultyCoins;

				m_iGrandTotalTotal = MGUIManager.Instance.CoinsToGive;

				m_cdiChallengeWon.UpdateItem("CHALLENGE COMPLETION", m_strChallengeWon, m_iChallengeWonCoinPerUnit.ToString(), m_iChallengeWonTotal.ToString());
				m_cdiChallengeDifficulty.UpdateItem("LEVEL DIFFICULTY (ON WINNING)", m_strChallengeWon, m_iChallengeDifficultyCoinPerUnit.ToString(), m_iChallengeDifficultyTotal.ToString());
			}



			// The count and rate columns show a dash. For a game type that matches none of the
			// branches, m_iGrandTotalTotal keeps its previous value, which is 0 on the first
			// enable.
			m_cdiGrandTotal.UpdateItem("GRAND TOTAL", "-", "-", m_iGrandTotalTotal.ToString());
		}
	}
}
