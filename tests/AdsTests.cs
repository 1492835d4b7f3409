/*
 * Checks the game's Chartboost ads as reached through the main menu's states: the rewarded video
 * from the earn-coins screen and from the power-ups flow, a static interstitial, and the case
 * where no ad loads. Tests count Chartboost.Shown before acting and inspect only entries added
 * afterwards, so ads shown by earlier tests do not count. Chartboost.FailToLoad is static and is
 * reset in a finally block.
 */
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    [Fact]
    public void TheEarnFreeCoinsVideoPays150AndReturnsToTheEarnScreen()
    {
        var game = Game.AtMainMenu();
        int shown = Chartboost.Shown.Count;
        // "wait 0.04" catches the menu while the video is still showing.
        game.Do("call Mainmenu.SelectAction EarnMoreCoins", "call EarnFreeCoinsHandler.OnWatchVideosClicked", "wait 0.04");
        Assert.Equal("ShowVideoAds", game.Get("Mainmenu.CurrentState"));

        string screen = game.Do("wait 1", "show");
        Assert.Equal("RewardedVideo@Default", Assert.Single(Chartboost.Shown.Skip(shown)));
        Assert.Contains("DFToastMessage/ToastMessage/Text: Congrats! 150 coins credited", screen);
        Assert.Equal("EarnMoreCoins", game.Get("Mainmenu.CurrentState"));
        Assert.True(game.Shown("EarnMoreCoins"));
        // A new game on the same data folder reads 150, so the payment was saved.
        Assert.Equal("150", Game.AtMainMenu(game.Data).Get("GameConfig.CurrentCoins"));
    }

    [Fact]
    public void WithTooFewCoinsForAPowerUpTheVideosPay150AndThePowerUpsScreenFollows()
    {
        var game = Game.AtMainMenu();
        // 100 coins is too few for the health power-up, so the flow ends at the earn-coins screen:
        // 100 plus 150 is 250.
        GameConfig.Instance.IncreaseCurrentCoins(100);
        game.Do("call Mainmenu.SelectAction Powerups", "wait 1", "call PowerupsScreen.OnBuyItemClicked health", "wait 1",
            "call ConfirmationPopup.OnYesClicked", "wait 1", "call EarnFreeCoinsHandler.OnWatchVideosClicked", "wait 1");
        Assert.Equal("250", game.Get("GameConfig.CurrentCoins"));

        // Where there is no main menu (in a match), the power-ups screen asks for the video itself.
        game.Do("call Mainmenu.BackHandler", "call Mainmenu.SelectAction Powerups", "call RewardedAds.ShowVideoAd PowerUpsScreen", "wait 1");
        // 250 plus the second 150 is 400.
        Assert.Contains("Canvas/PowerUps/CoinsText: 400", game.Do("show"));
        // The Protection buy button is checked to be fully opaque after the second payment.
        Assert.Equal(1f, game.Named("Protection").transform.Find("BuyButton").GetComponent<Image>().color.a);
    }

    [Fact]
    public void AnInterstitialShowsAndCloses()
    {
        var game = Game.AtMainMenu();
        int shown = Chartboost.Shown.Count;
        // Checked mid-show, while the interstitial is still the current state.
        game.Do("call Mainmenu.SelectAction ShowStaticInterstitialAd", "wait 0.04");
        Assert.Equal("ShowStaticInterstitialAd", game.Get("Mainmenu.CurrentState"));
        game.Do("wait 1");
        Assert.Equal("Interstitial@Home Screen", Assert.Single(Chartboost.Shown.Skip(shown)));
        // Once the interstitial closes, the menu has left its state.
        Assert.NotEqual("ShowStaticInterstitialAd", game.Get("Mainmenu.CurrentState"));
    }

    [Fact]
    public void WhenNoAdLoadsNothingIsShownOrPaid()
    {
        // Static flag; the finally block resets it so later tests get ads again.
        Chartboost.FailToLoad = true;
        try
        {
            var game = Game.AtMainMenu();
            int shown = Chartboost.Shown.Count;
            game.Do("call Mainmenu.SelectAction EarnMoreCoins", "call EarnFreeCoinsHandler.OnWatchVideosClicked", "wait 1",
                "call Mainmenu.SelectAction ShowStaticInterstitialAd", "wait 1");
            Assert.Equal(shown, Chartboost.Shown.Count);
            Assert.Equal("0", game.Get("GameConfig.CurrentCoins"));
            // No video played, so the menu stays on the earn-coins screen.
            Assert.Equal("EarnMoreCoins", game.Get("Mainmenu.CurrentState"));
        }
        finally { Chartboost.FailToLoad = false; }
    }
}
