// Scene "MainMenu" (build index 1): Mainmenu and every panel its fields name, each with its own component. The panels'
// insides are laid out in the MainMenu.*.cs files beside this one.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the menu scene in a fixed order: the canvas and the tournament manager, then the
    /// Mainmenu component with its panels and popups, and last the per-panel layouts, each of which
    /// receives the menu and the canvas.
    /// </summary>
    static void MainMenu()
    {
        var canvas = Layout.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        // Made before the menu so the same manager can be assigned to Mainmenu's TournamentClass
        // and also handed to MainMenuTournaments below; Scenes.Register gives its script execution
        // order -100.
        var tournaments = Layout.Obj("TournamentManager", canvas).AddComponent<TournamentManager>();
        // The Mainmenu component sits on its own root object, outside the canvas that holds every
        // panel.
        var menu = Layout.Obj("Mainmenu").AddComponent<Mainmenu>();
        Layout.Set(menu, "TournamentClass", tournaments);

        var main = Panel(menu, canvas, "MainMenu");
        Layout.Set(menu, "CoinText", Layout.Text("CoinText", main));
        Layout.Set(menu, "ExperienceText", Layout.Text("ExperienceText", main));
        Layout.Set(menu, "m_signInAccountImage", Layout.Add<Image>("SignInButton", main));
        // Index 0 is the menu background and index 1 the panel background; only the panel
        // background is passed false.
        Layout.Set(menu, "Bg_images", new[] { Layout.Add<Image>("MenuBackground", canvas), Layout.Add<Image>("PanelBackground", canvas, false) });
        Layout.Set(menu, "Leaderboards", new[] { Layout.Obj("GlobalLeaderboard", canvas, false), Layout.Obj("FriendsLeaderboard", canvas, false) });
        Layout.Set(menu, "LeaderboardMenus", new[] { Layout.Obj("LeaderboardHome", canvas, false), Layout.Obj("LeaderboardChoose", canvas, false) });
        // Fourteen more panels, all built through Panel, so each string must be spelled exactly as
        // the Mainmenu field it fills.
        foreach (string field in new[] { "CharacterSelectionScreen", "MapSelection", "Shop", "Challenges", "Tournament", "EarnMoreCoins", "Leaderboard",
            "Notifications", "Settings", "CharacterCustomization", "DailyBonus", "LoginScreen", "LoadingScreen", "LoggingInScreen" })
            Panel(menu, canvas, field);
        Layout.Set(menu, "m_gPowerUpsScreen", Layout.Obj("PowerUps", canvas, false));
        Layout.Set(menu, "m_TournamentLostPopup", Layout.Obj("TournamentLostPopup", canvas, false));
        Layout.Set(menu, "m_internetNotAvailablePopupMessage", Popup("InternetNotAvailablePopup", canvas));
        Layout.Set(menu, "m_SignInForLeaderboard", Popup("SignInForLeaderboardPopup", canvas));
        Layout.Set(menu, "m_exitConfirmation", Confirmation("ExitConfirmation", canvas));

        MainMenuCharacters(menu, canvas);
        MainMenuShop(menu, canvas);
        MainMenuPowerups(menu, canvas);
        MainMenuSettings(menu, canvas);
        MainMenuDailyBonus(menu, canvas);
        MainMenuEarnCoins(menu, canvas);
        MainMenuTournaments(menu, tournaments, canvas);
        MainMenuCustomizeMatch(menu, canvas);
        MainMenuLogin(menu, canvas);
        MainMenuChallenges(menu, canvas);
    }

    /// <summary>
    /// One string names both the new object and the Mainmenu field it is stored in; only "MainMenu"
    /// passes true to Obj, so it is the one panel not built hidden.
    /// </summary>
    static GameObject Panel(Mainmenu menu, GameObject canvas, string field)
    {
        var panel = Layout.Obj(field, canvas, field == "MainMenu");
        Layout.Set(menu, field, panel);
        return panel;
    }

    /// <summary>A popup message: its sliding panel with a title and a message, and a close button.</summary>
    public static PopupMessage Popup(string name, GameObject parent)
    {
        // The component's own object is the hidden root, and a child named "Panel" becomes
        // m_gPanel, so the title, message and button are children of that child rather than of the
        // root.
        var popup = Layout.Add<PopupMessage>(name, parent, false);
        var panel = Layout.Obj("Panel", popup.gameObject);
        Layout.Set(popup, "m_gPanel", panel);
        Layout.Set(popup, "m_tTitleText", Layout.Text("Title", panel));
        Layout.Set(popup, "m_tMiddleText", Layout.Text("Message", panel));
        // The button is kept in no field; only its click handler, the popup's OnCloseClicked,
        // links it to the popup.
        Layout.Button("CloseButton", panel, popup.OnCloseClicked, "OK");
        return popup;
    }

    /// <summary>A yes/no confirmation: its sliding panel with a message and the two buttons.</summary>
    public static ConfirmationPopup Confirmation(string name, GameObject parent)
    {
        // Splash builds its DisableConfirmation through this method too, under the
        // InstructionHandler rather than under a canvas.
        var popup = Layout.Add<ConfirmationPopup>(name, parent, false);
        var panel = Layout.Obj("Panel", popup.gameObject);
        Layout.Set(popup, "m_gPanel", panel);
        Layout.Set(popup, "m_middleText", Layout.Text("Message", panel));
        Layout.Button("YesButton", panel, popup.OnYesClicked, "YES");
        Layout.Button("NoButton", panel, popup.OnNoClicked, "NO");
        return popup;
    }
}
