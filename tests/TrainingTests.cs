using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrainingTests
{
    const string Serve = "Swipe in diagonally opposite box to serve. For a good serve swipe when the slider is in green zone.";
    const string Perfect = "Perfect!!!\nYou have learned the tricks. Keep practicing to master them. All the Best!";

    static Game StartTraining()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction TrainingMode", "wait 1");
        Assert.Equal("Training", game.Do("show").Split('\n')[0]);
        return game;
    }

    /// <summary>Does what the coach's panel asks, as a user reading it would, once each time it asks: a swipe toward the
    /// diagonal box to serve (toward the own side while fouls last), a swipe when the game stops for the shot, a tap on
    /// the icon it names (which must be live), a swipe after the health boost. Returns every text the panel showed, in
    /// order, up to the first that starts with until, which is left undone.</summary>
    static List<string> Coach(Game game, string until, int fouls = 0)
    {
        var coach = game.Live<Train_GameManager>().ToDo;
        var player = game.Live<Train_playerManager>();
        var taps = new[] { ("Tap on the protection", player.protectionButton, "onProtectionButtonClicked"),
            ("Tap on the Health", player.heartButton, "healthButtonClicked"), ("Tap on the Investment", player.investmentButton, "investmentButtonClick") };
        var seen = new List<string>();
        for (int frame = 0; ; frame++)
        {
            Assert.True(frame < 60 * 30, "the lesson stalled at: " + coach.text);
            if (coach.text == seen.LastOrDefault()) { game.Do("wait 0.03"); continue; }
            seen.Add(coach.text);
            if (coach.text.StartsWith(until)) return seen;
            var (prompt, button, click) = taps.FirstOrDefault(t => coach.text.StartsWith(t.Item1));
            if (coach.text == Serve) game.Do("swipe " + (player.playerStandingSide == "right" == (fouls-- <= 0) ? "left" : "right"));
            else if (coach.text.StartsWith("Swipe at the right time")) game.Do("swipe left");
            else if (coach.text.EndsWith("Now swipe to play.")) game.Do("swipe right");
            else if (prompt != null)
            {
                Assert.True(button.interactable, prompt);
                game.Do("call Train_playerManager." + click);
            }
        }
    }

    /// <summary>Practice points as QuickMatchTests.Play plays them: a serve toward the diagonal box, and a swipe at each
    /// opponent shot once most of its flight has passed, away from the opponent. Returns the firing angle of each opponent
    /// shot (not a loft or a net shot) from 6 or more units behind the net to as deep in the player's half, from its
    /// flight's length d, time T and pull g (20 and the opponent's shot power 0.21 p + 10): tan θ = g T² / 2d.</summary>
    static List<double> Practice(Game game, int points)
    {
        var rally = game.Live<Train_GameManager>();
        var player = game.Live<Train_playerManager>();
        var ai = game.Live<Train_AiManager>();
        var shuttle = game.Live<Train_shuttleCockManager>();
        var deep = new List<double>();
        float flown = 0;
        for (int frame = 0, end = rally.PlayerScore + rally.AIScore + points; rally.PlayerScore + rally.AIScore < end; frame++)
        {
            Assert.True(frame < 120 * 30 * points, "the practice match stalled");
            if (shuttle.getElapsetime() < flown && shuttle.transform.forward.z < 0 && !ai.mAIHitLoft && !ai.hitOnNet
                && ai.transform.position.z > 6.5f && ai.mTarget.position.z < -6.5f)
                deep.Add(Math.Atan((30 + 0.21f * ai.mAIPower) * Math.Pow(shuttle.getFlightDuration(), 2) / (2 * shuttle.target_Distance)) * 180 / Math.PI);
            flown = shuttle.getElapsetime();
            if (player.isPlayerServing && !player.isPlayerLeftShuttleOnService)
                game.Do("swipe " + (player.playerStandingSide == "right" ? "left" : "right"));
            else if (player.isSwipe && !player.isPlayerAbleToHit && !ai.mAIHitOut && shuttle.getElapsetime() >= 0.7f * shuttle.getFlightDuration() - 0.1f)
                game.Do("swipe " + (ai.transform.position.x > 4 ? "left" : "right") + (ai.transform.position.z < 7 ? " long" : " short"));
            else game.Do("wait 0.03");
        }
        return deep;
    }

    [Fact]
    public void TheCoachTakesThePlayerThroughTheSevenLessonsToPerfectAndOnIntoAPracticeMatch()
    {
        var game = StartTraining();
        string screen = game.Do("show");
        Assert.Contains("Canvas/HUD/TrainCoachInstruction/Instruction: " + Serve, screen);
        Assert.Contains("Canvas/HUD/ServeText: YOUR SERVE", screen);
        Assert.Equal("500", game.Get("Train_AiManager.mAIAccuracy"));

        Assert.Equal(new[] {
            Serve, "You are a quick learner!",
            "Swipe at the right time to play smash.", "You nailed it!!",
            "Swipe at the right time to play good shot.", "That was Smart !!!",
            "Tap on the protection icon. It will guarantee the next point win.", "Bravo!!!",
            "Tap on the Health icon to boost your skill by 10% for the current match.", "Bang On!!!\nNow swipe to play.",
            "Tap on the Investment icon to play powershot and dazzle your opponent.", Perfect }, Coach(game, "Perfect"));
        // The tap already shows the praise; the power shot is not returned: it scores, and training is over. The panel
        // goes 6 s later.
        game.Do("wait 2");
        Assert.Equal("7", game.Get("Train_GameManager.correctTrainingShortCount"));
        screen = game.Do("show");
        Assert.Contains("Canvas/HUD/TrainCoachInstruction/Instruction: " + Perfect, screen);
        Assert.Contains("Canvas/HUD/ScoreBoard/Set1ScoreBoard/PlayerScore: 1", screen);
        Assert.Contains("Canvas/HUD/Attributes/AccuracyBar/Value: 50%", screen);
        Assert.Equal("50", game.Get("Train_AiManager.mAIAccuracy"));
        game.Do("wait 6");
        Assert.False(game.Shown("TrainCoachInstruction"));

        // The practice match: the player serves from the left now, and the points go on the board. From its back court to
        // the player's, the opponent plays flat (under 45 degrees).
        var deep = Practice(game, 3);
        Assert.NotEmpty(deep);
        Assert.All(deep, angle => Assert.InRange(angle, 0, 45));
        var rally = game.Live<Train_GameManager>();
        Assert.Equal(4, rally.PlayerScore + rally.AIScore);
        screen = game.Do("show");
        Assert.Contains("Canvas/HUD/ScoreBoard/Set1ScoreBoard/PlayerScore: " + rally.PlayerScore, screen);
        Assert.Contains("Canvas/HUD/ScoreBoard/Set1ScoreBoard/AIScore: " + rally.AIScore, screen);

        // Its end (at 950 points) shows the results screen, whose Menu leads out.
        Assert.Contains("Canvas/GameOverScreen/MenuButton/Text: MENU", game.Do("call Train_UIGameManager.ShowGameOver", "show"));
        Assert.StartsWith("MainMenu", game.Do("call GameOverScreen.OnMenuClicked", "wait 1", "show"));
    }

    [Fact]
    public void AServeToTheOwnSideIsAFaultThatRestartsTheServeLessonAndPowerUpsWaitForTheirLessons()
    {
        var game = StartTraining();
        var player = game.Live<Train_playerManager>();
        Assert.False(player.heartButton.interactable || player.protectionButton.interactable || player.investmentButton.interactable);

        // The fault's text gives way to the lesson again, whether the shuttle meets the opponent's floor as a collision
        // or as a trigger.
        Assert.Equal(new[] { Serve, "Oops !! You got it wrong.\n" + Serve }, Coach(game, "Oops", fouls: 1));
        Coach(game, Serve);
        game.Named("AIHitCollider").GetComponent<BoxCollider>().isTrigger = true;
        var seen = Coach(game, "You are a quick learner!", fouls: 1);
        Assert.Equal(new[] { Serve, "Oops !! You got it wrong.\n" + Serve, Serve, "You are a quick learner!" }, seen);
        Assert.Equal("1", game.Get("Train_GameManager.correctTrainingShortCount"));
        Assert.Equal("0", game.Get("Train_GameManager.PlayerScore"));
        Coach(game, "Tap on the protection");
        Assert.False(player.heartButton.interactable || player.investmentButton.interactable);

        // The rules stop the game, swipes included, until closed.
        string screen = game.Do("call Train_playerManager.ShowRules", "show");
        Assert.Contains("Canvas/RulesScreen/Title: RULES", screen);
        Assert.Equal(0f, Time.timeScale);
        game.Do("call Train_playerManager.HideRules", "wait 1");
        Assert.False(game.Shown("RulesScreen"));
        Assert.Equal("4", game.Get("Train_GameManager.correctTrainingShortCount"));
    }

    [Fact]
    public void PauseHoldsTheLessonAndRestartAndMenuAskBeforeLeavingIt()
    {
        var game = StartTraining();
        Coach(game, "Swipe at the right time to play smash.");
        string screen = game.Do("call Train_UIGameManager.Action Pause", "show");
        Assert.Contains("Canvas/PausePanel/Title: PAUSED", screen);
        Assert.Contains("Canvas/PausePanel/MenuButton/Text: MENU", screen);
        // Back from the pause, the lesson still waits for its swipe.
        game.Do("call Train_UIGameManager.Action Pause", "wait 2");
        Assert.False(game.Shown("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Instruction: Swipe at the right time to play smash.", game.Do("show"));

        // Restart: No keeps the lesson, Yes starts training again at the serve.
        game.Do("call Train_UIGameManager.Action Restart", "wait 0.5", "call ConfirmationPopup.OnNoClicked", "wait 0.5");
        Assert.False(game.Shown("ReplayConfirmation"));
        Assert.Equal("2", game.Get("Train_GameManager.correctTrainingShortCount"));
        game.Do("call Train_UIGameManager.Action Restart", "wait 0.5", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.Equal("1", game.Get("Train_GameManager.correctTrainingShortCount"));
        Assert.Contains("Instruction: " + Serve, game.Do("show"));

        // Menu from the pause panel: after Yes the main menu, running again.
        game.Do("call Train_UIGameManager.Action Pause", "call Train_UIGameManager.Action MainMenu", "wait 0.5", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.Equal("MainMenu", game.Do("show").Split('\n')[0]);
        Assert.Equal(1f, Time.timeScale);
    }
}
