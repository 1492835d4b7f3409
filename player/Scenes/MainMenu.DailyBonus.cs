// Scene "MainMenu": the DailyBonus panel. Its component sits on an object active from the start, so that its Update
// can open the panel when the bonus is ready; the panel Mainmenu shows and hides holds what it draws.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainMenuDailyBonus(Mainmenu menu, GameObject canvas)
    {
        var bonus = Layout.Add<DailyBonus>("DailyBonusTimer", canvas);
        var panel = menu.DailyBonus;
        Layout.Text("Title", panel, "DAILY BONUS");
        int[] coins = { 100, 200, 300, 400, 500, 600, 700 };
        var days = Layout.Obj("Days", panel);
        var group = days.AddComponent<ToggleGroup>();
        var toggles = new Toggle[coins.Length];
        for (int i = 0; i < coins.Length; i++)
        {
            toggles[i] = Layout.Toggle("Day" + (i + 1), days, group);
            Layout.Text("Label", toggles[i].gameObject, "DAY " + (i + 1));
            Layout.Text("Coins", toggles[i].gameObject, coins[i].ToString());
        }
        bonus.Days = toggles;
        Layout.Set(bonus, "m_dailyCoins", coins);
        bonus.TimeText = Layout.Text("TimeText", panel);
        Layout.Set(bonus, "ClaimButton", Layout.Button("ClaimButton", panel, bonus.ScheduleTimer, "CLAIM"));
        Layout.Set(bonus, "BackButton", Layout.Button("BackButton", panel, () => menu.Close(panel), "BACK"));
    }
}
