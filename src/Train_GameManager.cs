/*
 * Runs a guided tutorial for a shuttle game and then scores the match that follows. Other code
 * reaches this manager through a static instance, and it drives the player, AI, shuttle and UI
 * managers through their own static instances. Start resets shared flags on the player and AI
 * managers and calls setDecideShort. That method moves a step counter through service, smash,
 * loft, protection, health and investment lessons and then ends training. Each step sets one
 * training flag, which playerInstruction, CorrectSwipeTraining and Update read. After training,
 * switchTurn places server and receiver by score parity, and increaseScore updates the score text
 * and calls CalculateScore, which decides set winners and schedules the game-over screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Train_GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. This class's own Update also goes through it, and with two managers in a
    /// scene whichever Awake runs last is the one used.
    /// </summary>
    public static Train_GameManager objTrain_GameManager;

    bool enableSide;
    public Text playerScoreText;          // Score value for Player
    public Text playerScoreFirstTextSet3; // Score value for Player in set3
    public Text playerScoreSecondTextSet3;
    public Text playerScoreThirdTextSet3;

    public Text AIScoreText;                 //Score value for AI
    public Text AIScoreFirstTextSet3;        //Score value for AI in set 3
    public Text AIScoreSecondTextSet3;
    public Text AIScoreThirdTextSet3;
    /// <summary>
    /// One slot per set, indexed by currentSet. CalculateScore writes a finished set's scores here
    /// before it advances currentSet, so currentSet must be 0–2 whenever a set ends.
    /// </summary>
    public int[] playerScoreArray = new int[3];
    public int[] AIScoreArray = new int[3];

    /// <summary>
    /// Besides counting points, its parity picks the court side in switchTurn: even serves from the
    /// right, odd from the left.
    /// </summary>
    public int PlayerScore = 0;     //score variable player
    public int AIScore = 0;     // score variable AI

    int ScoreDiff;  //used to calculate the difference between two scores

    public bool followPlayer;   // boolen to activate camera-follow Player
    public bool followAI;           // boolen to activate camera-follow AI

    public GameObject indoorCourt;  // indoor court will be activated based on match location selected

    public bool isPlayerWin;
    public bool isAIWin;

    /// <summary>
    /// Filled by getGameSetValues. setValuesOverSet must run before the first point is scored: with
    /// both still at 0, a score of 1 already beats maxGameScore and wins the set.
    /// </summary>
    int maxGameScore;
    int setPoints;

    /// <summary>
    /// Sets won by each side. checkSetsComplete ends a three-set match when either count reaches 2.
    /// </summary>
    public int playerwinCount = 0;
    public int AIWinCount = 0;

    /// <summary>
    /// Index of the set in play. CalculateScore advances it by one after each set win.
    /// </summary>
    public int currentSet;

    /// <summary>
    /// Either "set1" or "set3". It selects which score texts increaseScore writes and whether a set
    /// win ends the game or resets the scores for the next set.
    /// </summary>
    public string setType;

    public Text mPlayerScoreText;
    public Text mAIScoreText;

    public Text ToDo;
    /// <summary>
    /// Set by switchTurn to the side opposite the player's standing side, since the serve goes
    /// diagonally: standing right gives "Left".
    /// </summary>
    public string shouldSwipe;

    public bool trainingSmash;
    public bool trainingService;
    public bool trainingLoft;


    public bool isTrainingMode;

    /// <summary>
    /// Capitalised copy of the player's side, written only when the player serves.
    /// </summary>
    public string StandingSide;

    public bool trainingProtection;
    public bool trainingInvestment;
    public bool trainingHealth;
    private bool isTrainIncorrectplayed=false;

    [SerializeField] private GameObject m_playerServingShuttle;
    [SerializeField] private GameObject m_aiServingShuttle;
    public bool isSetOver;

    /// <summary>
    /// Lesson step counter: 1 service, 2 smash, 3 loft, 4 protection, 5 health, 6 investment, 7 end
    /// of training. A foul sends it back to 0 before the increment.
    /// </summary>
    public int correctTrainingShortCount;
    public GameObject ball;
    bool hasEnteredInTimeZone;

    public GameObject TrainCoachInstruction;

    /// <summary>
    /// Seconds passed to Invoke for setGameover, so the game-over screen appears 7.5 seconds after
    /// the win animation and fireworks start.
    /// </summary>
    float setGameovertiming=7.5f;
    


    /// <summary>
    /// Together with the next field, this makes Update call resetAllPowervalues exactly once after
    /// step 7 ends training.
    /// </summary>
    bool istrainingClosed=false;

    bool isTrainingClosedAssociatedVariable=false;

    [SerializeField]private GameObject m_protectionArrow;
    [SerializeField]private GameObject m_healthArrow;
    [SerializeField]private GameObject m_investmentArrow;


    /// <summary>
    /// Unity runs Awake before any Start of objects loaded with the scene, so other scripts can use
    /// the instance from their Start. The arrows start hidden, so only the lessons in
    /// setDecideShort show them.
    /// </summary>
    void Awake()
    {
        objTrain_GameManager = this;


        m_protectionArrow.SetActive(false);
        m_healthArrow.SetActive(false);
        m_investmentArrow.SetActive(false);
    }

    /// <summary>
    /// Declared but not read.
    /// </summary>
    float timeLeft=300;

    // Use this for initialization
    void Start()
    {
        // display 0 to the player and AI at the begining of the Set1
        isPlayerWin = false;
        isAIWin = false;
        // Start dereferences the Train_playerManager and Train_AiManager instances, so their
        // static fields must already be assigned when it runs.
        resetVariables();
        disableAllPowerShorts();
        // Set unconditionally here, so the non-training branch below never runs from Start and
        // every session begins with lesson 1.
        isTrainingMode=true;
     Train_AiManager.objTrain_AiManager.trainingPlayerAbletohit=true;
        TrainCoachInstruction.SetActive(true);
        if (isTrainingMode == false)
        {

            switchTurn("Player",true,"right");
        }
        if (isTrainingMode == true)
        {
            Debug.Log("TRAINING MODE ON! ");
            // First call: resetVariables has cleared playerFoul, so the counter goes from 0 to 1
            // and case 1 runs switchTurn("Player", true, "right").
            setDecideShort(); //set short of the training session
            // Needed even though case 1 already calls playerInstruction: that call runs before
            // trainingService is set, so no lesson text is written until this call.
            playerInstruction(); //shor instruction
        }

        //play crowd audio background
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlayAudio(GameSounds.CrowdNoiseSound);

        }
    }

    #region Power Indicators

    /// <summary>
    /// Show methods are private and called only from setDecideShort. The Hide methods are public so
    /// other code can remove an arrow.
    /// </summary>
    private void ShowProtectionArrow()
    {
        m_protectionArrow.SetActive(true);
    }

    public void HideProtectionArrow()
    {
        m_protectionArrow.SetActive(false);
    }

    private void ShowHealthArrow()
    {
        m_healthArrow.SetActive(true);        
    }

    public void HideHealthArrow()
    {
        m_healthArrow.SetActive(false);
    }

    private void ShowInvestmentArrow()
    {
        m_investmentArrow.SetActive(true);        
    }

    public void HideInvestmentArrow()
    {
        m_investmentArrow.SetActive(false);
    }

    #endregion

    public void setDecideShort()
    {
        // A foul restarts the lesson sequence. The counter goes to 0 and then to 1 below,
        // returning to the service lesson, and the player manager's service-played flag is
        // cleared.
        if(Train_playerManager.objTrain_playerManager.playerFoul == true)

        {
            correctTrainingShortCount=0;
            Train_playerManager.objTrain_playerManager.isTrainServicePlayed=false;
        }
        
            correctTrainingShortCount = correctTrainingShortCount + 1;

        switch (correctTrainingShortCount)
        {
            case 1:
            // After a foul, playerFoul is still true here because it is cleared only at the end of
            // this method. So a repeated service lesson skips the repositioning and the
            // instruction; only the first pass places the player to serve.
            if (Train_playerManager.objTrain_playerManager.playerFoul == false)
            {
                Debug.Log("player foul");
                switchTurn("Player",true,"right");
                playerInstruction(); //shor instruction
            }
            resetSwipe();
                    trainingService = true;
                    trainingSmash=false;
                    trainingLoft=false;
                    trainingProtection=false;
                    trainingHealth=false;
                    trainingInvestment=false;
                   Train_playerManager.objTrain_playerManager.shouldHealthSwipe=false;

                // Swipe lessons hide all three power buttons. Steps 4–6 enable them one at a time.
                disableAllPowerShorts();
                    break;
            case 2:
                    Debug.Log("Smash short started");
                resetSwipe();
                // Cleared at every step; it is not read.
                hasEnteredInTimeZone=false;
                
                            trainingSmash=true;
                            trainingService=false;
                            trainingLoft=false;
                   disableAllPowerShorts();
                    break;
            case 3:
                    Debug.Log("loft short started");
                // The shuttle trail is turned on from the loft lesson onward; no later step in
                // this method turns it off.
                Train_shuttleCockManager.objTrain_shuttleCockManager.enableTrailRenderer(true);
                          resetSwipe();
                     hasEnteredInTimeZone=false;
                     trainingLoft=true;
                      trainingSmash=false;
                      trainingService=false;
                      disableAllPowerShorts();
                     break;
            case 4:
                     Debug.Log("protection button started  ");
                      // Each power lesson shows its own button and the arrow pointing at it. The
                      // training flags are switched so playerInstruction shows the protection
                      // text.
                      Train_playerManager.objTrain_playerManager.enableProtectionbutton(true);
                      ShowProtectionArrow();
                      resetSwipe();
                       hasEnteredInTimeZone=false;
                       trainingLoft=false;
                       trainingSmash=false;
                       trainingService=false;

                     
                    trainingProtection=true;
                    trainingHealth=false;
                    break;
            case 5:
                       resetSwipe();
                       // The health lesson shows the AI's target, hides the player's and moves the
                       // shuttle for the player manager, which is also asked to expect a health
                       // swipe.
                       Train_AiManager.objTrain_AiManager.SetAITargetVisibility(true);
                       Train_playerManager.objTrain_playerManager.setShuttlePosition();
                       Train_playerManager.objTrain_playerManager.SetPlayerTargetVisibility(false);
                       Debug.Log(" health button started ");
                       Train_playerManager.objTrain_playerManager.shouldHealthSwipe=true;
                       Train_playerManager.objTrain_playerManager.EnableHeartButton(true);
                       ShowHealthArrow();
                       hasEnteredInTimeZone=false;

                     
                       trainingProtection=false;
                        trainingHealth=true;
                        Train_playerManager.objTrain_playerManager.isTrainProtectionTempVariable=false;
                        Train_AiManager.objTrain_AiManager.countOverFlow=false;
                        Train_playerManager.objTrain_playerManager.setShuttlePosition();

                        break;
            case 6:
                      resetSwipe();
                        hasEnteredInTimeZone=false;
                        Debug.Log("investment button  started ");
                          Train_playerManager.objTrain_playerManager.enableInvestmentButton(true);
                          // The heart button from the health lesson is hidden again when
                          // investment starts.
                          Train_playerManager.objTrain_playerManager.EnableHeartButton(false);
                          ShowInvestmentArrow();
                          trainingHealth=false;
                        trainingInvestment=true;
                      break;

                      case 7:


                      resetSwipe();
                          // Step 7 leaves training. playerInstruction now shows the closing text
                          // and schedules its removal, Update runs its one-time power reset, and
                          // the AI is allowed to hit again.
                          isTrainingMode=false;
                          istrainingClosed=true;

                          resetVariables();
                          Train_AiManager.objTrain_AiManager.isAIAbleToHit=true;
                        

                          playerInstruction(); 
                          
                          
                      break;


                      // Counter values above 7 change nothing here; only the foul flag below is
                      // cleared.
                      default:
                      break;



        }
        // Cleared after the step is chosen, so the next call sees only fouls recorded since this
        // one.
        Train_playerManager.objTrain_playerManager.playerFoul = false;
    }

    private void resetSwipe()
    {
        Train_playerManager.objTrain_playerManager.isRightSwipe = false;
        Train_playerManager.objTrain_playerManager.isLeftSwipe = false;

    }

    /// <summary>
    /// Used at Start and in the swipe lessons; resetVariables and setGameover hide the same buttons
    /// on their own.
    /// </summary>
    private void disableAllPowerShorts()
    {
        Train_playerManager.objTrain_playerManager.enableProtectionbutton(false);
        Train_playerManager.objTrain_playerManager.enableInvestmentButton(false);
        Train_playerManager.objTrain_playerManager.EnableHeartButton(false);

    }

    /// <summary>
    /// The checks run in order and each true flag overwrites the text, so when several flags are
    /// set the later one in the list wins. Once training has ended, the closing message replaces
    /// any lesson text, a training-complete analytics event is sent, and voiletText clears the text
    /// 6 seconds later.
    /// </summary>
    public void playerInstruction()
    {
        if(trainingService ==true)
        ToDo.text = "Swipe in diagonally opposite box to serve. For a good serve swipe when the slider is in green zone.";
        if(trainingSmash ==true)
        ToDo.text = "Swipe at the right time to play smash.";
        if(trainingLoft == true)
        ToDo.text = "Swipe at the right time to play good shot.";
        if(trainingProtection == true)
        ToDo.text = "Tap on the protection icon. It will guarantee the next point win.";
         if(trainingHealth == true)
        ToDo.text = "Tap on the Health icon to boost your skill by 10% for the current match.";
            if(trainingInvestment == true)
        ToDo.text = "Tap on the Investment icon to play powershot and dazzle your opponent.";
        

        if(isTrainingMode == false)
        {
            ToDo.text = "Perfect!!!\nYou have learned the tricks. Keep practicing to master them. All the Best!";
             Invoke("voiletText",6);
            DFAnalyticsManager.CustomEvent("Event_TrainingComplete");
            
        }
    }

    /// <summary>
    /// Called only through Invoke by name, so renaming it silently stops the text from clearing and
    /// the coach panel from hiding.
    /// </summary>
    void voiletText()
    {
        ToDo.text = string.Empty;
        DisableTrainCoachInstruction();
    }

    /// <summary>
    /// Shows the caller's failure message in the same text field the lesson instructions use.
    /// </summary>
    public void FailToSwipeInTrainingMode(string failPopUp)
    {
        ToDo.text = failPopUp;
    }

    /// <summary>
    /// Same overwrite order as playerInstruction. The investment success text matches the closing
    /// message shown at step 7.
    /// </summary>
    public void CorrectSwipeTraining()
    {
        if(trainingService ==true)
       ToDo.text="You are a quick learner!";
       if(trainingSmash == true)
       ToDo.text = "You nailed it!!";
         if(trainingLoft == true)
       ToDo.text = "That was Smart !!!";
         if(trainingProtection == true)
       ToDo.text="Bravo!!!";
         if(trainingHealth == true)
       ToDo.text="Bang On!!!\nNow swipe to play.";
          if(trainingInvestment == true)
       ToDo.text = "Perfect!!!\nYou have learned the tricks. Keep practicing to master them. All the Best!";
    }
    // Update is called once per frame
    void Update()
    {

        // After training, protectionButtonClicked runs every frame while isProtectionClicked stays
        // true. increaseScore clears that flag once a protected point has been scored.
        if(isTrainingMode == false)
        {
        if(Train_playerManager.objTrain_playerManager.isProtectionClicked)
        {
            Train_playerManager.objTrain_playerManager.protectionButtonClicked();
        }
        }


        // The service lesson is not listed, so its flight is never paused or made to jump here.
        if (trainingLoft == true || trainingInvestment == true || trainingSmash == true || trainingProtection == true || trainingHealth == true)
        {
            if (isTrainingMode == true)
            {
                float flightDuration = Train_shuttleCockManager.objTrain_shuttleCockManager.getFlightDuration();
                float elaspedTime = Train_shuttleCockManager.objTrain_shuttleCockManager.getElapsetime();

                // During the smash lesson the jump trigger fires once a third of the flight has
                // passed; with a 1.5 s flight that is after 0.5 s. It fires again every frame
                // after that point.
                if (elaspedTime > (flightDuration/3) && trainingSmash == true)
                {
                    Train_playerManager.objTrain_playerManager.playerAnimatorController.SetTrigger("canJump");
                    Train_playerManager.objTrain_playerManager.mPlayerJump = true;

                   Train_playerManager.objTrain_playerManager.hasJump=false;
                }

                

               // Other lessons pause the game once the shuttle is within 3.5 units of the player
               // and show the instruction. The health lesson shows the text without pausing.
               // Update keeps running while Time.timeScale is 0, and set1 and set3 in
               // Train_GameSetManager put it back to 1.
               if(!objTrain_GameManager.trainingSmash)
               {
                if (Vector3.Distance(Train_playerManager.objTrain_playerManager.transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 3.5f)
                {
                    playerInstruction();
                   if(!trainingHealth)
                    Time.timeScale = 0;
                }
               }

               // The smash lesson uses a 5-unit radius, so the pause comes while the shuttle is
               // farther from the player than in the other lessons.
               if(objTrain_GameManager.trainingSmash)
               {
                if (Vector3.Distance(Train_playerManager.objTrain_playerManager.transform.position, Train_shuttleCockManager.objTrain_shuttleCockManager.transform.position) < 5f)
                {
                    playerInstruction();
                    Time.timeScale = 0;
                }

               }
            }
        }


        // One-shot: runs on the first frame after step 7 sets istrainingClosed, then the second
        // flag blocks it.
        if(isTrainingClosedAssociatedVariable==false && istrainingClosed == true)
           {
           Train_playerManager.objTrain_playerManager.resetAllPowervalues();
            isTrainingClosedAssociatedVariable =true;
           }

    }



      /// <summary>
      /// Returns the player and AI managers to a neutral rally state: no pending shots, hits,
      /// jumps, lofts or triggers, and no foul, protection or investment in progress. The power
      /// buttons and shield are hidden. Called from Start and at step 7.
      /// </summary>
      public void resetVariables()
    {

        Train_playerManager.objTrain_playerManager.playerTakeShot = false;
        Train_AiManager.objTrain_AiManager.aITakeShot = false;

        Train_playerManager.objTrain_playerManager.AIAnimateTotarget = false;
        Train_AiManager.objTrain_AiManager.playerAnimateTotarget = false;

        Train_playerManager.objTrain_playerManager.isPlayerAbleToHit = false;
        Train_AiManager.objTrain_AiManager.isAIAbleToHit = false;

        Train_playerManager.objTrain_playerManager.mPlayerHitOut=false;
        Train_AiManager.objTrain_AiManager.mAIHitOut=false;

        Train_playerManager.objTrain_playerManager.mPlayerJump=false;
        Train_AiManager.objTrain_AiManager.mAIJump=false;

        Train_AiManager.objTrain_AiManager.mAIHitLoft=false;
        Train_playerManager.objTrain_playerManager.mPlayerHitLoft=false;
        Train_playerManager.objTrain_playerManager.ResetTriggers();
        Train_AiManager.objTrain_AiManager.ResetTriggers();


        Train_playerManager.objTrain_playerManager.isProtectionUsed=false;
        Train_playerManager.objTrain_playerManager.ResetCanHit();
        Train_AiManager.objTrain_AiManager.ResetCanHit();

        Train_playerManager.objTrain_playerManager.playerFoul = false;
        Train_playerManager.objTrain_playerManager.serviceOnInvestment = false;

       Train_playerManager.objTrain_playerManager.isAutoServiceForTrailRenderer=false;

       Train_playerManager.objTrain_playerManager.enableShieldOnPlayer(false);
       Train_playerManager.objTrain_playerManager.enableInvestmentButton(false);
       Train_playerManager.objTrain_playerManager.enableProtectionbutton(false);
       Train_playerManager.objTrain_playerManager.EnableHeartButton(false);
       Train_playerManager.objTrain_playerManager.enableShieldOnPlayer(false);

        Train_playerManager.objTrain_playerManager.restricProtectionForPlayer = false;

         Train_playerManager.objTrain_playerManager.isInvestmentRunning=false;

        Train_playerManager.objTrain_playerManager.isPlayerLeftShuttleOnService = false;

    }










    //**************** Switch turns of server and receiver in the game ****************//
    public void switchTurn(string playerName, bool service, string side)
    {
        // Targets and the shuttle are hidden before anyone is moved. The serve banner names
        // whoever serves.
        setBothTargetVisibleOff();
        Train_shuttleCockManager.objTrain_shuttleCockManager.EnableShuttleVisibility(false);


        Train_UIGameManager.objTrain_UIGameManager.ShowServeText(playerName);
            /** This is for player serve short **/
            if (playerName == "Player")
            {

                    enableSide = !enableSide;

                    //to manage the sides of the court based on the score to start the World//
                    if (PlayerScore % 2 == 0)
                    {
                        // The side comes from the server's score parity and replaces the side
                        // argument: PlayerScore 4 gives right, 3 gives left.
                        side = "right";
                        StandingSide="Right";
                    }
                    else
                    {
                        side = "left";
                        StandingSide="Left";
                    }

                    // service true means the player serves and the AI receives; false swaps the
                    // two roles.
                    Train_playerManager.objTrain_playerManager.isPlayerServing = service;
                    Train_AiManager.objTrain_AiManager.isAIServing = !service;

                    // Standing right means swiping and aiming left, and the reverse for left, so
                    // the serve crosses diagonally.
                    if (side == "right")
                    {

                        shouldSwipe="Left";

                        Train_playerManager.objTrain_playerManager.playerStandingSide = "right";

                        Train_playerManager.objTrain_playerManager.setPlayerPosition(false);

                        Train_AiManager.objTrain_AiManager.setAIPosition(true);

                        Train_playerManager.objTrain_playerManager.setTargetPosition("Left");
                    }
                    else if (side == "left")
                    {
                     shouldSwipe="Right";
                        Train_playerManager.objTrain_playerManager.playerStandingSide = "left";
                        Train_playerManager.objTrain_playerManager.setPlayerPosition(true);
                        Train_AiManager.objTrain_AiManager.setAIPosition(false);
                        Train_playerManager.objTrain_playerManager.setTargetPosition("Right");
                    }

                // The if guards only the setShuttlePosition call. In the health lesson,
                // setDecideShort positions the shuttle itself, while the highlight lines below
                // still run.
                if(!trainingHealth)

                    Train_playerManager.objTrain_playerManager.setShuttlePosition();

                    // The server's score text is tinted and the serving icon shown; the receiver's
                    // text goes white and its icon is hidden.
                    mPlayerScoreText.color = new Color(1.0f, 0.7294118f, 0.0f, 1);
                    m_playerServingShuttle.SetActive(true);

                    mAIScoreText.color = Color.white;
                    m_aiServingShuttle.SetActive(false);
                }


            /** This is for AI serve short **/
            if (playerName == "AI")
            {

                    enableSide = !enableSide;

                //to manage the sides of the court based on the score to start the World//
                if (AIScore % 2 == 0)
                    {
                        // AI serve: even AIScore gives left. For example, AIScore 0 puts the AI on
                        // the left, the player on the right and the AI's target at "ServiceRight".
                        side = "left";
                    }
                    else
                    {
                        side = "right";
                    }

                    Train_AiManager.objTrain_AiManager.isAIServing = service;
                    Train_playerManager.objTrain_playerManager.isPlayerServing = !service;

                    if (side == "right")
                    {
                        Train_playerManager.objTrain_playerManager.playerStandingSide = "left";
                        Train_AiManager.objTrain_AiManager.setAIPosition(false);
                        Train_playerManager.objTrain_playerManager.setPlayerPosition(false);
                        Train_AiManager.objTrain_AiManager.setTargetPosition("ServiceLeft");
                    }
                    else if (side == "left")
                    {
                        Train_playerManager.objTrain_playerManager.playerStandingSide = "right";
                        Train_AiManager.objTrain_AiManager.setAIPosition(true);
                        Train_playerManager.objTrain_playerManager.setPlayerPosition(true);
                        Train_AiManager.objTrain_AiManager.setTargetPosition("ServiceRight");
                    }

                    Train_AiManager.objTrain_AiManager.setShuttlePosition();

                    mAIScoreText.color = new Color(1.0f, 0.7294118f, 0.0f, 1);
                    m_aiServingShuttle.SetActive(true);

                    mPlayerScoreText.color = Color.white;
                    m_playerServingShuttle.SetActive(false);
                }

        // Power buttons are offered at each turn only after training. The shield is removed and
        // the protection restriction lifted at every turn.
        if(isTrainingMode==false)
        {
           Train_playerManager.objTrain_playerManager.enableInvestmentButton(true);
           Train_playerManager.objTrain_playerManager.enableProtectionbutton(true);
           Train_playerManager.objTrain_playerManager.EnableHeartButton(true);
        }
            Train_playerManager.objTrain_playerManager.enableShieldOnPlayer(false);

        Train_shuttleCockManager.objTrain_shuttleCockManager.SetTrailRendererColor("White");
            Train_playerManager.objTrain_playerManager.restricProtectionForPlayer = false;
    }




    //**************** to Increase the Score for Player and AI ****************//
    public void increaseScore(string pName)
    {
        // pName must be "Player" or "AI". Any other value changes no score but still runs the
        // protection check below.
        if (pName == "Player")
        {
            followPlayer = true;
            followAI = false;

            PlayerScore++;

            // set1 writes the single score text. set3 writes the text for the set in play, chosen
            // by currentSet 0–2.
            if (setType == "set1")
            {
                //display Player score
                playerScoreText.text = PlayerScore.ToString();
            }
            if (setType == "set3")
            {
                //display Player score
                if (currentSet == 0)
                {
                    playerScoreFirstTextSet3.text = PlayerScore.ToString();
                }
                if (currentSet == 1)
                {
                    playerScoreSecondTextSet3.text = PlayerScore.ToString();
                }
                if (currentSet == 2)
                {
                    playerScoreThirdTextSet3.text = PlayerScore.ToString();
                }
            }

            // The fault animation plays when the point came from a player foul, whichever side is
            // credited.
            if (Train_playerManager.objTrain_playerManager.playerFoul)
            {
                //play Fault Anim
               Train_UIGameManager.objTrain_UIGameManager.ShowFaultAnim("FAULT");
            }

            Train_UIGameManager.objTrain_UIGameManager.ShowGameScoreAnim();

            // Runs after the text update, so the winning point is on the board before any win
            // handling.
            CalculateScore();

        }
        if (pName == "AI")
        {
            followPlayer = false;
            followAI = true;

            AIScore++;

            if (setType == "set1")
            {
                //Display AI Score
                AIScoreText.text = AIScore.ToString();
            }
            if (setType == "set3")
            {
                if (currentSet == 0)
                {
                    AIScoreFirstTextSet3.text = AIScore.ToString();
                }
                if (currentSet == 1)
                {
                    AIScoreSecondTextSet3.text = AIScore.ToString();
                }
                if (currentSet == 2)
                {
                    AIScoreThirdTextSet3.text = AIScore.ToString();
                }
            }

            if (Train_playerManager.objTrain_playerManager.playerFoul)
            {
                //play Fault Anim
                 Train_UIGameManager.objTrain_UIGameManager.ShowFaultAnim("FAULT");
            }

            Train_UIGameManager.objTrain_UIGameManager.ShowGameScoreAnim();

            CalculateScore();
        }

        //check for protection for player
        if (Train_playerManager.objTrain_playerManager.isProtectionUsed)
        {
            Train_playerManager.objTrain_playerManager.isProtectionClicked = false;
            if (isTrainingMode == false)
            {
                Train_playerManager.objTrain_playerManager.onProtectionUseComplete();
            }
        }

    }






    //to set the scoretype , to record the score of each set
    public void setValuesOverSet(string set, Train_GameSetManager.PointGame pointsGame)
    {
        // Only "set1" is acted on. Other values leave setType, maxGameScore and setPoints
        // unchanged.
        if (set == "set1")
        {
            setType = "set1";
            getGameSetValues(pointsGame);
        }
    }

    //this funciton will run the game as per the parameters selected
    private void getGameSetValues(Train_GameSetManager.PointGame pointsGame)
    {
        // A PointGame value matching neither branch leaves the limits as they were.
        if (pointsGame == Train_GameSetManager.PointGame.Eleven)
        {
            maxGameScore = 999;
            setPoints = 950;
        }
        if (pointsGame == Train_GameSetManager.PointGame.TwentyOne)
        {
            maxGameScore = 29;
            setPoints = 21;
        }
    }
    //**************** Calculate the Score to choose the Winner ****************//
    public void CalculateScore()
    {
        // The gap is absolute so both branches can test a two-point lead.
        ScoreDiff = Mathf.Abs(AIScore - PlayerScore);

        if (PlayerScore > AIScore)
        {
            // With TwentyOne (29/21): 21–19 wins because AI is below 20. 21–20 does not, 22–20
            // wins on the two-point gap, and 30–29 wins by passing 29. A tie fails both branches,
            // since each needs a strict lead.
            if (PlayerScore > maxGameScore || (PlayerScore > setPoints && ScoreDiff == 2) || (PlayerScore == setPoints && AIScore < setPoints - 1))
            {
                Train_UIGameManager.objTrain_UIGameManager.UpdateWinnerText("Player Wins");
                // Scores are stored at the finished set's index before currentSet moves to the
                // next set.
                playerScoreArray[currentSet] = PlayerScore;
                AIScoreArray[currentSet] = AIScore;
                currentSet = currentSet + 1;
                playerwinCount = playerwinCount + 1;

                if (setType == "set3")
                {
                    Invoke("checkCurrentSet", 5);
                    
                }

                if (setType == "set3")
                {
                    // The scores go to 0 for the next set before checkSetsComplete decides whether
                    // the match is over. resetScore also clears the win flags, and the zeroed
                    // scores keep the AI branch below from firing for the same point.
                    resetScore();
                    checkSetsComplete();
                }

                if (setType == "set1")
                {
                    // In a one-set game the first set win ends the match: win animation,
                    // fireworks, and the game-over screen after setGameovertiming.
                    Train_playerManager.objTrain_playerManager.playerAnimatorController.SetTrigger("canFinalWin");
                    if (AudioManager.Instance)
                    {
                        AudioManager.Instance.PlayAudio(GameSounds.FireworksSound);
                    }
                    Invoke("setGameover", setGameovertiming);

                    isPlayerWin = true;
                    isAIWin = false;
                }
            }
        }



        // Mirror of the player branch, with the same limits and two-point rule.
        if (AIScore > PlayerScore)
        {
            if (AIScore > maxGameScore || (AIScore > setPoints && ScoreDiff == 2) || (AIScore == setPoints && PlayerScore < setPoints - 1))
            {
                //get ai score
                Train_UIGameManager.objTrain_UIGameManager.UpdateWinnerText("AI Wins");
                AIScoreArray[currentSet] = AIScore;
                playerScoreArray[currentSet] = PlayerScore;
                currentSet = currentSet + 1;
                AIWinCount = AIWinCount + 1;

                // Tested after currentSet has advanced: it holds after the first set (1 + 1 < 3)
                // and fails after the second (2 + 1).
                if (setType == "set3" && (currentSet + 1) < 3)
                {
                    Invoke("checkCurrentSet", 5);
                    
                }


                if (setType == "set3")
                {
                    resetScore();
                    checkSetsComplete();
                }

                if (setType == "set1")
                {
                    Train_AiManager.objTrain_AiManager.AIAnimatorController.SetTrigger("canFinalWin");
                    if (AudioManager.Instance)
                    {
                        AudioManager.Instance.PlayAudio(GameSounds.FireworksSound);

                    }
                    Invoke("setGameover", setGameovertiming);
                    isPlayerWin = false;
                    isAIWin = true;

                }
            }
        }
    }
    /// <summary>
    /// Reached only through Invoke by name. Power buttons and the shield are hidden before the
    /// game-over UI is shown.
    /// </summary>
    void setGameover()
    {
        Train_playerManager.objTrain_playerManager.enableInvestmentButton(false);
        Train_playerManager.objTrain_playerManager.enableProtectionbutton(false);
        Train_playerManager.objTrain_playerManager.EnableHeartButton(false);
        Train_playerManager.objTrain_playerManager.enableShieldOnPlayer(false);
        Train_UIGameManager.objTrain_UIGameManager.ShowGameOver();
        Train_playerManager.objTrain_playerManager.restricProtectionForPlayer = false;


    }
    /// <summary>
    /// Best of three: the first side to two set wins gets the win flags, the final animation and
    /// the delayed game-over screen.
    /// </summary>
    void checkSetsComplete()
    {
        if (playerwinCount >= 2)
        {
            isPlayerWin = true;
            isAIWin = false;
            if (setType == "set3")
            {
                isSetOver = true;
            }
            Train_playerManager.objTrain_playerManager.playerAnimatorController.SetTrigger("canFinalWin");
            if (AudioManager.Instance)
            {
                AudioManager.Instance.PlayAudio(GameSounds.FireworksSound);
            }
            Invoke("setGameover", setGameovertiming);
        }
        if (AIWinCount >= 2)
        {
            isPlayerWin = false;
            isAIWin = true;
            if (setType == "set3")
            {
                isSetOver = true;
            }
            Train_AiManager.objTrain_AiManager.AIAnimatorController.SetTrigger("canFinalWin");
            if (AudioManager.Instance)
            {
                AudioManager.Instance.PlayAudio(GameSounds.FireworksSound);
            }
            Invoke("setGameover", setGameovertiming);
        }

    }

    void checkCurrentSet()
    {
        // Runs 5 seconds after a set ends. The set scores stay on the board: nothing hides them.
    }
    /// <summary>
    /// Clears the scores and both win flags; the score texts keep showing the last values.
    /// </summary>
    void resetScore()
    {
        PlayerScore = 0;
        AIScore = 0;
        isAIWin= isPlayerWin = false;

    }

    /// <summary>
    /// switchTurn calls this first, so only the targets set for the new turn are shown.
    /// </summary>
    public void setBothTargetVisibleOff()
    {
        Train_AiManager.objTrain_AiManager.SetAITargetVisibility(false);
        Train_playerManager.objTrain_playerManager.SetPlayerTargetVisibility(false);
    }

    void DisableTrainCoachInstruction()
     {
         TrainCoachInstruction.SetActive(false);
     }
    
}
