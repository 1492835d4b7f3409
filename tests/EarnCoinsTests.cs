/*
 * Checks the earn-free-coins tiles and the share buttons by calling their handlers directly,
 * reading the coin balance and the URLs recorded in Application.OpenedURLs. Game points web
 * requests at an address where nothing answers, so every reward here is paid without any server
 * reply. Click notes how many URLs were already recorded, runs its calls and returns only the
 * links opened after that.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EarnCoinsTests
{
    /// <summary>Clicks the tiles and returns the coins and the links opened meanwhile.</summary>
    static (string coins, string[] links) Click(Game game, params string[] handlers)
    {
        int before = Application.OpenedURLs.Count;
        // Each handler becomes a "call" command, and one wait follows all of them so that every
        // reward lands before the balance is read.
        game.Do(handlers.Select(h => "call " + h).Concat(new[] { "wait 1" }).ToArray());
        return (game.Get("GameConfig.CurrentCoins"), Application.OpenedURLs.Skip(before).ToArray());
    }

    /// <summary>
    /// Seven handlers; a pass over all of them opens six links.
    /// </summary>
    static readonly string[] s_tiles =
    {
        "EarnFreeCoinsHandler.OnLikeUsFacebookClicked", "EarnFreeCoinsHandler.OnFollowUsTwitterClicked",
        "EarnFreeCoinsHandler.OnFollowUsGooglePlusClicked", "EarnFreeCoinsHandler.OnRateUsClicked",
        "EarnFreeCoinsHandler.OnYouTubeClicked", "EarnFreeCoinsHandler.OnTriviaClicked", "EarnFreeCoinsHandler.OnPlanYourGoalClicked"
    };

    [Fact]
    public void EachTilePaysItsCoinsAndOpensItsLinkWithNoServerAnswer()
    {
        var game = Game.AtMainMenu();
        string screen = game.Do("call Mainmenu.SelectAction EarnMoreCoins", "show");
        Assert.Contains("Canvas/EarnMoreCoins/SignInMyAccountTile/Text: Sign In", screen);
        Assert.Contains("Canvas/EarnMoreCoins/SignInMyAccountTile/Coins: 500 Coins", screen);

        var (coins, links) = Click(game, s_tiles);
        // From an empty balance the seven tiles pay 5400 together.
        Assert.Equal("5400", coins);
        Assert.Equal(6, links.Length);
        Assert.Contains("facebook.com", links[0]);
        Assert.Contains("twitter.com", links[1]);
        Assert.Contains("plus.google.com", links[2]);
        Assert.Contains("youtube.com", links[3]);
        Assert.Contains("Canvas/MainMenu/CoinText: 5400", game.Do("call Mainmenu.BackHandler", "show"));

        (coins, links) = Click(game, "Mainmenu.ShareTwitter", "Mainmenu.ShareAndroidText", "Mainmenu.shareFacebook");
        // The three share calls add 1100 (6500 − 5400), and only the Twitter share opens a link, a
        // tweet intent.
        Assert.Equal("6500", coins);
        Assert.StartsWith("http://twitter.com/intent/tweet?text=", Assert.Single(links));
    }

    [Fact]
    public void OneTimeAndDailyRewardsAreNotPaidAgainEvenAfterARestartWhileYouTubePaysEachTime()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction EarnMoreCoins");
        Assert.Equal("5400", Click(game, s_tiles).coins);

        // A second pass adds only 200 (5600 − 5400) while opening the same six links, so the
        // one-time and daily tiles pay nothing the second time.
        var (coins, links) = Click(game, s_tiles);
        Assert.Equal("5600", coins);
        Assert.Equal(6, links.Length);
        Assert.Contains("Come back tomorrow to earn free coins", game.Do("show"));

        // After a relaunch a third pass again adds only 200, so the paid state is read back from
        // disk and not just kept in memory.
        game = Game.AtMainMenu(game.Data);
        game.Do("call Mainmenu.SelectAction EarnMoreCoins");
        Assert.Equal("5800", Click(game, s_tiles).coins);
    }
}
