/*
 * Keeps score for a player-versus-AI rally match, in either a single-set or a best-of-three mode,
 * and drives each serve. GameSetManager picks the mode through setValuesOverSet, which fixes the
 * target and cap scores. Each point goes through increaseScore, which updates the label for the
 * current set and calls CalculateScore to detect a set win. SwitchTurn places both sides by score
 * parity before each serve and raises game, match or tournament point banners. A set win stores
 * that set's score. It then either ends the match with a delayed setGameover or, in three-set
 * mode, resets to 0-0 until one side holds two sets.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GamePlayManager : MonoBehaviour {

   /// <summary>
   /// Set in Awake to the running instance. GameSetManager reaches the manager through it, so it is
   /// only usable after this object has woken.
   /// </summary>
   public static GamePlayManager objGamePlayManager;
   private bool enableSide;
   public enum PlayerType { Player, Oppenent };
   public Text playerScoreText;
   public Text playerScoreFirstTextSet3;
   public Text playerScoreSecondTextSet3;
   public Text playerScoreThirdTextSet3;
   public Text AIScoreText;
   public Text AIScoreFirstTextSet3;
   public Text AIScoreSecondTextSet3;
   public Text AIScoreThirdTextSet3;
   public int PlayerScore = 0;
   public int AIScore = 0;
   /// <summary>
   /// Absolute point gap between the two sides. It is recomputed at the top of GamePointPopUp,
   /// SetPointPopUp and CalculateScore before any use.
   /// </summary>
   int ScoreDiff;
   public bool followPlayer;
   public bool followAI;
   public GameObject indoorCourt;
   public enum ServiceSide { Right, Left };

   public bool isPlayerWin, isAIWin;
   /// <summary>
   /// Both come from getGameSetValues: setPoints is the target (11 or 21) and maxGameScore the cap
   /// (19 or 29). Until setValuesOverSet runs, both are 0.
   /// </summary>
   int maxGameScore, setPoints;
   /// <summary>
   /// Sets won by each side. CalculateScore increments them, and checkSetsComplete ends a three-set
   /// match once either reaches 2.
   /// </summary>
   public int playerwinCount, AIWinCount;
   /// <summary>
   /// Zero-based index of the set in play. It advances on every set win, indexes the score arrays
   /// and picks which three-set label increaseScore writes.
   /// </summary>
   public int currentSet;
   /// <summary>
   /// Holds "set1" or "set3" once setValuesOverSet runs and is null before that. Every mode branch
   /// compares against these exact strings.
   /// </summary>
   public string setType;
   public Text mPlayerScoreText;
   public Text mAIScoreText;
   /// <summary>
   /// Banner that receives the GAME POINT, MATCH POINT, TOURNAMENT POINT and CHAMPIONSHIP POINT
   /// labels from the popup methods.
   /// </summary>
   public ScoreTextAnimation GameOrSetPoint;
   /// <summary>
   /// Serving markers: SwitchTurn turns on the server's marker and turns off the other one.
   /// </summary>
   [SerializeField]
   private GameObject m_playerServingShuttle, m_aiServingShuttle;
   /// <summary>
   /// Becomes true only in three-set mode when a side reaches two sets. Nothing here sets it back
   /// to false.
   /// </summary>
   public bool isSetOver;

   //----for getting players real score
   public int[] playerScoreArray = new int[3];
   /// <summary>
   /// Slot n holds set n's final score, written by CalculateScore before currentSet advances. Slots
   /// of unplayed sets keep their default 0, so they add nothing to the totals.
   /// </summary>
   public int[] AIScoreArray = new int[3];

   private Color outerCourtColor, innerCourtColor;

   /// <summary>
   /// Seconds from a match win until setGameover runs, used for every Invoke of it.
   /// </summary>
   float setGameovertiming = 7.5f;

   public enum LastShotPlayed
   {
      None,
      Player,
      AI
   };

    public GameObject mOuterCourt;
    public GameObject mInnerCourt;

    /// <summary>
    /// Which side hit last. Awake and resetVariables put it back to None.
    /// </summary>
    public LastShotPlayed m_lastShotPlayedBy;

   public int PlayerSetWinCount
   {
      get { return playerwinCount; }
   }

   public int AISetWinCount
   {
      get { return AIWinCount; }
   }

   /// <summary>
   /// The live score of the set being played. In three-set mode, once the match is over, the
   /// stored score of its last set.
   /// </summary>
   public int CurrentPlayerSetScore
   {
      get 
      {
         // resetScore has already zeroed the live scores by the time checkSetsComplete raises a
         // win flag, so a finished match reads the stored slot of its last set instead. For
         // example, a 2-0 match leaves currentSet at 2 and reads slot 1.
         if(setType == "set1")
            return PlayerScore; 
         else
            return isPlayerWin || isAIWin ? playerScoreArray[currentSet - 1] : PlayerScore;
      }
   }

   public int CurrentAISetScore
   {
      get 
      {
         if(setType == "set1")
            return AIScore;
         else
            return isPlayerWin || isAIWin ? AIScoreArray[currentSet - 1] : AIScore; 
      }
   }

   public int TotalPlayerScores
    {
        get 
        {
            // In three-set mode the sum spans all three slots, so a 21-15, 18-21, 21-19 match
            // gives 60. Only finished sets are counted, because the live set's points are stored
            // only when that set ends.
            if (setType == "set1")
                return PlayerScore;
            else
                return playerScoreArray [0] + playerScoreArray [1] + playerScoreArray [2];
        }
    }

   public int TotalAIScores
   {
       get 
       {
            if (setType == "set1")
                return AIScore;
            else
                return AIScoreArray [0] + AIScoreArray [1] + AIScoreArray [2];
        }
   }

    #region Unity Game Loop Functions
    void Awake()
    {
        // Awake runs before any Start in the scene, so GameSetManager.Start can already call
        // setValuesOverSet through this reference.
        objGamePlayManager = this;
        // Initializing the current last shot played to none
        m_lastShotPlayedBy = LastShotPlayed.None;
    }

   /// <summary>
   /// Clears rally state, then hands the first serve to the player. If GameSetManager.Start has not
   /// yet run, setType is still null and SwitchTurn raises no banner on this serve.
   /// </summary>
   void Start () {
      isPlayerWin = false;
      isAIWin = false;
         resetVariables ();
         SwitchTurn (PlayerType.Player, true, ServiceSide.Right);
         // Outdoor courts and any Championship game get one colour pair. Indoor2 and every other
         // court type get a second pair, and with no GameConfig the first pair is used.
         if (GameConfig.Instance) {
            if (GameConfig.Instance.GameCourtType == GameConfig.CourtType.Outdoor || GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                  outerCourtColor = new Color (67.0f / 255.0f, 198.0f / 255.0f, 139.0f / 255.0f);
                  innerCourtColor = new Color (0.0f, 126.0f / 255.0f, 1.0f);
            }
            else if (GameConfig.Instance.GameCourtType == GameConfig.CourtType.Indoor2) {
                  outerCourtColor = new Color(0.0f, 144.0f / 255.0f, 144.0f / 255.0f);
                  innerCourtColor = new Color(165.0f / 255.0f, 207.0f / 255.0f, 79.0f / 255.0f);
            }
            else {
                  outerCourtColor = new Color(0.0f, 144.0f / 255.0f, 144.0f / 255.0f);
                  innerCourtColor = new Color(165.0f / 255.0f, 207.0f / 255.0f, 79.0f / 255.0f);
            }

            
         } else {
            outerCourtColor = new Color (67.0f / 255.0f, 198.0f / 255.0f, 139.0f / 255.0f);
            innerCourtColor = new Color (0.0f, 126.0f / 255.0f, 1.0f);
         }

         mOuterCourt.GetComponent<Renderer> ().material.color = outerCourtColor;
         mInnerCourt.GetComponent<Renderer> ().material.color = innerCourtColor;

         if (InstructionHandler.Instance) {
            InstructionHandler.Instance.ShowCoachmark (CoachmarkLocation.QMChampionshipGamePlay);
         }

      if (AudioManager.Instance) {
         AudioManager.Instance.PlayAudio (GameSounds.CrowdNoiseSound);
      }

   }

   /// <summary>
   /// Dominating means winning the live set by more than 5, or the stored three-set totals by more
   /// than 15: 21-15 counts, 21-16 does not.
   /// </summary>
   public bool DidPlayerDominate() {
      if (setType == "set1") {
         return PlayerScore > AIScore + 5;
      } else {
         return TotalPlayerScores > TotalAIScores + 15;
      }
   }
    
   void Update() {
         // protectionButtonClicked runs on every frame while isProtectionClicked stays set. In
         // this class only increaseScore clears that flag, once isProtectionUsed is true.
         if (PlayerManager.objPlayerManager.isProtectionClicked) {
            PlayerManager.objPlayerManager.protectionButtonClicked ();
         }

         // Unity also reports the Android back button as Escape. Either one only backs out of the
         // instruction overlay while it is active.
         if (Input.GetKeyDown (KeyCode.Escape)) {
            if (InstructionHandler.Instance && InstructionHandler.Instance.gameObject.activeInHierarchy) {
               InstructionHandler.Instance.OnBackClicked ();
            }
         }

      }

      /// <summary>
      /// Clears every per-rally flag on both PlayerManager and AIManager and hides the investment,
      /// protection and heart buttons and the shield. Start calls SwitchTurn right after this,
      /// which turns the three buttons back on.
      /// </summary>
      public void resetVariables() {
          PlayerManager.objPlayerManager.playerTakeShot = false;
          AIManager.objAIManager.aITakeShot = false;
          PlayerManager.objPlayerManager.AIAnimateTotarget = false;
          AIManager.objAIManager.playerAnimateTotarget = false;
          PlayerManager.objPlayerManager.isPlayerAbleToHit = false;
          AIManager.objAIManager.isAIAbleToHit = false;
          PlayerManager.objPlayerManager.mPlayerHitOut = false;
          AIManager.objAIManager.mAIHitOut = false;
          PlayerManager.objPlayerManager.mPlayerJump = false;
          AIManager.objAIManager.mAIJump = false;
          AIManager.objAIManager.mAIHitLoft = false;
          PlayerManager.objPlayerManager.mPlayerHitLoft = false;

          PlayerManager.objPlayerManager.ResetTriggers();
          AIManager.objAIManager.ResetTriggers();

          PlayerManager.objPlayerManager.isProtectionUsed = false;

          PlayerManager.objPlayerManager.ResetCanHit();
          AIManager.objAIManager.ResetCanHit();
          PlayerManager.objPlayerManager.playerFoul = false;

          AIManager.objAIManager.countShotOnProtection = 0;

          PlayerManager.objPlayerManager.serviceOnInvestment = false;
          PlayerManager.objPlayerManager.isAutoServiceForTrailRenderer = false;
          PlayerManager.objPlayerManager.enableShieldOnPlayer(false);
          PlayerManager.objPlayerManager.restricProtectionForPlayer = false;
          PlayerManager.objPlayerManager.enableInvestmentButton(false);
          PlayerManager.objPlayerManager.enableProtectionbutton(false);
          PlayerManager.objPlayerManager.EnableHeartButton(false);
          PlayerManager.objPlayerManager.enableShieldOnPlayer(false);

         // Resetting the last shot played flag to none
         objGamePlayManager.m_lastShotPlayedBy = LastShotPlayed.None;

         PlayerManager.objPlayerManager.isPlayerLeftShuttleOnService = false;
      }

      /// <summary>
      /// Prepares one serve: hides aim markers and the shuttle, shows the serve text, places both
      /// sides and marks the server on the scoreboard. It then re-enables the power buttons and
      /// raises banners for the current mode.
      /// </summary>
      public void SwitchTurn(PlayerType playerName, bool service, ServiceSide side) {
         setBothTargetVisibleOff ();

         ShuttlecockManager.objShuttlecockManager.EnableShuttleVisibility(false);         
         UIGameManager.objUIGameManager.ShowServeText(playerName);
         
         if (playerName == PlayerType.Player) {
            enableSide = !enableSide;

            // The side argument is overwritten here. The player serves from the right on an even
            // score and from the left on an odd one, so at 3 points the player stands left.
            if (PlayerScore % 2 == 0) {
                  side = ServiceSide.Right;
            } else {
                  side = ServiceSide.Left;
            }

            // The service flag goes to the named side and its negation to the other, so passing
            // false with Player flags the AI as server.
            PlayerManager.objPlayerManager.isPlayerServing = service;
            AIManager.objAIManager.isAIServing = !service;

            if (side == ServiceSide.Right) {
               PlayerManager.objPlayerManager.playerStandingSide = ServiceSide.Right;
               PlayerManager.objPlayerManager.setPlayerPosition (false);
               AIManager.objAIManager.setAIPosition (true);
            
            } else if (side == ServiceSide.Left) {
               PlayerManager.objPlayerManager.playerStandingSide = ServiceSide.Left;
               PlayerManager.objPlayerManager.setPlayerPosition (true);
               AIManager.objAIManager.setAIPosition (false);
            }

            PlayerManager.objPlayerManager.setShuttlePosition ();
            // The server's score text gets the highlight colour and the receiver's goes white.
            mPlayerScoreText.color = new Color(255 / 255.0f, 186 / 255.0f, 0 / 255.0f, 1);
            m_playerServingShuttle.SetActive(true);
            mAIScoreText.color = Color.white;
            m_aiServingShuttle.SetActive(false);
        } else if (playerName == PlayerType.Oppenent) {
            enableSide = !enableSide;
            
            // For the AI the parity maps the other way: an even AI score gives Left and an odd one
            // gives Right, and the player takes the opposite named side. For example, with the AI
            // at 4 the side is Left, so the player stands Right and the AI aims for ServiceRight.
            if (AIScore % 2 == 0) {
                  side = ServiceSide.Left;
            } else {
                  side = ServiceSide.Right;
            }            

            AIManager.objAIManager.isAIServing = service;
            PlayerManager.objPlayerManager.isPlayerServing = !service;


            if (side == ServiceSide.Right) {
               PlayerManager.objPlayerManager.playerStandingSide = ServiceSide.Left;

               AIManager.objAIManager.setAIPosition (false);
               PlayerManager.objPlayerManager.setPlayerPosition(false);
               AIManager.objAIManager.SetTargetPosition ("ServiceLeft");
            
            } else if (side == ServiceSide.Left) {
               AIManager.objAIManager.setAIPosition (true);
               PlayerManager.objPlayerManager.playerStandingSide = ServiceSide.Right;
               PlayerManager.objPlayerManager.setPlayerPosition (true);
               AIManager.objAIManager.SetTargetPosition ("ServiceRight");
            }

            AIManager.objAIManager.setShuttlePosition();
            mAIScoreText.color = new Color(255 / 255.0f, 186 / 255.0f, 0 / 255.0f, 1);
            m_aiServingShuttle.SetActive(true);
            mPlayerScoreText.color = Color.white;
            m_playerServingShuttle.SetActive(false);
        }

         // These calls undo what resetVariables turned off, leaving the power buttons usable for
         // the new rally.
         PlayerManager.objPlayerManager.enableInvestmentButton (true);
         PlayerManager.objPlayerManager.enableProtectionbutton (true);
         PlayerManager.objPlayerManager.EnableHeartButton (true);
         PlayerManager.objPlayerManager.restricProtectionForPlayer = false;
         PlayerManager.objPlayerManager.enableShieldOnPlayer (false);
         ShuttlecockManager.objShuttlecockManager.SetTrailRendererColor("White");
         // Single-set mode only checks match point. Three-set mode runs both popup methods, and
         // both may start a banner in the same call.
         if (setType == "set1") {
            GamePointPopUp ();
         }

         if (setType == "set3") {
            GamePointPopUp ();
            SetPointPopUp ();
         }


      }

      /// <summary>
      /// pName must be exactly "Player" or "AI". Any other string scores nothing but still runs the
      /// protection reset at the end.
      /// </summary>
      public void increaseScore(string pName) {
         if (pName == "Player") {
            followPlayer = true;
            followAI = false;
            // The label written depends on mode and set. In single-set mode the one label is
            // written; in three-set mode currentSet 0, 1 or 2 picks the first, second or third
            // label, and any higher index updates none.
            PlayerScore++;
            if (setType == "set1") {
               playerScoreText.text = PlayerScore.ToString();
            }

            if (setType == "set3") {
               if (currentSet == 0) {
                  playerScoreFirstTextSet3.text = PlayerScore.ToString ();
               }
               if (currentSet == 1) {
                  playerScoreSecondTextSet3.text = PlayerScore.ToString ();
               }
               if (currentSet == 2) {
                  playerScoreThirdTextSet3.text = PlayerScore.ToString ();
               }
            }
            // Both branches check the player's foul flag, so a point won by either side after a
            // player foul shows the FAULT animation.
            if (PlayerManager.objPlayerManager.playerFoul) {
               UIGameManager.objUIGameManager.ShowFaultAnim("FAULT");
            }
            UIGameManager.objUIGameManager.ShowGameScoreAnim();
            // CalculateScore runs after the label update, so a set-winning point is shown before
            // the score resets to 0-0 in three-set mode.
            CalculateScore();
         }
         if (pName == "AI") {
            followPlayer = false;
            followAI = true;

            AIScore++;
            if (setType == "set1") {
               AIScoreText.text = AIScore.ToString();
            }
            if (setType == "set3") {
               if (currentSet == 0) {
                  AIScoreFirstTextSet3.text = AIScore.ToString ();
               }
               if (currentSet == 1) {
                  AIScoreSecondTextSet3.text = AIScore.ToString ();
               }
               if (currentSet == 2) {
                  AIScoreThirdTextSet3.text = AIScore.ToString ();
               }
            }
            if (PlayerManager.objPlayerManager.playerFoul) {
               UIGameManager.objUIGameManager.ShowFaultAnim("FAULT");
            }
            UIGameManager.objUIGameManager.ShowGameScoreAnim();
            CalculateScore();
         }
         // Runs for any pName: once protection has been used, both protection flags are cleared
         // and completion is reported.
         if (PlayerManager.objPlayerManager.isProtectionUsed == true) {
            PlayerManager.objPlayerManager.isProtectionUsed = false;
            PlayerManager.objPlayerManager.isProtectionClicked = false;
            PlayerManager.objPlayerManager.onProtectionUseComplete ();
         }
      }

      /// <summary>
      /// Raises a banner when the leader is one point from the target, or at or past it with any
      /// lead. With 21 points, 20-18 and 22-21 qualify and 20-20 does not. In three-set mode the
      /// label is always GAME POINT.
      /// </summary>
      public void GamePointPopUp() {
         ScoreDiff = Mathf.Abs(AIScore - PlayerScore);
         if (setType == "set1") {
            //only applicable to 11 points or 21 points
            if ((PlayerScore == setPoints - 1 && PlayerScore > AIScore) || (PlayerScore > AIScore && PlayerScore >= setPoints && Mathf.Abs(AIScore - PlayerScore) >= 1)) {
               // Label choice: QuickMatch shows MATCH POINT. Championship shows MATCH POINT,
               // except when ChampionshipMatchNumber is 2; then CurrentTournamentID 9 gives
               // CHAMPIONSHIP POINT and any other ID gives TOURNAMENT POINT. Other game types, or
               // no GameConfig, show nothing.
               if (GameConfig.Instance) {
                  if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch) {
                     GameOrSetPoint.StartAnimation("MATCH POINT");
                  } else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {                     
                     if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                       if (GameConfig.Instance.CurrentTournamentID == 9) {
                            GameOrSetPoint.StartAnimation("CHAMPIONSHIP POINT");
                        }
                        else {
                            GameOrSetPoint.StartAnimation("TOURNAMENT POINT");
                        }                        
                     }
                     else {
                        GameOrSetPoint.StartAnimation("MATCH POINT");
                     }
                  }
               }
            }
            else if ((AIScore == setPoints - 1 && AIScore > PlayerScore) || (AIScore > PlayerScore && AIScore >= setPoints && Mathf.Abs(AIScore - PlayerScore) >= 1)) {
               if (GameConfig.Instance) {
                  if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch) {
                     GameOrSetPoint.StartAnimation("MATCH POINT");
                  }
                  else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                     if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                        if (GameConfig.Instance.CurrentTournamentID == 9) {
                            GameOrSetPoint.StartAnimation("CHAMPIONSHIP POINT");
                        }
                        else {
                            GameOrSetPoint.StartAnimation("TOURNAMENT POINT");
                        }
                     }
                     else {
                        GameOrSetPoint.StartAnimation("MATCH POINT");
                     }
                  }
               }

            }
         }
         if (setType == "set3") {
            if ((PlayerScore == setPoints - 1 && PlayerScore > AIScore) || (PlayerScore > AIScore && PlayerScore >= setPoints && Mathf.Abs(AIScore - PlayerScore) >= 1)) {
               GameOrSetPoint.StartAnimation("GAME POINT");
            }
            else if ((AIScore == setPoints - 1 && AIScore > PlayerScore) || (AIScore > PlayerScore && AIScore >= setPoints && Mathf.Abs(AIScore - PlayerScore) >= 1)) {
               GameOrSetPoint.StartAnimation("GAME POINT");
            }
         }
      }

      /// <summary>
      /// Called from SwitchTurn in three-set mode, where three checks run in order and each can
      /// start a banner. The first fires on a one-point gap at setPoints-1 or maxGameScore-1. The
      /// second fires on a lead near or past the target once the set count is uneven, and the third
      /// does the same in a third set at 1-1.
      /// </summary>
      public void SetPointPopUp() {
         ScoreDiff = Mathf.Abs(AIScore - PlayerScore);
         if ((setType == "set1") || (setType == "set3")) {
            // Either side at 10 or 18 (11 points), or at 20 or 28 (21 points), with a one-point
            // gap gives GAME POINT, whoever leads.
            if ((PlayerScore == maxGameScore - 1 && ScoreDiff == 1) || (AIScore == maxGameScore - 1) && ScoreDiff == 1 || PlayerScore == setPoints - 1 && ScoreDiff == 1 || (AIScore == (setPoints - 1)) && ScoreDiff == 1) {
               GameOrSetPoint.StartAnimation("GAME POINT");
            }
         }
         //for bo3
            if (Mathf.Abs(playerwinCount - AIWinCount) >= 1) {
               // Once one side leads on sets, a point leader with no set won yet gets GAME POINT.
               // A point leader who already holds a set gets the same label choice as in
               // GamePointPopUp.
               if ((PlayerScore == setPoints - 1 && PlayerScore > AIScore) || (PlayerScore > AIScore && PlayerScore >= setPoints && Mathf.Abs(AIScore - PlayerScore) >= 1)) {
                  if (playerwinCount == 0) {
                     GameOrSetPoint.StartAnimation("GAME POINT");
                  } else {
                     if (GameConfig.Instance) {
                         if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch) {
                            GameOrSetPoint.StartAnimation("MATCH POINT");
                        }
                        else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                            if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                              if (GameConfig.Instance.CurrentTournamentID == 9) {
                                    GameOrSetPoint.StartAnimation("CHAMPIONSHIP POINT");
                                  }
                                  else {
                                    GameOrSetPoint.StartAnimation("TOURNAMENT POINT");
                                  }
                             }
                             else {
                              GameOrSetPoint.StartAnimation("MATCH POINT");
                           }
                        }
                     }
                  }
               }else if ((AIScore == setPoints - 1 && AIScore > PlayerScore) || (AIScore > PlayerScore && AIScore >= setPoints && Mathf.Abs(AIScore - PlayerScore) >= 1)) {
                  if (AIWinCount == 0) {
                     GameOrSetPoint.StartAnimation("GAME POINT");
                  } else {
                     if (GameConfig.Instance) {
                         if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch) {
                            GameOrSetPoint.StartAnimation("MATCH POINT");
                        }
                        else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                            if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                              if (GameConfig.Instance.CurrentTournamentID == 9) {
                                    GameOrSetPoint.StartAnimation("CHAMPIONSHIP POINT");
                                  }
                                  else {
                                    GameOrSetPoint.StartAnimation("TOURNAMENT POINT");
                                  }
                             }
                             else {
                                GameOrSetPoint.StartAnimation("MATCH POINT");
                             }
                        }
                     }
                  }
               }   
            }

         //used in case if player 1 win set1 & player 2 win set2
         if (currentSet == 2 && playerwinCount == 1 && AIWinCount == 1) {
            // With sets at 1-1 in the third set, any leader near or past the target gets the match
            // label. The set-count block above does not fire here because the counts are equal.
            if ((PlayerScore == setPoints - 1 && PlayerScore > AIScore) || (PlayerScore > AIScore && PlayerScore >= setPoints && Mathf.Abs(AIScore - PlayerScore) >= 1)) {
               if (GameConfig.Instance) {
                  if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch) {
                     GameOrSetPoint.StartAnimation("MATCH POINT");
                  } else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                     if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                         if (GameConfig.Instance.CurrentTournamentID == 9) {
                              GameOrSetPoint.StartAnimation("CHAMPIONSHIP POINT");
                           }
                           else {
                              GameOrSetPoint.StartAnimation("TOURNAMENT POINT");
                           }
                     } else {
                        GameOrSetPoint.StartAnimation("MATCH POINT");
                     }
                  }
               }
            }
            else if ((AIScore == setPoints - 1 && AIScore > PlayerScore) || (AIScore > PlayerScore && AIScore >= setPoints && Mathf.Abs(AIScore - PlayerScore) >= 1)) {
               if (GameConfig.Instance) {
                  if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.QuickMatch) {
                     GameOrSetPoint.StartAnimation("MATCH POINT");
                  } else if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                     if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                        if (GameConfig.Instance.CurrentTournamentID == 9) {
                              GameOrSetPoint.StartAnimation("CHAMPIONSHIP POINT");
                           }
                           else {
                              GameOrSetPoint.StartAnimation("TOURNAMENT POINT");
                           }
                     } else {
                        GameOrSetPoint.StartAnimation("MATCH POINT");
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Only "set1" and "set3" are recognised. Any other string leaves setType and both thresholds
      /// unchanged.
      /// </summary>
      public void setValuesOverSet(string set, GameSetManager.PointGame pointsGame) {
         if (set == "set1") {
            setType = "set1";
            getGameSetValues(pointsGame);
         }

         if (set == "set3") {
            setType = "set3";
            getGameSetValues(pointsGame);
         }
      }

      private void getGameSetValues(GameSetManager.PointGame pointsGame) {
         
         if (pointsGame == GameSetManager.PointGame.Eleven) {
            // The cap sits 8 points above the target, and past it a one-point lead wins. So
            // 11-point sets end by 20-19 at the latest and 21-point sets by 30-29.
            maxGameScore = 19;
            setPoints = Constants.POINT_GAME_11;
         }

         if (pointsGame == GameSetManager.PointGame.TwentyOne) {
            maxGameScore = 29;
            setPoints = Constants.POINT_GAME_21;
         }
      }

      /// <summary>
      /// A set is won by leading and either passing maxGameScore, passing setPoints with a
      /// two-point gap, or reaching setPoints exactly while the other side is below setPoints-1.
      /// With 21 points, 21-19 wins, 21-20 does not, 22-20 wins and 30-29 wins.
      /// </summary>
      public void CalculateScore() {
         ScoreDiff = Mathf.Abs(AIScore - PlayerScore);

         if (PlayerScore > AIScore && (PlayerScore > maxGameScore || ((PlayerScore > setPoints) && (ScoreDiff == 2) || (((PlayerScore == setPoints) && (AIScore < setPoints-1)))))) {
            UIGameManager.objUIGameManager.UpdateWinnerText("Player Wins");

            //Array is used to get players real score
            playerScoreArray[currentSet] = PlayerScore;
            AIScoreArray[currentSet] = AIScore;

            // The slot is written before currentSet advances, so it lands on the set just
            // finished; reversing the order would store it one slot later.
            currentSet++;
            playerwinCount++;

            if (setType == "set3") {
               Invoke("checkCurrentSet",5.0f);
            }
            // resetScore must come before checkSetsComplete, because it clears both win flags,
            // which checkSetsComplete then sets when the match is over.
            if (setType == "set3") {
               resetScore();
               checkSetsComplete();
            }

            // In single-set mode this win ends the match. The winner plays ShowTournamentWinAnim
            // for Championship match number 2, or the canFinalWin trigger otherwise; the fireworks
            // sound plays and setGameover follows after setGameovertiming seconds.
            if (setType == "set1") {
               if (GameConfig.Instance) {
                  if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                        if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                           PlayerManager.objPlayerManager.ShowTournamentWinAnim ();
                        } else {
                           PlayerManager.objPlayerManager.playerAnimatorController.SetTrigger ("canFinalWin");
                        }
                  } else {
                        PlayerManager.objPlayerManager.playerAnimatorController.SetTrigger ("canFinalWin");
                  }
               } else {
                  PlayerManager.objPlayerManager.playerAnimatorController.SetTrigger ("canFinalWin");
               }

               if (AudioManager.Instance) {
                  AudioManager.Instance.PlayAudio (GameSounds.FireworksSound);
               }
                  
               Invoke("setGameover",setGameovertiming);
               isPlayerWin = true;
               isAIWin = false;
            }
         } else if (AIScore > PlayerScore && (AIScore > maxGameScore || ((AIScore > setPoints) && (ScoreDiff == 2) || (((AIScore == setPoints) && (PlayerScore < setPoints-1)))))) {
            UIGameManager.objUIGameManager.UpdateWinnerText("AI Wins");

            //Additional variables is used just to get players real score
            AIScoreArray[currentSet] = AIScore;
            playerScoreArray[currentSet] = PlayerScore;

            currentSet++;
            AIWinCount++;
            if (setType == "set3") {
               // currentSet is at least 1 here, so this holds only when currentSet is 1, after the
               // first set.
               if(currentSet+1 < 3)
                  Invoke("checkCurrentSet",5.0f);
            }
            if (setType == "set3") {
               resetScore();
               checkSetsComplete();
            }

            if (setType == "set1") {
               if (GameConfig.Instance) {
                  if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                        if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                           AIManager.objAIManager.ShowTournamentWinAnim ();
                        } else {
                           AIManager.objAIManager.AIAnimatorController.SetTrigger ("canFinalWin");
                        }
                  } else {
                        AIManager.objAIManager.AIAnimatorController.SetTrigger ("canFinalWin");
                  }
               } else {
                  AIManager.objAIManager.AIAnimatorController.SetTrigger ("canFinalWin");
               }

               if (AudioManager.Instance) {
                  AudioManager.Instance.PlayAudio (GameSounds.FireworksSound);
               }

               Invoke("setGameover",setGameovertiming);
               isPlayerWin = false;
               isAIWin = true;
            }
         }
      }

      /// <summary>
      /// Final step of a match, run by Invoke: the power buttons and shield go off before the
      /// game-over UI opens.
      /// </summary>
      void setGameover() {
         PlayerManager.objPlayerManager.enableInvestmentButton(false);
         PlayerManager.objPlayerManager.enableProtectionbutton(false);
         PlayerManager.objPlayerManager.EnableHeartButton(false);
         PlayerManager.objPlayerManager.enableShieldOnPlayer(false);
         PlayerManager.objPlayerManager.restricProtectionForPlayer = false;
         UIGameManager.objUIGameManager.OnGameOver();
      }

      /// <summary>
      /// Called from CalculateScore in three-set mode. Two set wins end the match with the same
      /// finish as a single set, and the win flags set here survive because resetScore ran just
      /// before.
      /// </summary>
      void checkSetsComplete() {
         if (playerwinCount >= 2) {
            isPlayerWin = true;
            isAIWin = false;
            if (setType == "set3") {
               isSetOver = true;
            }

               if (GameConfig.Instance) {
                  if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                     if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                        PlayerManager.objPlayerManager.ShowTournamentWinAnim ();
                     } else {
                        PlayerManager.objPlayerManager.playerAnimatorController.SetTrigger ("canFinalWin");
                     }
                  } else {
                     PlayerManager.objPlayerManager.playerAnimatorController.SetTrigger ("canFinalWin");
                  }
               } else {
                  PlayerManager.objPlayerManager.playerAnimatorController.SetTrigger ("canFinalWin");
               }

               if (AudioManager.Instance) {
                  AudioManager.Instance.PlayAudio (GameSounds.FireworksSound);
               }

               Invoke("setGameover",setGameovertiming);
         }
         if (AIWinCount >= 2) {
            isPlayerWin = false;
            isAIWin = true;
            if (setType == "set3") {
               isSetOver = true;
            }

               if (GameConfig.Instance) {
                  if (GameConfig.Instance.CurrentGameType == GameConfig.GameType.Championship) {
                     if (GameConfig.Instance.ChampionshipMatchNumber == 2) {
                        AIManager.objAIManager.ShowTournamentWinAnim ();
                     } else {
                        AIManager.objAIManager.AIAnimatorController.SetTrigger ("canFinalWin");
                     }
                  } else {
                     AIManager.objAIManager.AIAnimatorController.SetTrigger ("canFinalWin");
                  }
               } else {
                  AIManager.objAIManager.AIAnimatorController.SetTrigger ("canFinalWin");
               }

               if (AudioManager.Instance) {
                  AudioManager.Instance.PlayAudio (GameSounds.FireworksSound);
               }

               Invoke("setGameover",setGameovertiming);
         }
      }

      /// <summary>
      /// Runs 5 seconds after a set ends. The set scores stay on the board: nothing hides them.
      /// </summary>
      void checkCurrentSet() {
      }

      /// <summary>
      /// Clears only the live scores and win flags. Set counts, stored scores, currentSet and the
      /// labels keep their values.
      /// </summary>
      void resetScore() {
         PlayerScore = 0;
         AIScore = 0;
         isAIWin = isPlayerWin = false;
      }
 
      /// <summary>
      /// Called first in every SwitchTurn, so no aim marker from the last rally shows during the
      /// serve.
      /// </summary>
      public void setBothTargetVisibleOff() {
         AIManager.objAIManager.SetAITargetVisibility(false);
         PlayerManager.objPlayerManager.SetPlayerTargetVisibility(false);
      }
   }
   #endregion
