using System;
using System.Globalization;
using Xunit;
using Xunit.Abstractions;

public class QuickMatchTests
{
    readonly ITestOutputHelper m_out;
    public QuickMatchTests(ITestOutputHelper output) { m_out = output; }

    /// <summary>From the main menu through character selection, the customise-match panel and the power-ups screen into
    /// the Gameplay scene, closing each first-time coachmark; extra lines run on the customise-match panel.</summary>
    static Game StartQuickMatch(params string[] customise)
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction QuickMatch", "call CharacterSelection.OnNextButtonClicked", "wait 0.5", "call InstructionHandler.CloseButtonClick");
        game.Do(customise);
        game.Do("call Mainmenu.SelectAction Powerups", "wait 0.5", "call Mainmenu.SelectAction PlayQuickMatch", "wait 0.5", "call InstructionHandler.CloseButtonClick");
        return game;
    }

    static bool Flag(Game game, string member) { return game.Get(member) == "True"; }
    static float Number(Game game, string member) { return float.Parse(game.Get(member), CultureInfo.InvariantCulture); }

    /// <summary>Plays as a user would until the game-over screen: swipes to serve from whichever side the server stands,
    /// and swipes at each opponent shot once most of its flight has passed, away from the opponent: to the other side,
    /// long when it stands near the net.</summary>
    void Play(Game game, bool returns = true, int seconds = 1500)
    {
        var player = game.Live<PlayerManager>();
        var ai = game.Live<AIManager>();
        var shuttle = game.Live<ShuttlecockManager>();
        var over = game.Named("GameOverScreen");
        string last = "";
        for (int frame = 0; !over.activeSelf; frame++)
        {
            Assert.True(frame < seconds * 30, "the match did not end");
            if (player.isPlayerServing && !player.isPlayerLeftShuttleOnService)
                game.Do("swipe " + (player.playerStandingSide == GamePlayManager.ServiceSide.Right ? "left" : "right"));
            else if (returns && player.isSwipe && !player.isPlayerAbleToHit && !ai.mAIHitOut && shuttle.getElapsetime() >= 0.7f * shuttle.getFlightDuration() - 0.1f)
                game.Do("swipe " + (ai.transform.position.x > 4 ? "left" : "right") + (ai.transform.position.z < 7 ? " long" : " short"));
            else game.Do("wait 0.03");
            string score = game.Get("GamePlayManager.PlayerScore") + "-" + game.Get("GamePlayManager.AIScore") + " sets " + game.Get("GamePlayManager.playerwinCount") + "-" + game.Get("GamePlayManager.AIWinCount");
            if (score != last) { UnityEngine.Debug.Log("SCORE " + frame / 30 + "s " + score + " flash " + game.Named("FlashText").GetComponent<UnityEngine.UI.Text>().text); last = score; }
        }
    }

    [Fact]
    public void Explore()
    {
        UnityEngine.Engine.Log = new System.IO.StreamWriter("/tmp/match-game.log") { AutoFlush = true };
        var game = StartQuickMatch(Environment.GetEnvironmentVariable("CUSTOM")?.Split(';') ?? new string[0]);
        Play(game);
        m_out.WriteLine(game.Do("show"));
    }
}
