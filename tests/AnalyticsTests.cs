/*
 * Checks that reaching the main menu starts the attribution library with its calls in a fixed
 * order and sends device data, that screen changes and button presses each add an event in order,
 * and that a Facebook login sets the analytics gender from the profile.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class AnalyticsTests
{
    [Fact]
    public void TheStartInitialisesAttributionAndScreensAndButtonsSendTheirEvents()
    {
        // The call and event lists are static and keep growing across tests, so only the entries
        // added after these counts are compared.
        int calls = AppsFlyer.Calls.Count, events = Analytics.Events.Count;
        var game = Game.AtMainMenu();
        Assert.Equal(new[] { "init YOUR_APPSFLYER_DEV_KEY", "setAppID com.example.sportsgame", "loadConversionData AppsFlyerManager",
            "setGCMProjectNumber YOUR_GCM_PROJECT_NUMBER" }, AppsFlyer.Calls.Skip(calls));
        var device = Analytics.Events.Skip(events).First(e => e.Key == "General_DeviceData").Value;
        Assert.Equal(SystemInfo.deviceModel, device["DeviceModel"]);

        events = Analytics.Events.Count;
        game.Do("call Mainmenu.SelectAction EarnMoreCoins", "call EarnFreeCoinsHandler.OnYouTubeClicked", "call Mainmenu.BackHandler",
            "call Mainmenu.SelectAction Powerups", "quit");
        Assert.Equal(new[] { "Screen_EarnFreeCoins", "Button_EarnFreeCoins_YouTube", "Screen_MainMenu", "Screen_Powerups", "Event_GameQuit" },
            Analytics.Events.Skip(events).Select(e => e.Key));
        Assert.Equal("Coins_200", Analytics.Events.Last().Value["Coins"]);

        // Replacing female with male in the profile's JSON makes the login report a male user.
        AccountTests.Phone(("facebook.json", AccountTests.Dia.Replace("female", "male"))).Do("call Mainmenu.SelectAction LoginScreen", "call LoginHandler.OnFacebookButtonClicked", "wait 1");
        Assert.Equal(Gender.Male, Analytics.userGender);
    }
}
