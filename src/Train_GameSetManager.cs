/*
 * Picks the scoring format for the scene. Start hides both scoreboards, fixes the points mode to
 * Eleven and calls set1. set1 shows the one-set board and passes the format to
 * Train_GameManager.setValuesOverSet, and set3 does the same with the three-set board.
 */
using UnityEngine;

public class Train_GameSetManager : MonoBehaviour
{

    [SerializeField]
    private GameObject Set1ScoreBoard;
    [SerializeField]
    private GameObject Set3ScoreBoard;

    public enum PointGame
    {
        Eleven,
        TwentyOne
    }

    private PointGame pointsPerGame;
    
    //**************** Disaply the scoreboard for 1 Set ****************//
    //**************** Disaply the scoreboard for 3 Set ****************//
    void Start()
    {
        Set1ScoreBoard.SetActive(false);
        Set3ScoreBoard.SetActive(false);
        pointsPerGame = PointGame.Eleven;

            set1();
    }
    public void set1()
    {
        // Resumes time that a lesson pause in Train_GameManager.Update may have stopped.
        Time.timeScale=1;
        Set1ScoreBoard.SetActive(true);
        Set3ScoreBoard.SetActive(false);
        Train_GameManager.objTrain_GameManager.setValuesOverSet("set1", pointsPerGame);
    }
    public void set3()
    {
        Time.timeScale=1;
        Set1ScoreBoard.SetActive(false);
        Set3ScoreBoard.SetActive(true);
        Train_GameManager.objTrain_GameManager.setValuesOverSet("set3", pointsPerGame);
    }
}
