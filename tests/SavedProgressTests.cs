/*
 * Drives a fresh game through claiming the daily bonus, adding and saving coins, buying a racket
 * and a health powerup, and turning music off, then quits and restarts to check that each outcome
 * was restored.
 */
using Xunit;

public class SavedProgressTests
{
    [Fact]
    public void CoinsGearPowerupsSettingsAndDailyBonusSurviveQuittingAndStartingAgain()
    {
        var game = Game.AtMainMenu();
        game.Do("call DailyBonus.ScheduleTimer", "wait 1", "call Mainmenu.Close DailyBonus");
        GameConfig.Instance.IncreaseCurrentCoins(1000);
        // The save is requested right after the coin grant, before the purchases spend from it.
        GameConfig.Instance.RequestToSaveFile();
        game.Do("call Mainmenu.SelectAction LockerRoom", "wait 1", "call InstructionHandler.CloseButtonClick",
            "call ShopManager.OnLockerRoomButtonsClicked 0", "wait 1", "call ShopManager.OnPurchaseButtonClicked", "wait 1",
            "call ConfirmationPopup.OnYesClicked", "wait 1", "call ShopManager.OnPurchaseButtonClicked");
        game.Do("call Mainmenu.SelectAction Powerups", "wait 1", "call PowerupsScreen.OnBuyItemClicked health", "wait 1",
            "call ConfirmationPopup.OnYesClicked", "wait 1");
        game.Do("call Mainmenu.SelectAction Settings", "set MusicSlider 0", "quit");

        game = game.Restart();
        // Five seconds give the restarted menu time to pop up the daily bonus, so its absence
        // shows the claimed bonus was kept.
        game.Do("wait 5");
        Assert.False(game.Shown("DailyBonus"));
        // 350 is the balance expected once the racket and the health powerup have both been paid
        // for.
        Assert.Equal("350", game.Get("GameConfig.CurrentCoins"));
        Assert.Equal("Raquet1", game.Get("GameConfig.CurrentPlayerPhysicalAttributes.CurrentRacket"));
        Assert.Equal("4", game.Get("GameConfig.CurrentHealthCounter"));
        Assert.Equal("False", game.Get("GameConfig.IsMusicOn"));
        Assert.Equal("True", game.Get("GameConfig.IsSFXOn"));
        Assert.Equal("False", game.Get("AudioManager.m_audioBackgroundSound.IsPlaying"));
        Assert.Equal("0", game.Do("call Mainmenu.SelectAction Settings", "get SettingsScreen._MusicSlider.value"));
    }
}
