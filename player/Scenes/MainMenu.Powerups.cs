// Scene "MainMenu": the Powerups panel. Its layout is shared by every scene that sells power-ups.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainMenuPowerups(Mainmenu menu, GameObject canvas)
    {
        var panel = (GameObject)Layout.Get(menu, "m_gPowerUpsScreen");
        PowerupsPanel(panel, () => menu.SelectAction("PlayQuickMatch"), "Not enough coins. Earn more coins?");
        Layout.Button("BackButton", panel, menu.BackHandler, "BACK");
    }

    /// <summary>The power-ups screen on panel (tagged, so a rewarded video's coins reach it): coins and XP, one row per
    /// item with its counter, price and buy button, the play button, and the two confirmations; noCoins is what the
    /// too-few-coins one asks. The way out is the caller's.</summary>
    public static PowerupsScreen PowerupsPanel(GameObject panel, UnityAction play, string noCoins)
    {
        panel.tag = "PowerupScreen";
        var screen = panel.AddComponent<PowerupsScreen>();
        Layout.Text("Title", panel, "POWER-UPS");
        Layout.Set(screen, "ExperienceText", Layout.Text("ExperienceText", panel));
        Layout.Set(screen, "CoinsText", Layout.Text("CoinsText", panel));

        var middle = Layout.Obj("MiddlePanel", panel);
        Layout.Set(screen, "m_middlePanel", middle);
        foreach (var (item, field, label) in new[] { ("health", "Health", "HEALTH"), ("investment", "Investment", "POWER SHOT"), ("protection", "Protection", "PROTECTION") })
        {
            var row = Layout.Obj(field, middle);
            Layout.Text("Name", row, label);
            Layout.Set(screen, field + "CounterText", Layout.Text("Counter", row));
            Layout.Set(screen, field + "CostText", Layout.Text("Cost", row));
            var buy = Layout.Button("BuyButton", row, () => screen.OnBuyItemClicked(item), "BUY");
            Layout.Set(screen, "m_img" + field + "Buy", buy.gameObject.AddComponent<Image>());
        }

        Layout.Set(screen, "m_playButton", Layout.Button("PlayButton", panel, play, "PLAY").gameObject);

        var funds = Confirmation("InsufficientFundsConfirmation", panel);
        funds.SetMiddleText(noCoins);
        Layout.Set(screen, "m_insufficientFundsConfirmation", funds);
        var confirm = Confirmation("BuyConfirmation", panel);
        confirm.SetMiddleText("Buy this power-up?");
        Layout.Set(screen, "m_confirmationPopup", confirm);
        return screen;
    }
}
