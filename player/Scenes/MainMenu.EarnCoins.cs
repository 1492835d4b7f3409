// Scene "MainMenu": the EarnCoins panel: the sign-in / my-account tile, a tile for each way to earn coins, and back.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the earn-coins panel on menu.EarnMoreCoins and leaves canvas unused. The tile clicks
    /// go to the EarnFreeCoinsHandler added to that panel, and Back goes to the menu's own
    /// BackHandler.
    /// </summary>
    static void MainMenuEarnCoins(Mainmenu menu, GameObject canvas)
    {
        var panel = menu.EarnMoreCoins;
        var earn = panel.AddComponent<EarnFreeCoinsHandler>();
        Layout.Text("Title", panel, "EARN FREE COINS");
        var account = Layout.Button("SignInMyAccountTile", panel, earn.OnSignInMyAccountTileClicked);
        // The handler gets the tile's Image and both sprites through its fields. The two sprites
        // are blank and differ only by name.
        Layout.Set(earn, "m_imgSignInMyAccount", account.gameObject.AddComponent<Image>());
        Layout.Set(earn, "m_spriteSignIn", new Sprite { name = "SignIn" });
        Layout.Set(earn, "m_spriteMyAccount", new Sprite { name = "MyAccount" });
        // This lookup runs before the next line creates the Coins Text, so it cannot return that
        // Text. Passing true makes it search inactive children as well.
        Layout.Set(earn, "m_tSignInMyAccountText", account.GetComponentInChildren<Text>(true));
        Layout.Set(earn, "m_tSignInMyAccountCoinsText", Layout.Text("Coins", account.gameObject));
        EarnTile(panel, "WatchVideosTile", earn.OnWatchVideosClicked, "WATCH VIDEOS", "150 Coins");
        EarnTile(panel, "FacebookLikeTile", earn.OnLikeUsFacebookClicked, "LIKE US", "1000 Coins");
        EarnTile(panel, "TwitterFollowTile", earn.OnFollowUsTwitterClicked, "FOLLOW US", "1000 Coins");
        EarnTile(panel, "GooglePlusTile", earn.OnFollowUsGooglePlusClicked, "+1 US", "1000 Coins");
        EarnTile(panel, "RateUsTile", earn.OnRateUsClicked, "RATE US", "2000 Coins");
        EarnTile(panel, "YouTubeTile", earn.OnYouTubeClicked, "WATCH ON YOUTUBE", "200 Coins");
        EarnTile(panel, "TriviaTile", earn.OnTriviaClicked, "TRIVIA", "100 Coins");
        EarnTile(panel, "PlanYourGoalTile", earn.OnPlanYourGoalClicked, "PLAN YOUR GOAL", "100 Coins");
        EarnTile(panel, "DailyBonusTile", earn.OnDailyBonusClicked, "DAILY BONUS", "");
        Layout.Button("BackButton", panel, menu.BackHandler, "BACK");
    }

    /// <summary>A tile: a button with its label and the coins it pays.</summary>
    static void EarnTile(GameObject panel, string name, UnityEngine.Events.UnityAction onClick, string label, string coins)
    {
        // The Coins Text becomes a child of the button's object, next to its label, and shows
        // coins exactly as given, e.g. "150 Coins".
        Layout.Text("Coins", Layout.Button(name, panel, onClick, label).gameObject, coins);
    }
}
