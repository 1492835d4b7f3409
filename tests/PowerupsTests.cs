/*
 * Checks buying power-ups with coins. WithCoins adds coins through GameConfig.Instance, asks for a
 * save and opens the power-ups screen. The balances give the prices: health 250 (1100 → 850),
 * investment 500 (850 → 350) and protection 350 (350 → 0). Each counter starts at 3, as the second
 * test shows, and reaches 4 after one purchase. A relaunch proves the coins and counters were
 * saved.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerupsTests
{
    static Game WithCoins(int coins)
    {
        var game = Game.AtMainMenu();
        GameConfig.Instance.IncreaseCurrentCoins(coins);
        GameConfig.Instance.RequestToSaveFile();
        game.Do("call Mainmenu.SelectAction Powerups", "wait 1");
        return game;
    }

    [Fact]
    public void PowerUpsAreBoughtForTheirPricesCountedAndSaved()
    {
        var game = WithCoins(1100);
        Assert.True(game.Shown("PlayButton"));
        // Each step buys one item with Yes and checks the remaining balance and that row's
        // counter.
        foreach (var (item, row, coinsLeft) in new[] { ("health", "Health", 850), ("investment", "Investment", 350), ("protection", "Protection", 0) })
        {
            string screen = game.Do("call PowerupsScreen.OnBuyItemClicked " + item, "call ConfirmationPopup.OnYesClicked", "wait 1", "show");
            Assert.Contains("Canvas/PowerUps/CoinsText: " + coinsLeft, screen);
            Assert.Contains("Canvas/PowerUps/MiddlePanel/" + row + "/Counter: 4", screen);
        }

        // Relaunching on the same folder reads the balance and counters back from disk.
        game = Game.AtMainMenu(game.Data);
        Assert.Equal("0", game.Get("GameConfig.CurrentCoins"));
        Assert.Equal("4", game.Get("GameConfig.CurrentHealthCounter"));
        Assert.Equal("4", game.Get("GameConfig.CurrentInvestmentCounter"));
        Assert.Equal("4", game.Get("GameConfig.CurrentProtectionCounter"));
    }

    [Fact]
    public void TooFewCoinsOffersToEarnCoinsAndNothingIsBoughtUnlessConfirmed()
    {
        var game = WithCoins(300);
        // A buy button's image alpha is 1 when the item is affordable and 0.35 when not; with 300
        // coins only health (250) is affordable.
        float Alpha(string row) => game.Named(row).transform.Find("BuyButton").GetComponent<Image>().color.a;
        Assert.Equal(1f, Alpha("Health"));
        Assert.Equal(0.35f, Alpha("Investment"));
        Assert.Equal(0.35f, Alpha("Protection"));

        // No on an affordable item only closes the confirmation, and the counters below stay at 3.
        game.Do("call PowerupsScreen.OnBuyItemClicked health", "wait 1", "call ConfirmationPopup.OnNoClicked", "wait 1");
        Assert.False(game.Shown("BuyConfirmation"));

        game.Do("call PowerupsScreen.OnBuyItemClicked investment", "wait 1");
        Assert.True(game.Shown("InsufficientFundsConfirmation"));
        Assert.False(game.Shown("BuyConfirmation"));
        game.Do("call ConfirmationPopup.OnNoClicked", "wait 1");
        Assert.True(game.Shown("PowerUps"));
        Assert.False(game.Shown("InsufficientFundsConfirmation"));

        // Yes on the insufficient-funds confirmation leaves for the earn-coins screen without
        // spending anything.
        game.Do("call PowerupsScreen.OnBuyItemClicked protection", "wait 1", "call ConfirmationPopup.OnYesClicked", "wait 1");
        Assert.True(game.Shown("EarnMoreCoins"));
        Assert.False(game.Shown("PowerUps"));
        Assert.Equal("300", game.Get("GameConfig.CurrentCoins"));
        Assert.Equal("3", game.Get("GameConfig.CurrentHealthCounter"));
        Assert.Equal("3", game.Get("GameConfig.CurrentInvestmentCounter"));
        Assert.Equal("3", game.Get("GameConfig.CurrentProtectionCounter"));

        // The same from the locker room: the main menu then forgets it, and a quick match goes on to the match setup.
        game.Do("key escape", "call Mainmenu.SelectAction LockerRoom", "wait 1", "call InstructionHandler.CloseButtonClick", "call Mainmenu.SelectAction Powerups",
            "call PowerupsScreen.OnBuyItemClicked protection", "wait 1", "call ConfirmationPopup.OnYesClicked", "wait 1", "key escape", "call Mainmenu.SelectAction QuickMatch");
        // Even after the detour through the locker room, a quick match still opens character
        // selection.
        Assert.Contains("Canvas/CharacterSelectionScreen/NextButton/Text: NEXT", game.Do("show"));
    }
}
