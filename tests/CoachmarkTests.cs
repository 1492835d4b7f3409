/*
 * Checks how coachmarks are shown and dismissed. A named coachmark pauses time until it is closed
 * and shows once per session, and the back key closes one without changing the menu state. A reset
 * in Settings lets each show again. Disabling goes through a confirmation, survives a restart and
 * is undone by the Settings toggle.
 */
using UnityEngine;
using Xunit;

public class CoachmarkTests
{
    [Fact]
    public void ACoachmarkShowsOnceASessionAndPausesUntilClosed()
    {
        var game = Game.AtMainMenu();
        // Showing one coachmark leaves the others hidden and sets the time scale to 0.
        game.Do("call InstructionHandler.ShowCoachmark MainMenuLockerRoomMain");
        Assert.True(game.Shown("Menu_LockerRoomInstructionScreen"));
        Assert.False(game.Shown("Menu_TournamentSelectionInstructionScreen"));
        Assert.Equal(0f, Time.timeScale);

        game.Do("call InstructionHandler.CloseButtonClick", "wait 0.5");
        Assert.False(game.Shown("InstructionHandler"));
        Assert.Equal(1f, Time.timeScale);
        // Closing leaves a hint that tells where the guide can be turned back on.
        Assert.Contains("To enable GUIDE go to Settings > Help", game.Do("show"));

        // A second request for the same coachmark in this session is ignored, and time keeps
        // running.
        game.Do("call InstructionHandler.ShowCoachmark MainMenuLockerRoomMain");
        Assert.False(game.Shown("InstructionHandler"));
        Assert.Equal(1f, Time.timeScale);

        // Another coachmark still shows, and the back key closes it without leaving the menu.
        game.Do("call InstructionHandler.ShowCoachmark MainMenuMapSelection", "key escape");
        Assert.False(game.Shown("InstructionHandler"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MainMenu", game.Get("Mainmenu.CurrentState"));

        // A reset in Settings shows each again this session.
        game.Do("call Mainmenu.SelectAction Settings", "call SettingsScreen.OnResetInstructionsClicked", "call InstructionHandler.ShowCoachmark MainMenuLockerRoomMain");
        Assert.True(game.Shown("Menu_LockerRoomInstructionScreen"));
    }

    [Fact]
    public void DisablingIsConfirmedAndSavedUntilSettingsEnableItAgain()
    {
        var game = Game.AtMainMenu();
        game.Do("call InstructionHandler.ShowCoachmark MainMenuLockerRoomMain", "call InstructionHandler.DisableButtonClick", "wait 1");
        Assert.True(game.Shown("DisableConfirmation"));
        // No keeps the coachmark open and time paused, and instructions stay enabled.
        game.Do("call ConfirmationPopup.OnNoClicked", "wait 1");
        Assert.False(game.Shown("DisableConfirmation"));
        Assert.True(game.Shown("Menu_LockerRoomInstructionScreen"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("True", game.Get("GameConfig.ShouldShowInstructions"));

        game.Do("call InstructionHandler.DisableButtonClick", "wait 1", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.False(game.Shown("InstructionHandler"));
        Assert.Equal(1f, Time.timeScale);

        // After a restart the disabled setting holds, so no coachmark shows.
        game = game.Restart();
        game.Do("wait 5");
        Assert.Equal("False", game.Get("GameConfig.ShouldShowInstructions"));
        game.Do("call InstructionHandler.ShowCoachmark MainMenuMapSelection");
        Assert.False(game.Shown("InstructionHandler"));

        // The toggle re-enables coachmarks at once, and the map coachmark, not yet shown in this
        // session, opens and pauses time.
        game.Do("call Mainmenu.SelectAction Settings", "set InstructionsToggle true", "call InstructionHandler.ShowCoachmark MainMenuMapSelection");
        Assert.True(game.Shown("Menu_TournamentSelectionInstructionScreen"));
        Assert.Equal(0f, Time.timeScale);
    }
}
