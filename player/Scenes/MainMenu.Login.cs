// Scene "MainMenu": the account panel (LoginScreen: SignUpLoginProfileHandler with its login, sign-up and profile
// screens and their shared popup), the logging-in and loading overlays, the leaderboard panel (LeaderboardHandler with
// its global and friends boards, row prefabs and two popups kept outside the panel), and the legacy global and friends
// boards that Mainmenu.LeaderboardOptions/ShowLeaderboard and FacebookLeaderboard.LoginFacebook reach.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Gives the menu's overlays and account panel their texts and handlers, and wires each
    /// screen's fields by name. It ends by building the leaderboards, so a caller needs only this
    /// method.
    /// </summary>
    static void MainMenuLogin(Mainmenu menu, GameObject canvas)
    {
        // Both overlays get a fixed caption here and nothing else.
        Layout.Text("Text", menu.LoggingInScreen, "LOGGING IN...");
        Layout.Text("Text", menu.LoadingScreen, "LOADING...");
        ((PopupMessage)Layout.Get(menu, "m_SignInForLeaderboard")).SetText("SIGN IN", "PLEASE SIGN IN TO SEE THE LEADERBOARDS");
        // Shown when the login at start fails; the menu starts once it is closed.
        ((PopupMessage)Layout.Get(menu, "m_internetNotAvailablePopupMessage")).SetText("NO INTERNET", "COULD NOT LOG IN. PLEASE CHECK YOUR INTERNET CONNECTION");

        // The account panel starts inactive: its OnEnable shows the login or the profile screen.
        var account = menu.LoginScreen.AddComponent<SignUpLoginProfileHandler>();
        // The three screens are created inactive under the account panel. The handler reaches them
        // through the fields set further down and decides which one shows.
        var login = Layout.Add<LoginHandler>("LoginPanel", menu.LoginScreen, false);
        Layout.Text("Title", login.gameObject, "SIGN IN");
        Layout.Set(login, "m_tEmailText", Field("LoginEmail", login.gameObject, "EMAIL"));
        // Passing true makes the echo Text show one asterisk per typed character.
        Layout.Set(login, "m_tPasswordText", Field("LoginPassword", login.gameObject, "PASSWORD", true));
        Layout.Button("SignInButton", login.gameObject, login.OnSignInButtonClicked, "SIGN IN");
        Layout.Button("ForgotPasswordButton", login.gameObject, login.OnForgotPasswordClicked, "FORGOT PASSWORD?");
        Layout.Button("LoginFacebookButton", login.gameObject, login.OnFacebookButtonClicked, "FACEBOOK");
        Layout.Button("LoginGoogleButton", login.gameObject, login.OnGooglePlusButtonClicked, "GOOGLE");
        Layout.Button("LoginSignUpButton", login.gameObject, login.OnSignUpClicked, "SIGN UP");
        // Close leaves through the menu's BackHandler, while the sign-up screen's Back goes
        // through the sign-up handler.
        Layout.Button("LoginCloseButton", login.gameObject, menu.BackHandler, "CLOSE");

        var signUp = Layout.Add<SignUpHandler>("SignUpPanel", menu.LoginScreen, false);
        Layout.Text("Title", signUp.gameObject, "SIGN UP");
        Layout.Set(signUp, "m_tEmailText", Field("SignUpEmail", signUp.gameObject, "EMAIL"));
        Layout.Set(signUp, "m_tEmail2Text", Field("SignUpConfirmEmail", signUp.gameObject, "CONFIRM EMAIL"));
        Layout.Set(signUp, "m_tPasswordText", Field("SignUpPassword", signUp.gameObject, "PASSWORD", true));
        Layout.Set(signUp, "m_tPassword2Text", Field("SignUpConfirmPassword", signUp.gameObject, "CONFIRM PASSWORD", true));
        Layout.Set(signUp, "m_tUserNameText", Field("SignUpUserName", signUp.gameObject, "USERNAME"));
        Layout.Button("SignUpButton", signUp.gameObject, signUp.OnSignUpButtonClicked, "SIGN UP");
        Layout.Button("SignUpFacebookButton", signUp.gameObject, signUp.OnFacebookButtonClicked, "FACEBOOK");
        Layout.Button("SignUpGoogleButton", signUp.gameObject, signUp.OnGooglePlusButtonClicked, "GOOGLE");
        Layout.Button("SignUpBackButton", signUp.gameObject, signUp.OnBackButtonClicked, "BACK");

        var profile = Layout.Add<ProfileHandler>("ProfilePanel", menu.LoginScreen, false);
        var p = profile.gameObject;
        Layout.Text("Title", p, "MY ACCOUNT");
        // The handler keeps this Text in a field, so the line given here is only its starting
        // text.
        Layout.Set(profile, "m_earnCoinsText", Layout.Text("EarnCoinsText", p, "SUBMIT YOUR DETAILS AND EARN 3000 COINS"));
        Layout.Set(profile, "m_tNameField", Field("ProfileName", p, "NAME"));
        var gender = Layout.Add<Dropdown>("ProfileGender", p);
        // Without captionText the dropdown has no Text in which to show the chosen option.
        gender.captionText = Layout.Text("Label", gender.gameObject);
        // The option order fixes the values: index 0 is Male and index 1 is Female.
        gender.options = new System.Collections.Generic.List<Dropdown.OptionData> { new Dropdown.OptionData("Male"), new Dropdown.OptionData("Female") };
        Layout.Set(profile, "m_dGenderSelection", gender);
        Layout.Set(profile, "m_tAgeField", Field("ProfileAge", p, "AGE"));
        Layout.Set(profile, "m_tCountryField", Field("ProfileCountry", p, "COUNTRY"));
        Layout.Set(profile, "m_tPinCodeField", Field("ProfilePinCode", p, "PIN CODE"));
        Layout.Set(profile, "m_tMobileField", Field("ProfileMobile", p, "MOBILE"));
        Layout.Button("SubmitButton", p, profile.OnSubmitClicked, "SUBMIT");
        Layout.Set(profile, "m_btnFacebook", Layout.Button("LinkFacebookButton", p, profile.OnFacebookButtonClicked, "LINK FACEBOOK"));
        Layout.Button("LogOutButton", p, profile.OnLogOutClicked, "LOG OUT");
        Layout.Set(profile, "m_btnBack", Layout.Button("ProfileBackButton", p, profile.OnBackButtonClicked, "BACK"));
        // Skip For Now and Back call the same method. They differ only in label and in the handler
        // field each is stored in.
        Layout.Set(profile, "m_btnSkipForNow", Layout.Button("SkipForNowButton", p, profile.OnBackButtonClicked, "SKIP FOR NOW"));

        // The screens' debug Texts sit on a hidden debug overlay.
        foreach (var screen in new MonoBehaviour[] { login, signUp })
            Layout.Set(screen, "m_debugText", Layout.Text("DebugText", Layout.Obj("Debug", screen.gameObject, false)));
        // The account handler reaches the three screens only through these fields, so they must be
        // set before the inactive panel is first enabled.
        Layout.Set(account, "m_gLoginScreen", login.gameObject);
        Layout.Set(account, "m_gSignUpScreen", signUp.gameObject);
        Layout.Set(account, "m_gProfileScreen", p);
        // One popup serves all three screens. It is parented to the account panel itself, beside
        // the screens rather than inside any one of them.
        Layout.Set(account, "m_popUpMessage", Popup("AccountPopup", menu.LoginScreen));

        MainMenuLeaderboard(menu, canvas);
    }

    /// <summary>
    /// Builds the tabbed leaderboard on menu.Leaderboard, then the legacy boards. It indexes
    /// menu.LeaderboardMenus and menu.Leaderboards at 0 and 1, so each of those needs at least two
    /// entries.
    /// </summary>
    static void MainMenuLeaderboard(Mainmenu menu, GameObject canvas)
    {
        // Row prefabs sit, active, under an inactive holder, so that their copies are active.
        var prefabs = Layout.Obj("LeaderboardPrefabs", canvas, false);
        var row = Row("LeaderboardItem", prefabs);
        // The local user's prefab has the same layout as the other rows and differs only by name.
        var ownRow = Row("LocalUserLeaderboardItem", prefabs);

        // The panel starts inactive: the handler's OnEnable requests the boards.
        var board = menu.Leaderboard.AddComponent<LeaderboardHandler>();
        Layout.Text("Title", board.gameObject, "LEADERBOARD");
        var tabs = Layout.Obj("Tabs", board.gameObject).AddComponent<ToggleGroup>();
        // Only the Global toggle starts on. Both toggles share the ToggleGroup, so turning one on
        // turns the other off.
        foreach (var tab in new[] { Layout.Toggle("GlobalButton", tabs.gameObject, tabs, true), Layout.Toggle("FriendsButton", tabs.gameObject, tabs) })
        {
            Layout.Text("Label", tab.gameObject, tab.gameObject.name == "GlobalButton" ? "GLOBAL" : "FRIENDS");
            // Each lambda captures its own tab, because a foreach variable is fresh on each pass.
            // The listener ignores the new value, and a tab switch fires it on both toggles, so
            // OnToggleValueChanged runs once for the tab turning off and once for the tab turning
            // on.
            tab.onValueChanged.AddListener(on => board.OnToggleValueChanged(tab));
        }
        var global = Layout.Obj("GlobalBoard", board.gameObject);
        // The friends board starts inactive to match the Global tab being on.
        var friends = Layout.Obj("FriendsBoard", board.gameObject, false);
        Layout.Set(board, "m_toggleGroup", tabs);
        Layout.Set(board, "m_leaderboardItemPrefab", row);
        Layout.Set(board, "m_localUserGlobalLeaderboardItemPrefab", ownRow);
        Layout.Set(board, "m_globalLeaderboardGameObject", global);
        Layout.Set(board, "m_globalLeaderboardContent", Layout.Obj("Content", global));
        // Each board has its own local-user row, placed beside its Content rather than inside it.
        Layout.Set(board, "m_localUserLeaderboardItem", Row("LocalUserRow", global));
        Layout.Set(board, "m_fbLeaderboardGameObject", friends);
        Layout.Set(board, "m_fbLeaderboardContent", Layout.Obj("Content", friends));
        Layout.Set(board, "m_localUserFBLeaderboardItem", Row("LocalUserRow", friends));
        // The loading screen is simply the object of a Text.
        Layout.Set(board, "m_loadingScreen", Layout.Text("Loading", board.gameObject, "LOADING...").gameObject);
        Layout.Button("BackButton", board.gameObject, menu.BackHandler, "BACK");

        // Both popups sit outside the panel, which a failure closes.
        var error = Popup("LeaderboardErrorPopup", canvas);
        error.SetText("LEADERBOARD", "COULD NOT LOAD THE LEADERBOARD. PLEASE CHECK YOUR INTERNET CONNECTION");
        var linkFacebook = Popup("LinkFacebookPopup", canvas);
        linkFacebook.SetText("FACEBOOK", "LINK YOUR FACEBOOK ACCOUNT TO SEE YOUR FRIENDS' SCORES");
        Layout.Set(board, "m_leaderboardErrorMessage", error);
        Layout.Set(board, "m_linkFBAccountPopupMessage", linkFacebook);

        // The legacy boards: home and choose menus, then the global and friends lists.
        Layout.Button("ChooseButton", menu.LeaderboardMenus[0], () => menu.LeaderboardOptions("Choose"), "LEADERBOARDS");
        // LeaderboardMenus[0] holds only the entry button. LeaderboardMenus[1] holds Global,
        // Friends and Back, which pass these exact strings to the menu.
        Layout.Button("ShowGlobalButton", menu.LeaderboardMenus[1], () => menu.ShowLeaderboard("Global"), "GLOBAL");
        Layout.Button("ShowFriendsButton", menu.LeaderboardMenus[1], () => menu.ShowLeaderboard("Friends"), "FRIENDS");
        Layout.Button("BackButton", menu.LeaderboardMenus[1], () => menu.LeaderboardOptions("Back"), "BACK");
        // Both legacy boards share these two row prefabs, which sit in the same inactive holder as
        // the new ones.
        var legacyRow = LegacyRow("LegacyItem", prefabs);
        var legacyOwnRow = LegacyRow("LegacyLocalUserItem", prefabs);

        var top = menu.Leaderboards[0].AddComponent<Leaderboard>();
        // Only the scroll view is stored in a field. The Content under Scroll View/Viewport is
        // not.
        top.scrollview = Layout.Obj("Scroll View", top.gameObject);
        Layout.Obj("Content", Layout.Obj("Viewport", top.scrollview));
        top.ItemPrefab = legacyRow;
        top.LocalUserItemPrefab = legacyOwnRow;
        top.UserScoreObject = LegacyRow("UserScore", top.gameObject);
        top.playFabTitleId = PlayFabManager.TitleId;
        Layout.Button("BackButton", top.gameObject, () => menu.LeaderboardOptions("Back"), "BACK");
        menu.GlobalLeaderboard = top;

        var mates = menu.Leaderboards[1].AddComponent<FacebookLeaderboard>();
        // Unlike the global board, this board takes its Content transform directly, as a child of
        // the board itself.
        mates.Content = Layout.Obj("Content", mates.gameObject).transform;
        mates.ItemPrefab = legacyRow;
        mates.LocalUserItemPrefab = legacyOwnRow;
        mates.UserScoreObject = LegacyRow("UserScore", mates.gameObject);
        // Facebook login starts from a button on the friends board itself.
        Layout.Button("LoginFacebookButton", mates.gameObject, mates.LoginFacebook, "LOG IN WITH FACEBOOK");
        Layout.Button("BackButton", mates.gameObject, () => menu.LeaderboardOptions("Back"), "BACK");
        menu.FriendLeaderboard = mates;
    }

    /// <summary>An input field with its caption and a Text that shows what is typed (dots for a password).</summary>
    static InputField Field(string name, GameObject parent, string caption, bool secret = false)
    {
        var field = Layout.Add<InputField>(name, parent);
        Layout.Text("Caption", field.gameObject, caption);
        var shown = Layout.Text("Text", field.gameObject);
        // Runs on every change and rewrites the whole echo: with secret set, "abc" shows as "***",
        // and otherwise the text shows as typed. The lambda keeps secret and shown from this call.
        field.onValueChanged.AddListener(v => shown.text = secret ? new string('*', v.Length) : v);
        return field;
    }

    /// <summary>A leaderboard row: rank, name and score.</summary>
    static GameObject Row(string name, GameObject parent)
    {
        // The three Texts go into the item's fields by name, in the order Rank, Name, Score under
        // the row.
        var item = Layout.Add<LeaderboardItem>(name, parent);
        Layout.Set(item, "m_tRank", Layout.Text("Rank", item.gameObject));
        Layout.Set(item, "m_tName", Layout.Text("Name", item.gameObject));
        Layout.Set(item, "m_tScore", Layout.Text("Score", item.gameObject));
        return item.gameObject;
    }

    /// <summary>A legacy board row, whose Texts the boards find by name.</summary>
    static GameObject LegacyRow(string name, GameObject parent)
    {
        var item = Layout.Obj(name, parent);
        // These Text objects must keep these exact names, because the boards look them up by name.
        foreach (string text in new[] { "Position", "Description", "Score" }) Layout.Text(text, item);
        return item;
    }
}
