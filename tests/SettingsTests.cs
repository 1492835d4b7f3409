/*
 * Checks the quick tour and the rules screen, reached from the main menu and from Settings: paging
 * the tour, counting its closes across restarts, and stopping time while the rules show.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void QuickTourPagesAndClosesCountedOnlyOutsideSettings()
    {
        var game = Game.AtMainMenu();
        Assert.True(game.Shown("QuickTour"));
        // Going back on the first page leaves the counter at 0, so back then next ends on page 1.
        game.Do("call ImageScroller.OnSideButtonsPressed 0", "call ImageScroller.OnSideButtonsPressed 1", "wait 1");
        Assert.Equal("1", game.Do("call ImageScroller.GetCurrentCounter"));
        // For page 1 the image strip is shifted 1280 to the left.
        Assert.Equal("-1280", game.Get("ImageScroller.newRectTransformPosition.x"));
        // Three nexts from page 1 stop at page 3, the last, where the Next button is disabled.
        game.Do("call ImageScroller.OnSideButtonsPressed 1", "call ImageScroller.OnSideButtonsPressed 1", "call ImageScroller.OnSideButtonsPressed 1", "wait 1");
        Assert.Equal("3", game.Do("call ImageScroller.GetCurrentCounter"));
        Assert.False(game.Named("NextButton").GetComponent<UnityEngine.UI.Button>().interactable);
        game.Do("call ImageScroller.OnSideButtonsPressed 0", "wait 1");
        Assert.Equal("2", game.Do("call ImageScroller.GetCurrentCounter"));

        // Closing from the main menu also raises a message popup that must be closed; this first
        // close counts as 1.
        game.Do("call QuickTourScreen.OnCloseClicked", "wait 1", "call PopupMessage.OnCloseClicked", "wait 1");
        Assert.False(game.Shown("QuickTour"));
        Assert.Equal("1", game.Get("GameConfig.QuickTourCompletedCounter"));

        // From Settings the tour starts on its first page and closing it is not counted.
        game.Do("call Mainmenu.SelectAction Settings", "call SettingsScreen.OnShowQuickTourClicked");
        Assert.Equal("0", game.Do("call ImageScroller.GetCurrentCounter"));
        game.Do("call QuickTourScreen.OnCloseClicked");
        Assert.False(game.Shown("QuickTour"));
        Assert.Equal("1", game.Get("GameConfig.QuickTourCompletedCounter"));

        // It shows by itself on each start until it has been closed three times.
        for (int start = 2; start <= 3; start++)
        {
            game = game.Restart();
            game.Do("wait 5");
            Assert.True(game.Shown("QuickTour"));
            game.Do("call QuickTourScreen.OnCloseClicked", "wait 1", "call PopupMessage.OnCloseClicked", "wait 1");
        }
        game = game.Restart();
        game.Do("wait 5");
        Assert.False(game.Shown("QuickTour"));
    }

    [Fact]
    public void RulesPauseTheGameUntilClosedByTheirButtonOrTheBackKey()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction Settings", "call SettingsScreen.OnShowRulesClicked");
        Assert.True(game.Shown("RulesScreen"));
        Assert.Equal(0f, Time.timeScale);
        // The back key closes the rules, restarts time and leaves the menu in Settings.
        game.Do("key escape");
        Assert.False(game.Shown("RulesScreen"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Settings", game.Get("Mainmenu.CurrentState"));

        // HideRules closes them the same way as the back key.
        game.Do("call SettingsScreen.OnShowRulesClicked", "call Mainmenu.HideRules");
        Assert.False(game.Shown("RulesScreen"));
        Assert.Equal(1f, Time.timeScale);
    }
}
