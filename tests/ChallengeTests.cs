/*
 * Drives challenge mode through the Game harness. StartChallenge opens the Challenges panel, picks
 * a challenge and a difficulty by their toggles and starts play. Play then steps the match frame
 * by frame and sends one command per round once the serve is well into its flight, stopping when
 * the game-over screen shows. The tests check the score target, the coins and experience paid, and
 * the per-challenge unlock counters, which are re-read from a new game over the same data folder.
 * They also cover the skip offer after five losses, pausing, the shuttle's shadow and power-ups
 * with none left.
 */
using System;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    /// <summary>From the main menu through the Challenges panel (closing its first coachmark) into a challenge.</summary>
    static Game StartChallenge(int challenge, int difficulty = 1, Game game = null)
    {
        // Letting the caller pass a game means GameConfig can be changed before the challenge
        // starts, as the second test does with an unlock.
        game = game ?? Game.AtMainMenu();
        // The coachmark has to be closed first because it pauses time until it is closed; the set
        // commands switch on toggles found by object name.
        game.Do("call Mainmenu.SelectAction Challenge", "wait 0.5", "call InstructionHandler.CloseButtonClick",
            "set Challenge" + challenge + " true", "set Difficulty" + difficulty + " true", "call ChallengesScreen.OnPlayClicked", "wait 0.5");
        return game;
    }

    /// <summary>Plays until the game-over screen. At each serve (a flight of the shuttle other than the one the round began
    /// with), when about two thirds of its flight will have passed at the swipe's end (a good timing), the shot of the
    /// round chooses a command: a swipe or a power-up.</summary>
    static void Play(Game game, string manager, Func<int, string> shot)
    {
        var over = game.Named("GameOverScreen");
        var shuttles = game.Live<MGShuttlecockManager>();
        var shuttle = game.Live<MGShuttlecock>();
        // last is the previous frame's flight object. When the round count rises, it becomes
        // stale, the flight to skip, so a shot waits for the round's new serve.
        object last = null, stale = null;
        for (int frame = 0, round = 0, played = 0; !over.activeSelf; frame++)
        {
            // With each idle frame a 0.03 s wait, 3600 frames allow about 108 s of game time
            // before the test fails.
            Assert.True(frame < 30 * 120, "the challenge did not end");
            // Flights are compared by reference: a new object in mSimulateProjectile marks a new
            // flight.
            object flight = Layout.Get(shuttle, "mSimulateProjectile");
            int now = int.Parse(game.Get(manager + "._iRoundCount"));
            if (now > round) { round = now; stale = last; }
            last = flight;
            // played < round allows one command per round. The timing threshold is 0.68 of the
            // flight minus 0.1 s, so on a 1.5 s flight the command goes once 0.92 s have elapsed.
            if (played < round && flight != stale && game.Get(manager + "._bCanPlayerSwipe") == "True"
                && shuttles.GetElapsedTime() >= 0.68f * shuttles.GetFlightDuration() - 0.1f)
            {
                played = round;
                game.Do(shot(round));
            }
            else game.Do("wait 0.03");
        }
    }

    /// <summary>A swipe to the side of the target, long when it is in the far half of the zones.</summary>
    static string TowardTarget(Game game)
    {
        Vector3 target = game.Named("PlayerToHitTarget").transform.position;
        // A negative x picks left, and z above 8 picks long; a target at (-1, 0, 9) gives "swipe
        // left long".
        return "swipe " + (target.x < 0 ? "left" : "right") + (target.z > 8 ? " long" : " short");
    }

    static string Result(Game game) { return game.Do("show"); }

    /// <summary>Waits, without a swipe, until the challenge is over: every shuttle is missed.</summary>
    static void LetEveryShuttleGo(Game game)
    {
        // Each step waits 1 s, so the test fails after 90 s without a game-over screen.
        for (int s = 0; !game.Shown("GameOverScreen"); s++)
        {
            Assert.True(s < 90, "the challenge did not end");
            game.Do("wait 1");
        }
    }

    [Fact]
    public void AWonChallengePaysItsCoinsAndXPAndUnlocksTheNextDifficultyForGood()
    {
        var game = Game.AtMainMenu();
        // The locked second difficulty refuses the set command, and that refusal is the text
        // returned.
        Assert.Equal("Difficulty2 is not interactable", game.Do("call Mainmenu.SelectAction Challenge", "wait 0.5", "call InstructionHandler.CloseButtonClick", "set Difficulty2 true"));
        string panel = game.Do("show");
        Assert.Contains("Canvas/Challenges/Difficulties/Difficulty2/Locked: LOCKED", panel);
        Assert.DoesNotContain("Difficulty1/Locked", panel);
        // The selected index starts at 0 for the first difficulty; after the win it is 1, the
        // second.
        Assert.Equal("0", game.Get("GameConfig.CurrentSubChallengeSelected"));

        game.Do("call ChallengesScreen.OnPlayClicked", "wait 0.5");
        Assert.Contains("Canvas/HUD/ParScore: SCORE 10 POINTS TO WIN", Result(game));
        // The three protections and the three power shots first, each sent to the target; then swipes toward it.
        Play(game, "MGGameplayManager", r => r <= 3 ? "call MGGameplayManager.onProtectionButtonClicked"
            : r <= 6 ? "call MGGameplayManager.investmentButtonClick" : TowardTarget(game));
        // Rounds count from 1, so the lambda spends rounds 1 to 3 on protections and 4 to 6 on
        // power shots. A score of at least 10 meets the target shown.
        string result = Result(game);
        Assert.True(int.Parse(game.Get("MGGameplayManager._iScore")) >= 10, result);
        Assert.Contains("Canvas/HUD/Shuttles: 20", result);
        Assert.Contains("Canvas/GameOverScreen/Coins: 50", result);
        Assert.Contains("Canvas/GameOverScreen/Experience: 10", result);

        // Next: the Challenges panel again, with the second difficulty open and chosen.
        panel = game.Do("call GameOverScreen.OnNextButtonClicked", "wait 1", "show");
        Assert.StartsWith("MainMenu", panel);
        Assert.DoesNotContain("Difficulty2/Locked", panel);
        Assert.Contains("Canvas/Challenges/Difficulties/Difficulty3/Locked: LOCKED", panel);
        Assert.Equal("1", game.Get("GameConfig.CurrentSubChallengeSelected"));

        // A new game on the same data folder reloads the profile, so these values are what the win
        // saved.
        game = Game.AtMainMenu(game.Data);
        Assert.Equal("2", game.Get("GameConfig.Challenge1UnlockedCounter"));
        Assert.Equal("50", game.Get("GameConfig.CurrentCoins"));
        Assert.Equal("10", game.Get("GameConfig.CurrentExperiencePoints"));
    }

    [Fact]
    public void ALostChallengePaysNothingAndUnlocksNothingAndAReplayedWinAtTheSecondDifficultyPaysMore()
    {
        // The second difficulty is open, as after a won first.
        var game = Game.AtMainMenu();
        // Raising the counter directly opens the second difficulty without playing the first.
        GameConfig.Instance.IncrementChallengeUnlockedCounterByChallengeID(1);
        StartChallenge(2, 2, game);
        Assert.Contains("Canvas/HUD/ParScore: SCORE 12 POINTS TO WIN", Result(game));

        // Every smash well timed, to the black target.
        string Fake() { return "swipe " + (game.Named("PlayerToHitTargetFake").transform.position.x < 0 ? "left" : "right"); }
        // Every swipe aims at the decoy target, so all 20 shuttles are played and none scores.
        Play(game, "MGGamePlayManagerTwo", r => Fake());
        string result = Result(game);
        Assert.Contains("Canvas/HUD/Score: 0", result);
        Assert.Contains("Canvas/HUD/Shuttles: 20", result);
        Assert.Contains("Canvas/GameOverScreen/KeepTrying: KEEP TRYING!", result);
        Assert.Contains("Canvas/GameOverScreen/Coins: 0", result);
        Assert.Contains("Canvas/GameOverScreen/Experience: 0", result);
        Assert.False(game.Shown("NextButton"));
        Assert.Equal("0", game.Get("GameConfig.CurrentCoins"));
        // The counter stays at 2: a loss unlocks nothing.
        Assert.Equal("2", game.Get("GameConfig.Challenge2UnlockedCounter"));

        // Replay, and every smash well timed to the orange one.
        game.Do("call GameOverScreen.OnReplayClicked", "wait 0.5");
        // Aiming at the real target wins. The coin details split the 75 into 50 for the win and 25
        // for the second difficulty.
        Play(game, "MGGamePlayManagerTwo", r => "swipe " + (game.Named("PlayerToHitTarget").transform.position.x < 0 ? "left" : "right"));
        result = game.Do("call GameOverScreen.OnCoinDetailsButtonClicked", "wait 0.5", "show");
        Assert.Contains("Canvas/HUD/Score: 20", result);
        Assert.Contains("Canvas/CoinDetailsScreen/ChallengeWon/Total: 50", result);
        Assert.Contains("Canvas/CoinDetailsScreen/ChallengeDifficulty/Total: 25", result);
        Assert.Contains("Canvas/CoinDetailsScreen/GrandTotal/Total: 75", result);
        result = game.Do("call MGUIManager.OnBackClickedInCoinDetails", "wait 0.5", "show");
        Assert.Contains("Canvas/GameOverScreen/Coins: 75", result);
        // Experience is 20 here against 10 for the win at the first difficulty.
        Assert.Contains("Canvas/GameOverScreen/Experience: 20", result);

        // The saved totals are those of this single win, since the loss paid nothing.
        game = Game.AtMainMenu(game.Data);
        Assert.Equal("3", game.Get("GameConfig.Challenge2UnlockedCounter"));
        Assert.Equal("75", game.Get("GameConfig.CurrentCoins"));
        Assert.Equal("20", game.Get("GameConfig.CurrentExperiencePoints"));
    }

    [Fact]
    public void AfterFiveLostInARowTheSkipVideoUnlocksTheNextDifficultyForGood()
    {
        var game = StartChallenge(3);
        // The skip offer must appear on the fifth straight loss and on no earlier one.
        for (int lost = 1; lost <= 5; lost++)
        {
            LetEveryShuttleGo(game);
            Assert.Equal(lost == 5, game.Shown("SkipChallengeConfirmation"));
            if (lost < 5) game.Do("call GameOverScreen.OnReplayClicked", "wait 0.5");
        }
        Assert.Contains("Canvas/HUD/Shuttles: 20", game.Do("show"));
        // Counting the shown list first lets the assertion see only what Yes adds: a single
        // rewarded video.
        int shown = Chartboost.Shown.Count;
        game.Do("call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.Equal("RewardedVideo@Default", Assert.Single(Chartboost.Shown.Skip(shown)));
        // The video raises the counter to 2 as a win would, but it pays no coins.
        Assert.Equal("2", game.Get("GameConfig.Challenge3UnlockedCounter"));

        string panel = game.Do("call GameOverScreen.OnMenuClicked", "wait 1", "call Mainmenu.SelectAction Challenge", "set Challenge3 true", "show");
        Assert.DoesNotContain("Difficulty2/Locked", panel);
        Assert.Equal("0", game.Get("GameConfig.CurrentCoins"));
        // Re-reading from a new game on the same data shows that the unlock was saved.
        Assert.Equal("2", Game.AtMainMenu(game.Data).Get("GameConfig.Challenge3UnlockedCounter"));
    }

    [Fact]
    public void APausedChallengeRestartsOrLeavesForTheMainMenu()
    {
        var game = StartChallenge(1);
        string paused = game.Do("wait 8", "call MGUIManager.OnPauseButtonToggled", "wait 0.5", "show");
        Assert.Contains("Canvas/PausePanel/Title: PAUSED", paused);
        Assert.Contains("Canvas/PausePanel/ShuttlesLeft: ", paused);
        Assert.Equal(0f, Time.timeScale);

        // Restart asks for confirmation first; after Yes the HUD is back at the start, with no
        // shuttles played.
        string restarted = game.Do("call MGUIManager.OnRestartButtonClicked", "wait 0.5", "call ConfirmationPopup.OnYesClicked", "wait 1", "show");
        Assert.Contains("Canvas/HUD/ParScore: SCORE 10 POINTS TO WIN", restarted);
        Assert.Contains("Canvas/HUD/Shuttles: 0", restarted);

        // Leaving for the main menu also asks first. After Yes the menu shows rather than the
        // Challenges panel, and time runs again.
        game.Do("wait 5", "call MGUIManager.OnPauseButtonToggled", "call MGUIManager.OnMainMenuButtonClicked", "wait 0.5", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.StartsWith("MainMenu", Result(game));
        Assert.True(game.Shown("MainMenu"));
        Assert.False(game.Shown("Challenges"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheShuttlesShadowShrinksAndFadesWhileTheServeRises()
    {
        // The smash challenge's serve climbs from the machine's mouth to well above the court.
        var game = StartChallenge(2);
        var shuttle = game.Live<MGShuttlecock>().transform;
        var shadow = game.Live<MGBlobShadow>();
        var look = shadow.GetComponent<MeshRenderer>().material;
        // Height, shadow scale and material alpha are kept from the previous frame so that each
        // frame is compared with the one before it.
        float y = shuttle.position.y, size = shadow.transform.localScale.x, alpha = look.color.a;
        int rising = 0;
        // The loop covers the first serve and ends when round 2 starts; 300 steps of 0.03 s allow
        // about 9 s.
        for (int f = 0; game.Get("MGGamePlayManagerTwo._iRoundCount") != "2"; f++)
        {
            Assert.True(f < 300, "no second serve");
            game.Do("wait 0.03");
            // Only frames where the shuttle rose and the shadow is active are checked, and on
            // those neither size nor alpha may grow.
            if (shadow.gameObject.activeSelf && shuttle.position.y > y)
            {
                rising++;
                Assert.True(shadow.transform.localScale.x <= size && look.color.a <= alpha, $"at {shuttle.position.y}: {shadow.transform.localScale.x}, {look.color.a} after {size}, {alpha}");
            }
            (y, size, alpha) = (shuttle.position.y, shadow.transform.localScale.x, look.color.a);
        }
        // More than ten rising frames show that the checks above actually ran.
        Assert.True(rising > 10);
    }

    [Fact]
    public void InTheTimingChallengeTheShieldShowsAndAPowerUpWithNoneLeftOnlyOpensTheShop()
    {
        var game = Game.AtMainMenu();
        // Using up three power shots and two protections beforehand makes round 1's protection the
        // last one and leaves no power shot.
        for (int i = 0; i < 3; i++) { GameConfig.Instance.OnInvestmentUsed(); if (i < 2) GameConfig.Instance.OnProtectionUsed(); }
        StartChallenge(3, 1, game);
        void Round(int round)
        {
            // Round waits in 0.03 s steps until the manager reaches the given round, failing after
            // 300 steps.
            for (int f = 0; int.Parse(game.Get("MGGamePlayManagerThree._iRoundCount")) < round; f++) { Assert.True(f < 300, "no round " + round); game.Do("wait 0.03"); }
        }

        // The last protection: the shield shows, and the shot goes to the target in good time.
        Round(1);
        game.Do("call MGGamePlayManagerThree.onProtectionButtonClicked");
        Assert.True(game.Shown("Shield"));
        Assert.Contains("Canvas/HUD/ProtectionCount/Text: +", Result(game));
        // With none left, a protection and then a power shot each open the shop; the swipe after it is the player's own.
        foreach (var (round, powerUp) in new[] { (2, "onProtectionButtonClicked"), (3, "investmentButtonClick") })
        {
            Round(round);
            game.Do("call MGGamePlayManagerThree." + powerUp, "wait 0.5");
            Assert.True(game.Shown("PowerUps"));
            // The shop stops time while it is open; closing it lets the player's own swipe
            // through.
            Assert.Equal(0f, Time.timeScale);
            string shot = game.Do("call MGUIManager.OnClosePoweupPanel", "swipe left short", "show");
            Assert.Contains("Canvas/HUD/SwipeTiming: Very Early", shot);
            // The score stays at 1 in both rounds, so the very early swipe after the shop adds no
            // point.
            Assert.Contains("Canvas/HUD/Score: 1", shot);
        }
    }
}
