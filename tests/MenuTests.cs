/*
 * Checks the startup sequence and panel navigation. The first test builds the Game itself rather
 * than using AtMainMenu, so it can see the splash after 3 seconds and the main menu by 5. A first
 * start shows the daily bonus and the quick tour and writes the config and login save files. The
 * second test shows that escape returns from a panel to the menu, and from the menu asks to quit;
 * Engine.QuitRequested records only a confirmed quit.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstStartShowsTheMenuWithTheDailyBonusAndTheTourAndWritesTheSaveFiles()
    {
        var game = new Game();
        game.Do("wait 3");
        Assert.StartsWith("Splash", game.Do("show"));
        game.Do("wait 2");
        Assert.StartsWith("MainMenu", game.Do("show"));
        Assert.True(game.Shown("DailyBonus"));
        Assert.True(game.Shown("QuickTour"));
        Assert.True(File.Exists(Path.Combine(game.Data, "GameConfigFile.belmerex")));
        Assert.True(File.Exists(Path.Combine(game.Data, "LoginDataFile.belmerex")));

        string screen = game.Do("call Mainmenu.Close DailyBonus", "show");
        // Closing the bonus without claiming it leaves coins and experience at 0.
        Assert.Contains("Canvas/MainMenu/CoinText: 0", screen);
        Assert.Contains("Canvas/MainMenu/ExperienceText: 0", screen);
    }

    [Fact]
    public void PanelsOpenAndCloseAndBackFromTheMenuAsksToQuit()
    {
        var game = Game.AtMainMenu();
        // Clears the bonus, the tour and a popup so that the later checks see only the panels they
        // open.
        game.Do("call Mainmenu.Close DailyBonus", "call QuickTourScreen.OnCloseClicked", "call PopupMessage.OnCloseClicked", "wait 2");
        Assert.False(game.Shown("QuickTour"));

        game.Do("call Mainmenu.SelectAction Settings");
        Assert.True(game.Shown("Settings"));
        Assert.False(game.Shown("MainMenu"));
        game.Do("key escape");
        Assert.False(game.Shown("Settings"));
        Assert.True(game.Shown("MainMenu"));

        game.Do("call Mainmenu.SelectAction Notification");
        Assert.True(game.Shown("Notifications"));
        game.Do("key escape");
        Assert.False(game.Shown("Notifications"));
        Assert.True(game.Shown("MainMenu"));

        // Escape on the main menu itself opens the exit confirmation instead of closing anything.
        game.Do("key escape", "wait 1");
        Assert.True(game.Shown("ExitConfirmation"));
        game.Do("call ConfirmationPopup.OnNoClicked", "wait 1");
        Assert.False(game.Shown("ExitConfirmation"));
        // No closes the confirmation without a quit request.
        Assert.False(Engine.QuitRequested);

        game.Do("key escape", "wait 1", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.True(Engine.QuitRequested);
    }
}
