/*
 * Reads points per game and number of sets from GameConfig, shows the matching scoreboard and
 * passes the mode to GamePlayManager via setValuesOverSet. With no GameConfig it runs one 11-point
 * set.
 */
using UnityEngine;

// Points per game and sets per match that GameConfig.CurrentPoints / CurrentSets can hold.
public static class Constants {

   public const int POINT_GAME_11 = 11;
   public const int POINT_GAME_21 = 21;

   public const int GAME_SETS_1 = 1;
   public const int GAME_SETS_3 = 3;
}

public class GameSetManager : MonoBehaviour {
   
   public enum PointGame { Eleven, TwentyOne };

   [SerializeField]
   private GameObject Set1ScoreBoard;
   [SerializeField]
   private GameObject Set3ScoreBoard;
   private PointGame pointsPerGame;

   /// <summary>
   /// Both boards start hidden. An unmatched CurrentPoints leaves pointsPerGame at its default,
   /// Eleven, and an unmatched CurrentSets shows no board and never calls setValuesOverSet.
   /// </summary>
   void Start() {
      Set1ScoreBoard.SetActive (false);
      Set3ScoreBoard.SetActive (false);

      if (GameConfig.Instance) {
         if (GameConfig.Instance.CurrentPoints == Constants.POINT_GAME_11) {
            pointsPerGame = PointGame.Eleven;
         } else if (GameConfig.Instance.CurrentPoints == Constants.POINT_GAME_21) {
            pointsPerGame = PointGame.TwentyOne;
         }

         if (GameConfig.Instance.CurrentSets == Constants.GAME_SETS_1) {
            set1 ();
         } else if (GameConfig.Instance.CurrentSets == Constants.GAME_SETS_3) {
            set3 ();
         }

      } else {
         
         pointsPerGame = PointGame.Eleven;
         set1 ();

      }
   }

   void Awake() {
   }

   void Update() {
   }
   public void set1() {
        // Time.timeScale goes back to 1, so play runs at normal speed whatever value it was left
        // at.
        Time.timeScale = 1;
         Set1ScoreBoard.SetActive (true);
         Set3ScoreBoard.SetActive (false);
         GamePlayManager.objGamePlayManager.setValuesOverSet ("set1", pointsPerGame);
   }
   public void set3() {
        Time.timeScale = 1;
         Set1ScoreBoard.SetActive (false);
         Set3ScoreBoard.SetActive (true);
         GamePlayManager.objGamePlayManager.setValuesOverSet ("set3", pointsPerGame);
   }
}
