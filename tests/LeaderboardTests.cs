/*
 * Checks the leaderboards against a service file and a Facebook profile that Phone writes through
 * AccountTests.Phone. The service holds 36 accounts: 31 friends F0 to F30 scoring 1000 to 1300,
 * and 5 accounts S0 to S4 scoring 5000 to 5004 with no Facebook id. The AccountTests profile's
 * friend list is replaced with the 31 friend ids. Rows rebuilds each board row from the "show"
 * dump as "rank name score", so the tests compare ranks and text. Other tests cover the friends
 * tab, an account without Facebook, the sign-in requirement, a failed load and the legacy boards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using PlayFab;
using Xunit;

public class LeaderboardTests
{
    /// <summary>
    /// Path prefixes that pick out each board's lines in the "show" dump.
    /// </summary>
    const string Global = "Canvas/Leaderboard/GlobalBoard/", Friends = "Canvas/Leaderboard/FriendsBoard/";

    /// <summary>A phone whose Facebook user is Dia, friend of 31 players (1000 to 1300 points) on a service that also
    /// holds 5 stars (5000 to 5004) who are not her friends.</summary>
    static Game Phone()
    {
        // Example: i = 30 gives F30 with Facebook id 2031 and 1300 points; the S accounts have a
        // null id, so no one's friend list can match them.
        var players = Enumerable.Range(0, 31).Select(i => (id: "F" + i, name: "Friend" + i, fb: (2001 + i).ToString(), score: 1000 + i * 10))
            .Concat(Enumerable.Range(0, 5).Select(i => (id: "S" + i, name: "Star" + i, fb: (string)null, score: 5000 + i)));
        // Each account carries a "score" statistic whose Order is its position in the list; 36 is
        // the number of accounts.
        string service = JsonSerializer.Serialize(new
        {
            Updates = 36,
            Accounts = players.Select((p, i) => new { PlayFabId = p.id, DisplayName = p.name, FacebookId = p.fb,
                Statistics = new Dictionary<string, object> { ["score"] = new { Value = p.score, Order = i } } })
        });
        // Plain text replacement: ["1002"] becomes the ids 2001 to 2031. If the profile lacks that
        // exact text, nothing changes.
        string dia = AccountTests.Dia.Replace("[\"1002\"]", "[" + string.Join(",", Enumerable.Range(2001, 31).Select(id => "\"" + id + "\"")) + "]");
        return AccountTests.Phone(("PlayFab.json", service), ("facebook.json", dia));
    }

    /// <summary>The rows shown under a board: "rank name score" each.</summary>
    static string[] Rows(Game game, string board)
    {
        var texts = game.Do("show").Split('\n').Where(l => l.StartsWith(board)).ToList();
        // Any line containing "/Rank: " marks a row; cutting its last path segment gives the row's
        // path. Its Rank, Name and Score children are then looked up, and Split(": ")[1] keeps the
        // text after the first ": ". Example: ".../Row3/Rank: 6" yields the row ".../Row3".
        return texts.Where(l => l.Contains("/Rank: ")).Select(l => l.Substring(0, l.LastIndexOf('/')))
            .Select(row => string.Join(" ", new[] { "Rank", "Name", "Score" }.Select(t => texts.First(l => l.StartsWith(row + "/" + t + ": ")).Split(": ")[1]))).ToArray();
    }

    static Game LoggedInWithFacebook()
    {
        var game = Phone();
        // Logs in with Facebook, closes the result popup and returns to the main menu before any
        // board is opened.
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnFacebookButtonClicked", "wait 1", "call PopupMessage.OnCloseClicked", "wait 1",
            "call Mainmenu.SelectAction MainMenu");
        return game;
    }

    [Fact]
    public void GlobalBoardShowsTheTop30AndPinsThePlayersOwnRowUntilASubmittedScoreBringsItIn()
    {
        var game = LoggedInWithFacebook();
        // A score of 20 lies below all 36 accounts, so the player ranks 37th; the board shows the
        // top 30 plus the player's pinned row, 31 rows in all.
        game.Do("call PlayFabManager.SubmitScore 20", "call Mainmenu.SelectAction Leaderboard", "wait 1");
        var rows = Rows(game, Global);
        Assert.Equal(31, rows.Length);
        // Indexes 0, 4, 5, 29 and 30: the S accounts hold ranks 1 to 5, and friends start at 6;
        // rank 30 is Friend6 with 1000 + 6 × 10 = 1060.
        Assert.Equal(new[] { "1 Star4 5004", "5 Star0 5000", "6 Friend30 1300", "30 Friend6 1060", "37 Dia Reyes 20" }, rows.Where((r, i) => new[] { 0, 4, 5, 29, 30 }.Contains(i)));
        Assert.False(game.Shown("Loading"));

        // 1305 beats Friend30's 1300 but not the S accounts, so the player ranks 6th. Being inside
        // the top 30, the player needs no pinned row, and only 30 rows show.
        game.Do("call PlayFabManager.SubmitScore 1305", "key escape", "call Mainmenu.SelectAction Leaderboard", "wait 1");
        rows = Rows(game, Global);
        Assert.Equal(30, rows.Length);
        Assert.Equal("6 Dia Reyes 1305", rows[5]);
        Assert.False(game.Shown("LocalUserRow"));
    }

    [Fact]
    public void FriendsTabShowsTheTop30FriendsAndThePlayersRankAmongThem()
    {
        var game = LoggedInWithFacebook();
        // Tabs switch by setting their toggles rather than by calling a handler.
        game.Do("call PlayFabManager.SubmitScore 20", "call Mainmenu.SelectAction Leaderboard", "wait 1", "set FriendsButton true", "wait 1");
        Assert.False(game.Shown("GlobalBoard"));
        var rows = Rows(game, Friends);
        Assert.Equal(31, rows.Length);
        // Counting friends only, all 31 friends rank above 20, so the player is 32nd; the top 30
        // end with Friend1 at 1010, and Friend0 drops out.
        Assert.Equal(new[] { "1 Friend30 1300", "30 Friend1 1010", "32 Dia Reyes 20" }, rows.Where((r, i) => new[] { 0, 29, 30 }.Contains(i)));

        game.Do("set GlobalButton true");
        Assert.Equal("37 Dia Reyes 20", Rows(game, Global).Last());
    }

    [Fact]
    public void WithoutFacebookTheFriendsTabAsksToLinkItAndLeadsToTheAccount()
    {
        var game = Phone();
        // Signs up by email, so the account has no Facebook link; with no score yet it still ranks
        // 37th with 0.
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked", "set SignUpEmail a@b.com", "set SignUpConfirmEmail a@b.com",
            "set SignUpPassword secret1", "set SignUpConfirmPassword secret1", "set SignUpUserName player1", "call SignUpHandler.OnSignUpButtonClicked", "wait 1",
            "call PopupMessage.OnCloseClicked", "wait 1", "call Mainmenu.SelectAction MainMenu", "call Mainmenu.SelectAction Leaderboard", "wait 1");
        Assert.Equal("37 player1 0", Rows(game, Global).Last());
        game.Do("set FriendsButton true", "wait 1");
        // Without Facebook the friends tab shows a link popup; closing it leaves the board for the
        // profile panel and its link button.
        Assert.Contains("Canvas/LinkFacebookPopup/Panel/Message: LINK YOUR FACEBOOK ACCOUNT TO SEE YOUR FRIENDS' SCORES", game.Do("show"));
        game.Do("call PopupMessage.OnCloseClicked", "wait 1");
        Assert.False(game.Shown("Leaderboard"));
        Assert.True(game.Shown("ProfilePanel"));
        Assert.True(game.Shown("LinkFacebookButton"));
    }

    [Fact]
    public void ABoardNeedsASignInAndAFailedLoadShowsAnErrorAndLeavesIt()
    {
        // A fresh start is not signed in, so the board is refused with a popup that leads to the
        // login panel.
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction MainMenu", "call Mainmenu.SelectAction Leaderboard", "wait 1");
        Assert.Contains("Canvas/SignInForLeaderboardPopup/Panel/Title: SIGN IN", game.Do("show"));
        Assert.False(game.Shown("Leaderboard"));
        game.Do("call PopupMessage.OnCloseClicked", "wait 1");
        Assert.True(game.Shown("LoginPanel"));

        game = LoggedInWithFacebook();
        // ForceConnectionError is static; finally clears it even when a command fails, so later
        // tests, which Game runs one at a time, start without it.
        try
        {
            PlayFabClientAPI.ForceConnectionError = true;
            game.Do("call Mainmenu.SelectAction Leaderboard", "wait 1");
        }
        finally { PlayFabClientAPI.ForceConnectionError = false; }
        Assert.Contains("Canvas/LeaderboardErrorPopup/Panel/Title: LEADERBOARD", game.Do("show"));
        Assert.False(game.Shown("Leaderboard"));
        Assert.True(game.Shown("MainMenu"));
    }

    [Fact]
    public void TheLegacyBoardsLogInWithFacebookAndListTheTopAndTheFriends()
    {
        var game = Phone();
        // The legacy path: choose the board type, then log in with Facebook from the friends
        // board.
        game.Do("call Mainmenu.SelectAction MainMenu", "call Mainmenu.LeaderboardOptions Choose", "call Mainmenu.ShowLeaderboard Friends",
            "call FacebookLeaderboard.LoginFacebook", "wait 1");
        string shown = game.Do("show");
        Assert.Contains("Canvas/FriendsLeaderboard/Content/FriendsLeaderboarditem0/Description: Friend30", shown);
        Assert.Contains("Canvas/FriendsLeaderboard/Content/FriendsLeaderboarditem29/Score: 1010", shown);
        // The legacy friends list holds items 0 to 29 only, and the player's own position, 32,
        // shows apart from it.
        Assert.DoesNotContain("FriendsLeaderboarditem30", shown);
        Assert.Contains("Canvas/FriendsLeaderboard/UserScore/Position: 32", shown);

        shown = game.Do("call Mainmenu.LeaderboardOptions Back", "call Mainmenu.ShowLeaderboard Global", "wait 1", "show");
        Assert.Contains("Canvas/GlobalLeaderboard/Scroll View/Viewport/Content/GlobalLeaderboarditem0/Description: Star4", shown);
        Assert.Contains("Canvas/GlobalLeaderboard/Scroll View/Viewport/Content/GlobalLeaderboarditem29/Position: 30", shown);
        Assert.Contains("Canvas/GlobalLeaderboard/UserScore/Position: 37", shown);
        Assert.Contains("Canvas/GlobalLeaderboard/UserScore/Description: Dia Reyes", shown);
        // The legacy flow must leave PlayFabSettings with the title id that PlayFabManager
        // declares.
        Assert.Equal(PlayFabManager.TitleId, PlayFabSettings.TitleId);
    }
}
