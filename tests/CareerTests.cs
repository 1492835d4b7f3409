using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CareerTests
{
    /// <summary>Career → character selection (which the game skips while a tournament is in progress) → the map,
    /// closing its first-visit coachmark → tournament t's bracket, as its map button opens it.</summary>
    static Game ToBracket(Game game, int t, bool choose)
    {
        game.Do("call Mainmenu.SelectAction Career");
        Assert.Equal(choose, game.Shown("CharacterSelectionScreen"));
        if (choose) game.Do("call CharacterSelection.OnNextButtonClicked");
        game.Do("wait 0.5");
        if (game.Shown("InstructionHandler")) game.Do("call InstructionHandler.CloseButtonClick");
        game.Do("call TournamentManager.LoadTournament " + t, "call Mainmenu.SelectAction Tournament");
        return game;
    }

    /// <summary>From the Gameplay scene of a career match back in the menu without playing it: the result is left as
    /// the game-over screen leaves it (its Next after a win, Menu after a loss). Only the first test plays its
    /// matches for a win, 21 points taking some 12 s each here.</summary>
    static string Back(Game game, bool won)
    {
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        GameConfig.Instance.DidPlayerWinLastMatch = won;
        GameConfig.Instance.NextPressed = won;
        SceneManager.LoadScene("MainMenu");
        return game.Do("wait 1", "show");
    }

    /// <summary>Play on the bracket, closing the match's first-visit coachmark, then Back.</summary>
    static string Round(Game game, bool won)
    {
        game.Do("call TournamentManager.OnPlayButtonClicked", "wait 0.5");
        if (game.Shown("InstructionHandler")) game.Do("call InstructionHandler.CloseButtonClick");
        return Back(game, won);
    }

    static string Save(Game game, int t) { return Path.Combine(game.Data, "savefile" + t + ".belmerex"); }
    static int Stars(Game game, int t)
    {
        var names = game.Named("Tournament" + (t + 1)).transform.Find("Names");
        return names.Find("ThreeStars").gameObject.activeSelf ? 3 : names.Find("OneStar").gameObject.activeSelf ? 1 : 0;
    }

    static bool Open(Game game, int t) { return game.Named("Tournament" + (t + 1)).GetComponent<Button>().interactable; }

    [Fact]
    public void TheFirstTournamentIsWonByPlayingItsThreeMatchesAndItsFinalUnlocksTheNextRaisesTheStatsAndShowsTheTrophyAndStars()
    {
        var game = ToBracket(Game.AtMainMenu(), 0, true);
        Assert.False(Open(game, 1));
        // The bracket: the player and seven opponents.
        string[] lines = game.Do("show").Split('\n');
        Assert.DoesNotContain(lines, l => l.Contains("SemiFinals"));
        var names = lines.Where(l => l.StartsWith("Canvas/Tournament/Group")).Select(l => l.Split(": ")[1]).ToList();
        Assert.Equal(8, names.Distinct().Count());
        Assert.Equal("You", names[7]);
        // Each round: the look the code picks for the opponent's slot (its image ID), and the slot the player wins into.
        var rounds = new[] { ("Outfit2", "SemiFinalsB2"), ("Outfit5", "Finals2"), ("Outfit3", "Winner") };
        int dominated = 0;
        for (int round = 0; round < 3; round++)
        {
            var (outfit, next) = rounds[round];
            game.Do("call TournamentManager.OnPlayButtonClicked", "wait 1");
            if (round == 0) game.Do("call InstructionHandler.CloseButtonClick");
            Assert.Equal("21 1 " + round, string.Join(" ", new[] { "CurrentPoints", "CurrentSets", "ChampionshipMatchNumber" }.Select(m => game.Get("GameConfig." + m))));
            Assert.Equal(outfit, game.Get("GameConfig.CurrentAIPhysicalAttribute.CurrentOutfit"));
            Assert.InRange(float.Parse(game.Get("AIManager.mAIAccuracy")), 25f, 28f);
            QuickMatchTests.Play(game);
            Assert.Equal("True", game.Get("GamePlayManager.isPlayerWin"));
            if (game.Get("UIGameManager.DidPlayerDominate") == "True") dominated++;
            string screen = game.Do("wait 1", "show");
            Assert.Equal(round == 2, screen.Contains("Canvas/TournamentWonScreen/TournamentName: YOU HAVE WON \n\nDENMARK NORTHERN LIGHTS CUP"));
            if (round == 2) Assert.Equal("Trophy0", game.Get("TournamentWonScreen.m_imgTrophy.sprite.name"));
            if (round == 2) Assert.DoesNotContain("TournamentWonScreen", game.Do("wait 6", "show"));

            // Next: the bracket, the player moved on to the next round past the opponent beaten, saved.
            string bracket = game.Do("call GameOverScreen.OnNextButtonClicked", "wait 1", "show");
            Assert.Contains("Canvas/Tournament/" + next + "/Name: You", bracket);
            Assert.True(File.Exists(Save(game, 0)));
        }
        Assert.Contains("Canvas/Tournament/PlayButton/Text: REPLAY", game.Do("show"));
        Assert.Equal("20", game.Get("GameConfig.PrimaryPlayerAttributes.Agility"));

        // The map after a new start: the second tournament open, the first with its stars (three for two dominated wins).
        game = game.Restart();
        game.Do("wait 5", "call Mainmenu.SelectAction Career", "call CharacterSelection.OnNextButtonClicked", "wait 0.5");
        Assert.True(Open(game, 1));
        Assert.False(Open(game, 2));
        Assert.Equal(dominated >= 2 ? 3 : 1, Stars(game, 0));
        Assert.Equal(0, Stars(game, 1));
        Assert.Contains("Canvas/Tournament/Winner/Name: You", game.Do("call TournamentManager.LoadTournament 0", "call Mainmenu.SelectAction Tournament", "show"));
    }

    [Fact]
    public void ALostMatchShowsTheTournamentLostPopupAndTheTournamentStartsOverAsItDoesWhenAMatchIsLeft()
    {
        var game = ToBracket(Game.AtMainMenu(), 0, true);
        Assert.Contains("Canvas/Tournament/SemiFinalsB2/Name: You", Round(game, true));
        game.Do("call TournamentManager.OnPlayButtonClicked", "wait 1");
        QuickMatchTests.Play(game, returns: false);
        Assert.False(File.Exists(Save(game, 0)));
        string screen = game.Do("call GameOverScreen.OnMenuClicked", "wait 1", "show");
        Assert.Contains("Canvas/TournamentLostPopup/Message: YOU LOST THE MATCH. THE TOURNAMENT STARTS OVER.", screen);
        Assert.True(game.Shown("MainMenu"));
        game.Do("call Mainmenu.OnBackInTournamentLostPopupClicked");
        Assert.False(game.Shown("TournamentLostPopup"));

        // Nothing is in progress: the bracket is back at the quarter-finals.
        string bracket = ToBracket(game, 0, true).Do("show");
        Assert.DoesNotContain("SemiFinals", bracket);
        Assert.Contains("Canvas/Tournament/PlayButton/Text: PLAY", bracket);

        // Leaving a match through the pause panel warns that the tournament is lost, and loses it the same way.
        Assert.Contains("Canvas/Tournament/SemiFinalsB2/Name: You", Round(game, true));
        game.Do("call TournamentManager.OnPlayButtonClicked", "wait 1", "call UIGameManager.Action Pause", "call UIGameManager.Action MainMenu", "wait 0.5");
        Assert.Contains("current match and tournament will be lost", game.Do("show"));
        screen = game.Do("call ConfirmationPopup.OnYesClicked", "wait 1", "show");
        Assert.Contains("Canvas/TournamentLostPopup/Message: YOU LOST THE MATCH. THE TOURNAMENT STARTS OVER.", screen);
        Assert.False(File.Exists(Save(game, 0)));
        Assert.Equal("False", game.Get("TournamentManager.IsAnyTournamentActive"));
    }

    [Fact]
    public void AWonTournamentIsReplayedAfterAConfirmationFromAFreshBracketWithoutASecondUnlockOrStatRaise()
    {
        var game = ToBracket(Game.AtMainMenu(), 0, true);
        Round(game, true);
        Round(game, true);
        string bracket = Round(game, true);
        Assert.Contains("Canvas/Tournament/Winner/Name: You", bracket);
        Assert.Contains("Canvas/Tournament/PlayButton/Text: REPLAY", bracket);

        // No keeps the won bracket; Yes deletes its data and starts the quarter-final at once.
        game.Do("call TournamentManager.OnPlayButtonClicked", "wait 0.5");
        Assert.Contains("Canvas/Tournament/ReplayTournamentConfirmation/Panel/Message: Play this tournament again? Its bracket starts over.", game.Do("show"));
        game.Do("call ConfirmationPopup.OnNoClicked", "wait 0.5");
        Assert.False(game.Shown("ReplayTournamentConfirmation"));
        Assert.True(File.Exists(Save(game, 0)));
        game.Do("call TournamentManager.OnPlayButtonClicked", "wait 0.5", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.Equal("0", game.Get("GameConfig.ChampionshipMatchNumber"));
        Assert.False(File.Exists(Save(game, 0)));
        bracket = Back(game, true);
        Assert.Contains("Canvas/Tournament/SemiFinalsB2/Name: You", bracket);
        Assert.DoesNotContain("Winner", bracket);
        Assert.Contains("Canvas/Tournament/PlayButton/Text: PLAY", bracket);

        // Won again: the next tournament was already open, so nothing more opens and the stats rise once only.
        Round(game, true);
        Assert.Contains("Canvas/Tournament/Winner/Name: You", Round(game, true));
        Assert.Equal("20", game.Get("GameConfig.PrimaryPlayerAttributes.Agility"));
        Assert.Equal("1", game.Get("TournamentManager.CompletedTournamentCount"));
    }

    [Fact]
    public void OnlyATournamentInProgressMakesTheLockerRoomAskBeforeAChangeOfCharacterThatResetsEveryTournament()
    {
        var game = ToBracket(Game.AtMainMenu(), 0, true);
        for (int round = 0; round < 3; round++) Round(game, true);

        // A won tournament is not in progress: Career asks for the character again, and the locker room changes it at once.
        game.Do("call Mainmenu.SelectAction MainMenu", "call Mainmenu.SelectAction LockerRoom", "wait 1", "call InstructionHandler.CloseButtonClick");
        game.Do("call ShopManager.OnCharacterClicked", "wait 1");
        Assert.False(game.Shown("CharacterChangeConfirmationPanel"));
        Assert.True(game.Shown("CharacterSelectionScreen"));
        game.Do("call CharacterSelection.OnNextButtonClicked", "call Mainmenu.SelectAction MainMenu");

        // The second tournament's quarter-final won: now the change asks, No keeps it, and Yes resets every tournament.
        ToBracket(game, 1, true);
        Round(game, true);
        game.Do("call Mainmenu.SelectAction MainMenu", "call Mainmenu.SelectAction LockerRoom", "wait 1", "call ShopManager.OnCharacterClicked", "wait 1");
        Assert.True(game.Shown("CharacterChangeConfirmationPanel"));
        game.Do("call ConfirmationPopup.OnNoClicked", "wait 1");
        Assert.True(game.Shown("Shop"));
        Assert.Equal("True", game.Get("TournamentManager.IsAnyTournamentActive"));
        game.Do("call ShopManager.OnCharacterClicked", "wait 1", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.True(game.Shown("CharacterSelectionScreen"));
        Assert.False(File.Exists(Save(game, 0)) || File.Exists(Save(game, 1)));
        game.Do("call CharacterSelection.OnNextButtonClicked", "call Mainmenu.SelectAction MainMenu");
        ToBracket(game, 0, true);
        Assert.False(Open(game, 1));
        Assert.Equal(0, Stars(game, 0));
    }
}
