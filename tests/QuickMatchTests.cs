using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class QuickMatchTests
{
    /// <summary>From the main menu through character selection, the customise-match panel (where the given lines run)
    /// and the power-ups screen into the match, closing each coachmark the first visit shows.</summary>
    static Game StartQuickMatch(params string[] customise) { return ToQuickMatch(Game.AtMainMenu(), customise); }

    static Game ToQuickMatch(Game game, params string[] customise)
    {
        game.Do("call Mainmenu.SelectAction QuickMatch", "call CharacterSelection.OnNextButtonClicked", "wait 0.5");
        game.Do("call InstructionHandler.CloseButtonClick");
        game.Do(customise);
        game.Do("call Mainmenu.SelectAction Powerups", "wait 0.5", "call Mainmenu.SelectAction PlayQuickMatch", "wait 0.5");
        Assert.Equal("Gameplay", game.Do("show").Split('\n')[0]);
        if (game.Shown("InstructionHandler")) game.Do("call InstructionHandler.CloseButtonClick");
        return game;
    }

    /// <summary>Plays as a user would until the game-over screen: swipes to serve from whichever side the server stands
    /// (toward the diagonal box), and, unless told not to return, swipes at each opponent shot as most of its flight has
    /// passed, away from the opponent: to the other side, long when it stands near the net.</summary>
    internal static void Play(Game game, bool returns = true)
    {
        var player = game.Live<PlayerManager>();
        var ai = game.Live<AIManager>();
        var shuttle = game.Live<ShuttlecockManager>();
        var over = game.Named("GameOverScreen");
        for (int frame = 0; !over.activeSelf; frame++)
        {
            Assert.True(frame < 1800 * 30, "the match did not end");
            if (player.isPlayerServing && !player.isPlayerLeftShuttleOnService)
                game.Do("swipe " + (player.playerStandingSide == GamePlayManager.ServiceSide.Right ? "left" : "right"));
            else if (returns && player.isSwipe && !player.isPlayerAbleToHit && !ai.mAIHitOut
                && shuttle.getElapsetime() >= 0.7f * shuttle.getFlightDuration() - 0.1f)
                game.Do("swipe " + (ai.transform.position.x > 4 ? "left" : "right") + (ai.transform.position.z < 7 ? " long" : " short"));
            else game.Do("wait 0.03");
        }
    }

    static int Int(Game game, string member) { return int.Parse(game.Get(member)); }
    static string Values(Game game, params string[] members) { return string.Join(" ", members.Select(game.Get)); }

    /// <summary>The coins of a quick match as UIGameManager pays them: 20 a set won, 5 a smash, 1 a good-timing shot,
    /// 5 a point, 100 without an out, net or miss, 50 for a domination, and on a win the bonus for the format, 20 an
    /// opponent number and the difficulty's share of both.</summary>
    static int Coins(Game game, bool won, int winBonus, int opponent, float difficultyShare)
    {
        int bonus = winBonus + 20 * opponent;
        return 20 * Int(game, "GamePlayManager.PlayerSetWinCount") + 5 * Int(game, "UIGameManager.GoodSmashCount")
            + Int(game, "UIGameManager.GoodShotCount") + 5 * Int(game, "UIGameManager.PointsScoredCount")
            + (game.Get("UIGameManager.DidPlayerPlayWithNoError") == "True" ? 100 : 0) + (game.Get("UIGameManager.DidPlayerDominate") == "True" ? 50 : 0)
            + (won ? bonus + (int)Math.Round(bonus * difficultyShare) : 0);
    }

    static readonly string[] Choices =
        { "GameConfig.CurrentGameDifficulty", "GameConfig.CurrentQuickMatchOpponentNumber", "GameConfig.CurrentSets", "GameConfig.CurrentPoints" };

    [Fact]
    public void TheCustomiseMatchPanelHandsTheOpponentDifficultySetsAndPointsToTheMatch()
    {
        var game = Game.AtMainMenu();
        GameConfig.Instance.CurrentSets = 3;
        GameConfig.Instance.CurrentPoints = 21;
        game.Do("call Mainmenu.SelectAction QuickMatch", "call CharacterSelection.OnNextButtonClicked", "wait 0.5");
        Assert.True(game.Shown("Menu_CustomizeMatchInstructionScreen"));
        Assert.Equal("Novice 0 1 11", Values(game, Choices));

        // Each level adds 20 to every card's stats, and the chosen card's go to the opponent with its look.
        game.Do("call InstructionHandler.CloseButtonClick", "set Champ true", "set Opponent4 true", "set Sets3 true", "set Points21 true");
        Assert.Contains("Canvas/CharacterCustomization/Opponents/Opponent1/AccuracyBar/Value: 70%", game.Do("show"));
        Assert.Equal("Champ 3 3 21", Values(game, Choices));
        Assert.Equal("95 90 90", Values(game, new[] { "Accuracy", "Agility", "Power" }.Select(a => "GameConfig.CurrentAIAttributes." + a).ToArray()));

        // Back and in again: the coachmark has been seen this session, and the choices stand.
        game.Do("call Mainmenu.BackHandler", "call CharacterSelection.OnNextButtonClicked", "wait 0.5");
        Assert.False(game.Shown("InstructionHandler"));
        Assert.Equal("Champ 3 3 21", Values(game, Choices));
        game.Do("call Mainmenu.SelectAction Powerups", "wait 0.5", "call Mainmenu.SelectAction PlayQuickMatch", "wait 0.5");
        game.Do("call InstructionHandler.CloseButtonClick");
        Assert.True(game.Named("AI").transform.Find("Female").gameObject.activeSelf);
        Assert.True(game.Shown("Set3ScoreBoard"));
        Assert.Equal("95", game.Get("AIManager.mAIAccuracy"));
    }

    [Fact]
    public void OneSetTo11PlayedBySwipesPaysTheWinnerAsTheCodeComputesAndSavesTheMatchStats()
    {
        var game = StartQuickMatch();
        Assert.Contains("Canvas/HUD/ServeText: YOUR SERVE", game.Do("show"));
        Assert.False(game.Shown("Set3ScoreBoard"));
        Play(game);

        int player = Int(game, "GamePlayManager.PlayerScore"), ai = Int(game, "GamePlayManager.AIScore");
        int top = Math.Max(player, ai), low = Math.Min(player, ai);
        Assert.True(top == 11 && low < 10 || top > 11 && top - low == 2 || top == 20, player + "-" + ai);
        bool won = player > ai;
        Assert.Equal(won.ToString(), game.Get("GamePlayManager.isPlayerWin"));
        int coins = Coins(game, won, 100, 0, 0), good = Int(game, "UIGameManager.GoodShotCount");
        int xp = won ? (player > ai + 5 ? 100 : 50) : 0;
        string screen = game.Do("show");
        Assert.Contains("Canvas/HUD/ScoreBoard/Set1ScoreBoard/PlayerScore: " + player, screen);
        Assert.Contains("Canvas/HUD/ScoreBoard/Set1ScoreBoard/AIScore: " + ai, screen);
        Assert.Contains("Canvas/GameOverScreen/Coins: " + coins, screen);
        Assert.Contains("Canvas/GameOverScreen/Experience: " + xp, screen);
        Assert.Equal(won, screen.Contains("Canvas/GameOverScreen/NextButton/Text: NEXT"));
        Assert.Equal(!won, screen.Contains("Canvas/GameOverScreen/KeepTrying: KEEP TRYING!"));

        // The coins, the XP and the match's stats (wins and losses included) are on disk for the next start.
        game = game.Restart();
        game.Do("wait 5");
        Assert.Equal(coins.ToString(), game.Get("GameConfig.CurrentCoins"));
        Assert.Equal(xp.ToString(), game.Get("GameConfig.CurrentExperiencePoints"));
        Assert.Equal(won ? "1" : "0", game.Get("GameConfig.PlayerGameplayStats.iWins"));
        Assert.Equal(won ? "0" : "1", game.Get("GameConfig.PlayerGameplayStats.iLosses"));
        Assert.Equal(good.ToString(), game.Get("GameConfig.PlayerGameplayStats.iGoodCount"));
    }

    [Fact]
    public void BestOfThreeGoesOnUntilTwoSetsAreWonAndShowsItsScorecardAndCoinDetails()
    {
        var game = StartQuickMatch("set Opponent2 true", "set Sets3 true");
        Assert.Equal("1", game.Get("GameConfig.CurrentQuickMatchOpponentNumber"));
        Assert.True(game.Shown("Set3ScoreBoard"));
        // During a set, the current set's score is the live one.
        game.Do("swipe left", "wait 8");
        string live = Values(game, "GamePlayManager.PlayerScore", "GamePlayManager.AIScore");
        Assert.NotEqual("0 0", live);
        Assert.Equal(live, Values(game, "GamePlayManager.CurrentPlayerSetScore", "GamePlayManager.CurrentAISetScore"));
        Play(game);

        int playerSets = Int(game, "GamePlayManager.PlayerSetWinCount"), aiSets = Int(game, "GamePlayManager.AISetWinCount");
        Assert.Equal(2, Math.Max(playerSets, aiSets));
        Assert.True(Math.Min(playerSets, aiSets) < 2);
        bool won = playerSets == 2;
        var sets = game.Live<GamePlayManager>();
        string screen = game.Do("show");
        for (int set = 0; set < playerSets + aiSets; set++)
        {
            Assert.Contains("Set3ScoreBoard/PlayerSet" + (set + 1) + ": " + sets.playerScoreArray[set], screen);
            Assert.Contains("Set3ScoreBoard/AISet" + (set + 1) + ": " + sets.AIScoreArray[set], screen);
        }
        // The match over, the current set's score is its last set's.
        int last = playerSets + aiSets - 1;
        Assert.Equal(sets.playerScoreArray[last] + " " + sets.AIScoreArray[last],
            Values(game, "GamePlayManager.CurrentPlayerSetScore", "GamePlayManager.CurrentAISetScore"));
        int coins = Coins(game, won, 150, 1, 0);
        Assert.Contains("Canvas/GameOverScreen/Coins: " + coins, screen);
        Assert.Contains("Canvas/GameOverScreen/Experience: " + (won ? (sets.TotalPlayerScores > sets.TotalAIScores + 15 ? 200 : 100) : 0), screen);

        // The scorecard: who won, the sets each side won, the player's statistics; back to the game-over screen.
        screen = game.Do("call GameOverScreen.OnScorecardClicked", "show");
        Assert.Contains("Canvas/PausePanel/Title: " + (won ? "PLAYER WINS" : "AI WINS"), screen);
        Assert.Contains("Canvas/PausePanel/PlayerSetsWon: " + playerSets, screen);
        Assert.Contains("Canvas/PausePanel/AISetsWon: " + aiSets, screen);
        Assert.Contains("Canvas/PausePanel/PlayerStats/Good: " + game.Get("UIGameManager.GoodShotCount"), screen);
        Assert.Contains("Canvas/PausePanel/OpponentStats/Good: NA", screen);
        Assert.DoesNotContain("Canvas/PausePanel/MenuButton", screen);
        game.Do("call UIGameManager.Action Pause");
        Assert.True(game.Shown("GameOverScreen"));

        // The coin details: a row a reward, the quick match's rows only, the grand total the game-over screen showed.
        screen = game.Do("call GameOverScreen.OnCoinDetailsButtonClicked", "show");
        Assert.Contains("Canvas/CoinDetailsScreen/PointsScored/Count: " + game.Get("UIGameManager.PointsScoredCount"), screen);
        Assert.Contains("Canvas/CoinDetailsScreen/GamesWon/Total: " + 20 * playerSets, screen);
        Assert.Contains("Canvas/CoinDetailsScreen/QMOpponentBonus/Total: " + (won ? 20 : 0), screen);
        Assert.Contains("Canvas/CoinDetailsScreen/GrandTotal/Total: " + coins, screen);
        Assert.DoesNotContain("TournamentWin", screen);
        game.Do("call UIGameManager.OnBackClickedInCoinDetails");
        Assert.True(game.Shown("GameOverScreen"));

        // Next after a win (else Menu) goes back to the customise-match panel, which then offers the next opponent.
        game.Do(won ? "call GameOverScreen.OnNextButtonClicked" : "call GameOverScreen.OnMenuClicked", "wait 1");
        Assert.Equal(won, game.Shown("CharacterCustomization"));
        if (won) Assert.True(game.Named("Opponent3").GetComponent<UnityEngine.UI.Toggle>().isOn);
    }

    [Fact]
    public void PowerUpsWinPointsBoostTheStatsAndWhenNoneAreLeftOpenThePowerUpsScreen()
    {
        var game = StartQuickMatch();
        game.Do("call PlayerManager.healthButtonClicked", "wait 0.5");
        string screen = game.Do("show");
        Assert.Contains("Canvas/HUD/HealthCount/Text: 2", screen);
        Assert.Contains("Canvas/HUD/Attributes/AccuracyBar/Value: 25%", screen);

        // A power shot on the serve cannot be returned; protection plays the whole rally until the opponent errs.
        screen = game.Do("call PlayerManager.investmentButtonClick", "wait 2", "show");
        Assert.Contains("Canvas/HUD/FlashText: DAZZLING!!!", screen);
        Assert.Contains("Canvas/HUD/ScoreBoard/Set1ScoreBoard/PlayerScore: 1", screen);
        Assert.Contains("Canvas/HUD/PowerShotCount/Text: 2", screen);
        game.Do("wait 5", "call PlayerManager.onProtectionButtonClicked");
        for (int i = 0; i < 90 && game.Get("GamePlayManager.PlayerScore") == "1"; i++) game.Do("wait 1");
        Assert.Equal("2-0", game.Get("GamePlayManager.PlayerScore") + "-" + game.Get("GamePlayManager.AIScore"));
        Assert.Contains("Canvas/HUD/ProtectionCount/Text: 2", game.Do("show"));

        // With no health left the button opens the power-ups screen, which pauses the match until it is closed.
        game.Do("wait 5");
        game.Do(Enumerable.Repeat("call PlayerManager.healthButtonClicked", 3).ToArray());
        Assert.True(game.Shown("PowerUps"));
        Assert.Contains("Canvas/PowerUps/MiddlePanel/Health/Counter: 0", game.Do("show"));
        game.Do("swipe left", "wait 1");
        Assert.Equal("True", game.Get("PlayerManager.isPlayerServing"));
        game.Do("call UIGameManager.HidePowerupsScreen", "swipe left", "wait 1");
        Assert.Equal("False", game.Get("PlayerManager.isPlayerServing"));
        Assert.Contains("Canvas/HUD/HealthCount/Text: +", game.Do("show"));

        game = game.Restart();
        game.Do("wait 5");
        Assert.Equal("0 2 2", Values(game, new[] { "Health", "Investment", "Protection" }.Select(p => "GameConfig.Current" + p + "Counter").ToArray()));
    }

    [Fact]
    public void PauseHoldsTheMatchAndRestartAndMenuAskBeforeLeavingIt()
    {
        var game = StartQuickMatch();
        string screen = game.Do("call UIGameManager.Action Pause", "swipe left", "wait 1", "show");
        Assert.Contains("Canvas/PausePanel/Title: PAUSED", screen);
        Assert.Contains("Canvas/PausePanel/MenuButton/Text: MENU", screen);
        Assert.Equal("True", game.Get("PlayerManager.isPlayerServing"));
        game.Do("call UIGameManager.Action Pause", "swipe left", "wait 8");
        Assert.False(game.Shown("PausePanel"));
        Assert.Equal(1, Int(game, "GamePlayManager.PlayerScore") + Int(game, "GamePlayManager.AIScore"));

        // Restart: No keeps the match, Yes lays it out again from 0-0.
        game.Do("call UIGameManager.Action Restart", "wait 0.5", "call ConfirmationPopup.OnNoClicked", "wait 0.5");
        Assert.False(game.Shown("ReplayConfirmation"));
        Assert.Equal(1, Int(game, "GamePlayManager.PlayerScore") + Int(game, "GamePlayManager.AIScore"));
        game.Do("call UIGameManager.Action Restart", "wait 0.5", "call ConfirmationPopup.OnYesClicked", "wait 1");
        screen = game.Do("show");
        Assert.Contains("Canvas/HUD/ScoreBoard/Set1ScoreBoard/PlayerScore: 0", screen);
        Assert.Contains("Canvas/HUD/ScoreBoard/Set1ScoreBoard/AIScore: 0", screen);

        // Menu from the pause panel: after Yes the main menu, running again.
        game.Do("call UIGameManager.Action Pause", "call UIGameManager.Action MainMenu", "wait 0.5", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.Equal("MainMenu", game.Do("show").Split('\n')[0]);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ALostMatchCanBeReplayedAndEverySecondQuickMatchEndsWithAVideoAd()
    {
        var game = StartQuickMatch();
        int shown = Chartboost.Shown.Count;
        Play(game, returns: false);
        string screen = game.Do("show");
        Assert.Contains("Canvas/GameOverScreen/KeepTrying: KEEP TRYING!", screen);
        Assert.Contains("Canvas/GameOverScreen/Experience: 0", screen);
        Assert.Contains("Canvas/GameOverScreen/Coins: " + Coins(game, false, 100, 0, 0), screen);
        Assert.DoesNotContain("NextButton", screen);
        // Coming back from the scorecard does not count as another match.
        game.Do("call GameOverScreen.OnScorecardClicked", "call UIGameManager.Action Pause", "wait 1");
        Assert.Empty(Chartboost.Shown.Skip(shown));

        game.Do("call GameOverScreen.OnReplayClicked", "wait 1");
        Assert.Equal("0", game.Get("GamePlayManager.AIScore"));
        Assert.Equal("True", game.Get("PlayerManager.isPlayerServing"));
        Play(game, returns: false);
        game.Do("wait 1");
        Assert.Equal("RewardedVideo@Default", Assert.Single(Chartboost.Shown.Skip(shown)));
    }

    [Fact]
    public void AWonMatchSubmitsTheNewExperienceAsTheScoreWhenLoggedIn()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked", "set SignUpEmail a@b.com",
            "set SignUpConfirmEmail a@b.com", "set SignUpPassword secret1", "set SignUpConfirmPassword secret1", "set SignUpUserName player1",
            "call SignUpHandler.OnSignUpButtonClicked");
        game.Do("wait 1", "call PopupMessage.OnCloseClicked", "wait 1", "call Mainmenu.SelectAction MainMenu");
        Assert.Equal("True", game.Get("GameConfig.IsLoggedInForCurrentSession"));
        ToQuickMatch(game).Do(Enumerable.Repeat("call PlayerManager.healthButtonClicked", 3).ToArray());
        Play(game);
        Assert.Equal("True", game.Get("GamePlayManager.isPlayerWin"));
        game.Do("wait 1");
        using var service = JsonDocument.Parse(File.ReadAllText(Path.Combine(game.Data, "PlayFab.json")));
        var score = service.RootElement.GetProperty("Accounts")[0].GetProperty("Statistics").GetProperty("score").GetProperty("Value");
        Assert.Equal(game.Get("GameConfig.CurrentExperiencePoints"), score.ToString());
        Assert.NotEqual("0", score.ToString());
    }
}
