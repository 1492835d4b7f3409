/*
 * Drives the game's account flows end to end: email sign-up and login, forgotten password,
 * Facebook and Google login, automatic login on restart, profile submission and Facebook linking.
 * Each test sends text commands to a Game and asserts on popup text, recorded login fields and
 * coin counts. Phone seeds a data folder with device-login files before starting at the main menu.
 * SignUp and LogIn funnel through Say, which keeps only the shared popup's Title and Message
 * lines. ServerStandIn runs a GameServer on a free loopback port for the profile test, and Faulty
 * toggles a process-wide PlayFab connection failure that its one caller resets in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PlayFab;
using UnityEngine.Analytics;
using Xunit;

/// <summary>The game's server stand-in, run in-process on a free port and reached through WWW_SERVER; Down stops it
/// (the game then meets a closed port) and Dispose points WWW_SERVER at no server again.</summary>
public sealed class ServerStandIn : IDisposable
{
    /// <summary>
    /// Folder handed to GameServer; the profile test reads profiles.json from here to see what the
    /// server stored.
    /// </summary>
    public readonly string Data = Game.NewFolder();
    /// <summary>
    /// Guards Down so GameServer.Stop runs at most once, even when a test calls Down and Dispose
    /// then calls it again.
    /// </summary>
    bool m_up = true;

    public ServerStandIn()
    {
        // Binding port 0 makes the OS pick a free loopback port; the probe is stopped at once so
        // GameServer can bind that same number.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Start(port, Data);
        // Set only after GameServer.Start, so any game created from here on is pointed at a server
        // that is already listening.
        Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + port);
    }

    public void Down()
    {
        if (m_up) GameServer.Stop();
        m_up = false;
    }

    public void Dispose()
    {
        Down();
        // Restoring Game.NoServer keeps later tests in the same process from reaching this port
        // after it has been stopped.
        Environment.SetEnvironmentVariable("WWW_SERVER", Game.NoServer);
    }
}

public class AccountTests
{
    /// <summary>
    /// JSON of the device's Facebook user, written as facebook.json; its name field is what the
    /// tests expect as the recorded user name, and one test strips its email and gender fields.
    /// </summary>
    public const string Dia = "{\"id\":\"1001\",\"first_name\":\"Dia\",\"last_name\":\"Reyes\",\"name\":\"Dia Reyes\",\"email\":\"dia@example.com\",\"gender\":\"female\",\"friends\":[\"1002\"]}";
    /// <summary>
    /// Device Google user written as google.json; its id is what the Google test counts in
    /// PlayFab.json.
    /// </summary>
    const string Gia = "{\"id\":\"g-77\",\"name\":\"Gia\",\"email\":\"gia@example.com\"}";
    /// <summary>
    /// Path prefix of the shared popup in the "show" dump; Say keeps only lines under it.
    /// </summary>
    const string Popup = "Canvas/LoginScreen/AccountPopup/Panel/";

    /// <summary>A phone with these files in its data folder (the device's Facebook or Google user, the service's
    /// accounts), at the main menu.</summary>
    public static Game Phone(params (string file, string text)[] files)
    {
        string data = Game.NewFolder();
        // File.WriteAllText throws if the folder does not exist, so the folder is created before
        // any file is written.
        Directory.CreateDirectory(data);
        foreach (var (file, text) in files) File.WriteAllText(Path.Combine(data, file), text);
        return Game.AtMainMenu(data);
    }

    /// <summary>Runs the commands on the account screen and returns the shared popup's title and message.</summary>
    static string Say(Game game, params string[] commands)
    {
        // "wait 1" lets the popup appear before "show" dumps the scene, which is then split into
        // lines.
        string[] shown = game.Do(commands.Concat(new[] { "wait 1", "show" }).ToArray()).Split('\n');
        // Text after the first ": " of each Title and Message line is joined with " / ", in dump
        // order, giving e.g. "EMAIL / THE EMAILS ENTERED DO NOT MATCH"; with no popup shown the
        // result is "", as one test expects.
        return string.Join(" / ", shown.Where(l => l.StartsWith(Popup + "Title") || l.StartsWith(Popup + "Message")).Select(l => l.Substring(l.IndexOf(": ") + 2)));
    }

    static void Close(Game game) { game.Do("call PopupMessage.OnCloseClicked", "wait 1"); }

    /// <summary>Fills the sign-up form (an empty value leaves the field as it is) and presses sign up.</summary>
    static string SignUp(Game game, string email, string email2, string password, string password2, string name)
    {
        // Each entry is "field value", so an empty value leaves the entry ending in a space.
        var fields = new[] { "SignUpEmail " + email, "SignUpConfirmEmail " + email2, "SignUpPassword " + password, "SignUpConfirmPassword " + password2, "SignUpUserName " + name };
        // Entries ending in a space are dropped, so their field keeps whatever it held before; the
        // call is always the last command.
        return Say(game, fields.Where(f => !f.EndsWith(" ")).Select(f => "set " + f).Append("call SignUpHandler.OnSignUpButtonClicked").ToArray());
    }

    static string LogIn(Game game, string email, string password)
    {
        return Say(game, "set LoginEmail " + email, "set LoginPassword " + password, "call LoginHandler.OnSignInButtonClicked");
    }

    /// <summary>The login the game recorded: method, username, logged in for this session, and the analytics user id.</summary>
    static string Recorded(Game game)
    {
        // Fields joined by spaces, e.g. "Email player1 True player1" after an email sign-up; the
        // suffix makes a logging-in screen that is still open fail any equality check.
        return game.Get("GameConfig.LoginMethodUsed") + " " + game.Get("GameConfig.UserName") + " " + game.Get("GameConfig.IsLoggedInForCurrentSession")
            + " " + Analytics.userId + (game.Shown("LoggingInScreen") ? " still logging in" : "");
    }

    /// <summary>
    /// PlayFabClientAPI.ForceConnectionError is static, so it affects every game in the process
    /// until it is turned off again.
    /// </summary>
    static void Faulty(bool on) { PlayFabClientAPI.ForceConnectionError = on; }

    /// <summary>Frames run faster than real time: runs them until the profile upload, real HTTP, has its answer.</summary>
    static void Uploaded(Game game)
    {
        // Bounded at 500 rounds of 10 ms real sleep plus 0.1 s game time, about 5 s of real time;
        // it stops early once LoadingScreen is gone, and when the bound is reached it returns
        // without failing, leaving the assertions that follow to fail.
        for (int i = 0; i < 500 && game.Shown("LoadingScreen"); i++)
        {
            Thread.Sleep(10);
            game.Do("wait 0.1");
        }
    }

    [Fact]
    public void EmailSignUpChecksEachFieldRefusesATakenEmailAndPaysOnceOnClosingThePopup()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked", "wait 0.1");
        // The user name is left empty here, so the missing-field check fires before any format
        // check.
        Assert.Equal("SIGN UP / PLEASE FILL OUT ALL THE FIELDS TO SIGN UP", SignUp(game, "a@b.com", "a@b.com", "secret1", "secret1", ""));
        Assert.Equal("EMAIL / THE EMAILS ENTERED DO NOT MATCH", SignUp(game, "a@b.com", "a@c.com", "secret1", "secret1", "player1"));
        Assert.Equal("EMAIL / THE EMAIL ENTERED IS NOT IN CORRECT FORMAT", SignUp(game, "a@b", "a@b", "secret1", "secret1", "player1"));
        Assert.Equal("PASSWORD / THE PASSWORDS ENTERED DO NOT MATCH", SignUp(game, "a@b.com", "a@b.com", "secret1", "secret2", "player1"));
        Assert.Equal("PASSWORD / THE PASSWORD SHOULD BE AT LEAST 6 CHARACTERS LONG", SignUp(game, "a@b.com", "a@b.com", "abcde", "abcde", "player1"));
        Assert.Equal("USERNAME / THE USERNAME SHOULD BE 6 TO 20 CHARACTERS LONG", SignUp(game, "a@b.com", "a@b.com", "secret1", "secret1", "pl123"));
        // None of the refused attempts created the service's account file.
        Assert.False(File.Exists(Path.Combine(game.Data, "PlayFab.json")));

        Assert.Equal("SIGN UP SUCCESSFUL / THANK YOU FOR SIGNING UP! HAVE FUN PLAYING AND BECOMING THE WORLD BADMINTON CHAMPION",
            SignUp(game, "a@b.com", "a@b.com", "secret1", "secret1", "player1"));
        // Recorded before the popup is closed: the login is already stored, but coins are still 0
        // and are credited only by Close.
        Assert.Equal("Email player1 True player1", Recorded(game));
        Assert.Equal("0", game.Get("GameConfig.CurrentCoins"));
        Close(game);
        Assert.Equal("1500", game.Get("GameConfig.CurrentCoins"));
        Assert.True(game.Shown("ProfilePanel"));

        // Logged out, the same email is taken; a second account pays nothing.
        game.Do("call ProfileHandler.OnLogOutClicked", "call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked");
        // The email differs from the first only by letter case, and is still refused as taken.
        Assert.Equal("EMAIL / THE EMAIL ADDRESS ENTERED IS ALREADY REGISTERED", SignUp(game, "A@b.com", "A@b.com", "secret1", "secret1", "player2"));
        Assert.False(game.Shown("LoggingInScreen"));
        Close(game);
        Assert.StartsWith("SIGN UP SUCCESSFUL", SignUp(game, "c@b.com", "c@b.com", "secret1", "secret1", "player2"));
        Close(game);
        // Still 1500 rather than 3000, so the second sign-up credited nothing.
        Assert.Equal("1500", game.Get("GameConfig.CurrentCoins"));
    }

    [Fact]
    public void EmailLoginRefusesAnUnknownEmailAndAWrongPasswordPaysOnceAndTakesTheServersExperience()
    {
        var first = Game.AtMainMenu();
        first.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked");
        SignUp(first, "a@b.com", "a@b.com", "secret1", "secret1", "player1");
        // Puts 400 on the server side for this account, the value the second phone must later
        // take.
        first.Do("call PlayFabManager.SubmitScore 400", "wait 1");

        // Another phone, with more experience of its own than the account has on the server.
        var game = Phone(("PlayFab.json", File.ReadAllText(Path.Combine(first.Data, "PlayFab.json"))));
        game.Do("call GameConfig.IncreaseCurrentExperience 500", "call Mainmenu.SelectAction LoginScreen");
        // Opening the login screen logs Screen_SignIn as the latest analytics event.
        Assert.Equal("Screen_SignIn", Analytics.Events.Last().Key);
        Assert.Equal("EMAIL / THE EMAIL ADDRESS ENTERED IS NOT REGISTERED", LogIn(game, "nobody@b.com", "secret1"));
        Close(game);
        Assert.Equal("PASSWORD / THE PASSWORD ENTERED DOES NOT MATCH THE EMAIL ENTERED", LogIn(game, "a@b.com", "secret2"));
        Close(game);
        Assert.Equal("INVALID FORMAT / PLEASE ENTER EMAIL AND PASSWORD IN THE CORRECT FORMAT", LogIn(game, "a@b", "secret1"));
        Close(game);
        // The three refused logins left no login method and no session login behind.
        Assert.Equal("None False", game.Get("GameConfig.LoginMethodUsed") + " " + game.Get("GameConfig.IsLoggedInForCurrentSession"));

        Assert.Equal("LOGIN SUCCESSFUL / THANK YOU FOR LOGGING IN! HAVE FUN PLAYING AND BECOMING THE WORLD BADMINTON CHAMPION", LogIn(game, "a@b.com", "secret1"));
        Assert.Equal("Email player1 True player1", Recorded(game));
        // The server's 400 replaces the phone's own 500 experience on login.
        Assert.Equal("400", game.Get("GameConfig.CurrentExperiencePoints"));
        Close(game);
        // An email login credits 500 once the success popup is closed.
        Assert.Equal("500", game.Get("GameConfig.CurrentCoins"));
        Assert.True(game.Shown("ProfilePanel"));

        game.Do("call ProfileHandler.OnLogOutClicked", "call Mainmenu.SelectAction LoginScreen");
        LogIn(game, "a@b.com", "secret1");
        Close(game);
        // A second login to the same account credits nothing more.
        Assert.Equal("500", game.Get("GameConfig.CurrentCoins"));
        // The stored value stays 400: the phone's higher local experience was not written back.
        Assert.Contains("\"Value\": 400,", File.ReadAllText(Path.Combine(game.Data, "PlayFab.json")));
    }

    [Fact]
    public void ForgotPasswordSendsForAKnownEmailOnly()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked");
        SignUp(game, "a@b.com", "a@b.com", "secret1", "secret1", "player1");
        Close(game);
        game.Do("call ProfileHandler.OnLogOutClicked", "call Mainmenu.SelectAction LoginScreen");

        // With the email field empty the game asks for an address before checking anything else.
        Assert.Equal("ENTER EMAIL ID / PLEASE ENTER AN EMAIL ADDRESS TO RECEIVE THE STEPS FOR RESETTING PASSWORD", Say(game, "call LoginHandler.OnForgotPasswordClicked"));
        Close(game);
        Assert.Equal("ENTER EMAIL ID / PLEASE ENTER EMAIL IN THE CORRECT FORMAT", Say(game, "set LoginEmail a@b", "call LoginHandler.OnForgotPasswordClicked"));
        Close(game);
        Assert.Equal("EMAIL / THE EMAIL ADDRESS ENTERED IS NOT REGISTERED", Say(game, "set LoginEmail nobody@b.com", "call LoginHandler.OnForgotPasswordClicked"));
        Close(game);
        Assert.StartsWith("FORGOT PASSWORD / YOUR PASSWORD RESETING INSTRUCTIONS HAVE BEEN SENT", Say(game, "set LoginEmail a@b.com", "call LoginHandler.OnForgotPasswordClicked"));
        // A successful request leaves no logging-in screen open.
        Assert.False(game.Shown("LoggingInScreen"));
    }

    [Fact]
    public void FacebookLoginFromTheLoginAndTheSignUpScreenRecordsTheFacebookName()
    {
        var game = Phone(("facebook.json", Dia));
        game.Do("call Mainmenu.SelectAction LoginScreen");
        Assert.StartsWith("LOGIN SUCCESSFUL", Say(game, "call LoginHandler.OnFacebookButtonClicked"));
        // The recorded user name and analytics id are the full name field from facebook.json.
        Assert.Equal("Facebook Dia Reyes True Dia Reyes", Recorded(game));
        Close(game);
        Assert.Equal("500", game.Get("GameConfig.CurrentCoins"));
        string profile = game.Do("show");
        Assert.Contains("ProfilePanel/ProfileName/Text: Dia Reyes", profile);
        // The "female" value from facebook.json shows capitalised on the profile.
        Assert.Contains("ProfilePanel/ProfileGender/Label: Female", profile);
        // A Facebook login leaves nothing to link, so the link button is hidden.
        Assert.False(game.Shown("LinkFacebookButton"));

        game.Do("call ProfileHandler.OnLogOutClicked");
        // Two spaces because logging out empties UserName.
        Assert.Equal("None  False", game.Get("GameConfig.LoginMethodUsed") + " " + game.Get("GameConfig.UserName") + " " + game.Get("GameConfig.IsLoggedInForCurrentSession"));
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked");
        // Now the user declined the email permission and gave no gender.
        File.WriteAllText(Path.Combine(game.Data, "facebook.json"), Dia.Replace("\"email\":\"dia@example.com\",\"gender\":\"female\",", ""));
        Assert.StartsWith("LOGIN SUCCESSFUL", Say(game, "call SignUpHandler.OnFacebookButtonClicked"));
        Assert.Equal("Facebook Dia Reyes True Dia Reyes", Recorded(game));
    }

    [Fact]
    public void GoogleLoginFromTheLoginAndTheSignUpScreenRecordsTheGoogleName()
    {
        var game = Phone(("google.json", Gia));
        game.Do("call Mainmenu.SelectAction LoginScreen");
        Assert.StartsWith("LOGIN SUCCESSFUL", Say(game, "call LoginHandler.OnGooglePlusButtonClicked"));
        Assert.Equal("Google Gia True Gia", Recorded(game));
        Close(game);
        Assert.Equal("500", game.Get("GameConfig.CurrentCoins"));

        game.Do("call ProfileHandler.OnLogOutClicked", "call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked");
        Assert.StartsWith("LOGIN SUCCESSFUL", Say(game, "call SignUpHandler.OnGooglePlusButtonClicked"));
        Assert.Equal("Google Gia True Gia", Recorded(game));
        // Exactly one line holds this Google id, so the second login reused the account instead of
        // creating another.
        Assert.Single(File.ReadAllLines(Path.Combine(game.Data, "PlayFab.json")), l => l.Contains("\"GoogleId\": \"g-77\""));
    }

    [Fact]
    public void LoginsThatFailOrAreCancelledCloseTheLoggingInScreenWithAPopup()
    {
        var game = Game.AtMainMenu();
        game.Do("call Mainmenu.SelectAction LoginScreen");
        // With no facebook.json on this phone, the Facebook login ends as cancelled.
        Assert.StartsWith("FACEBOOK LOGIN CANCELED", Say(game, "call LoginHandler.OnFacebookButtonClicked"));
        Close(game);
        // With no google.json the Google login ends with no popup at all, so Say returns "".
        Assert.Equal("", Say(game, "call LoginHandler.OnGooglePlusButtonClicked"));
        Assert.Equal("None", game.Get("GameConfig.LoginMethodUsed"));
        Assert.False(game.Shown("LoggingInScreen") || game.Shown("InternetNotAvailablePopup"));

        game = Phone(("facebook.json", Dia), ("google.json", Gia));
        game.Do("call Mainmenu.SelectAction LoginScreen");
        try
        {
            // Failure is switched on before the button, so the first Facebook request already
            // fails.
            Faulty(true);
            Assert.StartsWith("FACEBOOK LOGIN ERROR", Say(game, "call LoginHandler.OnFacebookButtonClicked"));
            Close(game);
            game.Do("call LoginHandler.OnSignUpClicked");
            Assert.StartsWith("CONNECTION ERROR", Say(game, "call SignUpHandler.OnGooglePlusButtonClicked"));
            Close(game);

            // The first step goes through and the next one fails: the first score entry of a sign-up, the own row of a login.
            Faulty(false);
            game.Do("set SignUpEmail a@b.com", "set SignUpConfirmEmail a@b.com", "set SignUpPassword secret1", "set SignUpConfirmPassword secret1",
                "set SignUpUserName player1", "call SignUpHandler.OnSignUpButtonClicked", "wait 0.03");
            Faulty(true);
            // Say with no commands only waits and dumps, picking up the popup from the request
            // that failed.
            Assert.StartsWith("CONNECTION ERROR", Say(game));
            Close(game);
            Faulty(false);
            game.Do("call SignUpHandler.OnBackButtonClicked", "set LoginEmail a@b.com", "set LoginPassword secret1", "call LoginHandler.OnSignInButtonClicked", "wait 0.03");
            Faulty(true);
            Assert.StartsWith("CONNECTION ERROR", Say(game));
            // A failure in the second step records no login.
            Assert.Equal("None", game.Get("GameConfig.LoginMethodUsed"));
            Assert.False(game.Shown("LoggingInScreen"));
        }
        finally { Faulty(false); }
    }

    [Fact]
    public void TheNextStartLogsInByItselfForEachLoginMethodAndThenStartsTheMenu()
    {
        // Each case gives login commands, files to seed and the expected "method name" pair.
        foreach (var (commands, files, method) in new[]
        {
            (new[] { "call LoginHandler.OnSignUpClicked", "set SignUpEmail a@b.com", "set SignUpConfirmEmail a@b.com", "set SignUpPassword secret1",
                "set SignUpConfirmPassword secret1", "set SignUpUserName player1", "call SignUpHandler.OnSignUpButtonClicked" }, new (string, string)[0], "Email player1"),
            (new[] { "call LoginHandler.OnFacebookButtonClicked" }, new[] { ("facebook.json", Dia) }, "Facebook Dia Reyes"),
            (new[] { "call LoginHandler.OnGooglePlusButtonClicked" }, new[] { ("google.json", Gia) }, "Google Gia"),
        })
        {
            var game = Phone(files);
            game.Do(new[] { "call Mainmenu.SelectAction LoginScreen" }.Concat(commands).Concat(new[] { "wait 1" }).ToArray());
            // Clearing the analytics id means Recorded after the restart can only match if the
            // automatic login set it again.
            Analytics.SetUserId(null);
            game = game.Restart();
            game.Do("wait 5");
            // Split(' ', 2)[1] keeps everything after the first space, so "Email player1" expects
            // "Email player1 True player1", and a two-word Facebook name stays whole.
            Assert.Equal(method + " True " + method.Split(' ', 2)[1], Recorded(game));
            // The menu becomes startable once the automatic login completes.
            Assert.Equal("True", game.Get("Mainmenu.m_bCanStartGame"));
        }
    }

    [Fact]
    public void AStartWhoseLoginFailsShowsNoInternetAndStartsTheMenuOnceClosed()
    {
        var game = Phone(("facebook.json", Dia), ("google.json", Gia));
        // Ends the device's Facebook session after a successful game login; removing facebook.json
        // then makes the next start's automatic login fail.
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnFacebookButtonClicked", "wait 1", "call FacebookLeaderboard.LogOutFacebook");
        File.Delete(Path.Combine(game.Data, "facebook.json"));
        game = game.Restart();
        game.Do("wait 5");
        Assert.Contains("Canvas/InternetNotAvailablePopup/Panel/Title: NO INTERNET", game.Do("show"));
        // The failed start leaves neither a session login nor the logging-in screen.
        Assert.Equal("False False", game.Get("GameConfig.IsLoggedInForCurrentSession") + " " + game.Shown("LoggingInScreen"));
        Close(game);
        Assert.False(game.Shown("InternetNotAvailablePopup"));
        Assert.Equal("True", game.Get("Mainmenu.m_bCanStartGame"));

        // Repeats on the restarted game with Google, whose file is then removed the same way.
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnGooglePlusButtonClicked", "wait 1");
        File.Delete(Path.Combine(game.Data, "google.json"));
        game = game.Restart();
        game.Do("wait 5");
        Assert.Contains("Canvas/InternetNotAvailablePopup/Panel/Title: NO INTERNET", game.Do("show"));
        Assert.False(game.Shown("LoggingInScreen"));
    }

    [Fact]
    public void TheProfileIsSubmittedToTheServerForCoinsOnceAndNothingIsPaidWhenTheServerIsDown()
    {
        // The using block disposes the server, restoring WWW_SERVER even when an assertion fails.
        using (var server = new ServerStandIn())
        {
            var game = Phone(("facebook.json", Dia));
            game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnFacebookButtonClicked", "wait 1");
            Close(game);
            // Submitting with the profile fields still empty is refused before any upload.
            Assert.Equal("PROFILE / PLEASE FILL OUT ALL THE FIELDS TO SUBMIT YOUR DATA FORFREE COINS", Say(game, "call ProfileHandler.OnSubmitClicked"));
            Close(game);
            game.Do("set ProfileAge 30", "set ProfileCountry India", "set ProfilePinCode 560001", "set ProfileMobile 9876543210", "call ProfileHandler.OnSubmitClicked");
            Uploaded(game);
            Assert.Equal("PROFILE UPDATED / YOU HAVE SUCCESSFULLY SUBMITTED YOUR ACCOUNT DETAILS.", Say(game));
            // The earn-coins hint is hidden once the profile has been submitted.
            Assert.False(game.Shown("EarnCoinsText"));
            Close(game);
            // 500 from the Facebook login plus 3000 for the first profile submission gives 3500.
            Assert.Equal("3500", game.Get("GameConfig.CurrentCoins"));
            string stored = File.ReadAllText(Path.Combine(server.Data, "profiles.json"));
            Assert.Contains("\"UserName\": \"Dia Reyes\"", stored);
            Assert.Contains("\"Gender\": \"Female\"", stored);
            Assert.Contains("\"SignUP\": \"Facebook\"", stored);

            game.Do("set ProfileName Mara Kunz", "call ProfileHandler.OnSubmitClicked");
            Uploaded(game);
            // A second submission reports "UPDATED" instead of "SUBMITTED" and must not pay again.
            Assert.Equal("PROFILE UPDATED / YOU HAVE SUCCESSFULLY UPDATED YOUR ACCOUNT DETAILS.", Say(game));
            Assert.Contains("\"UserName\": \"Mara Kunz\"", File.ReadAllText(Path.Combine(server.Data, "profiles.json")));
            Close(game);
            // From here the game meets a closed port.
            server.Down();
            game.Do("set ProfileGender 0", "call ProfileHandler.OnSubmitClicked");
            Uploaded(game);
            Assert.False(game.Shown("LoadingScreen"));
            // The failed upload closes the loading screen and credits nothing, so coins stay at
            // 3500.
            Assert.Equal("3500", game.Get("GameConfig.CurrentCoins"));
        }
    }

    [Fact]
    public void FacebookLinksToAnEmailAccountNotToOneClaimedAndLoggingOutForgetsTheLogin()
    {
        var game = Phone(("facebook.json", Dia));
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked");
        SignUp(game, "a@b.com", "a@b.com", "secret1", "secret1", "player1");
        Close(game);
        // After an email sign-up the profile offers Facebook linking.
        Assert.True(game.Shown("LinkFacebookButton"));
        Assert.Equal("FACEBOOK ACCOUNT LINKED / YOUR ACCOUNTS HAVE BEEN LINKED", Say(game, "call ProfileHandler.OnFacebookButtonClicked"));
        Assert.Equal("True", game.Get("GameConfig.IsFacebookLinked"));
        Assert.False(game.Shown("LinkFacebookButton"));
        // Linking replaces the shown profile name with the Facebook name.
        Assert.Contains("ProfilePanel/ProfileName/Text: Dia Reyes", game.Do("show"));
        Close(game);

        game.Do("call ProfileHandler.OnLogOutClicked");
        Assert.Contains("SUCCESSFULLY LOGGED OUT", game.Do("show"));
        Assert.True(game.Shown("MainMenu"));
        // Logging out clears both the service login and the recorded method.
        Assert.Equal("False None", game.Get("GameConfig.IsLoggedInToPlayFab") + " " + game.Get("GameConfig.LoginMethodUsed"));
        game.Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnSignUpClicked");
        SignUp(game, "c@b.com", "c@b.com", "secret1", "secret1", "player2");
        Close(game);
        // The same Facebook user is already linked to the first account, so linking it to the
        // second is refused.
        Assert.StartsWith("FACEBOOK LINKING ERROR / THIS ACCOUNT IS ALREADY REGISTERED WITH US", Say(game, "call ProfileHandler.OnFacebookButtonClicked"));
        Assert.Equal("False", game.Get("GameConfig.IsFacebookLinked"));

        game.Do("call ProfileHandler.OnLogOutClicked");
        game = game.Restart();
        game.Do("wait 5");
        // After logging out, the restarted game does not log in by itself and opens the sign-in
        // panel.
        Assert.Equal("False", game.Get("GameConfig.IsLoggedInForCurrentSession"));
        Assert.Contains("Canvas/LoginScreen/LoginPanel/Title: SIGN IN", game.Do("call Mainmenu.SelectAction LoginScreen", "show"));
    }
}
