// Scene "MainMenu": the Challenges panel, where one of the three challenges and one of its unlocked difficulties are
// chosen before its scene is played.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainMenuChallenges(Mainmenu menu, GameObject canvas)
    {
        var panel = menu.Challenges;
        Layout.Text("Title", panel, "CHALLENGES");

        // The toggles come before the screen's own object, so that when the panel opens they are back in their groups
        // by the time the screen switches them.
        var challenges = Layout.Add<ToggleGroup>("Games", panel);
        var games = new[] { "TARGET ZONES", "REAL OR FAKE", "TIMING" }.Select((label, i) =>
        {
            var toggle = Layout.Toggle("Challenge" + (i + 1), challenges.gameObject, challenges, i == 0);
            Layout.Text("Label", toggle.gameObject, label);
            return toggle;
        }).ToList();
        var difficulties = Layout.Add<ToggleGroup>("Difficulties", panel);
        var levels = Enumerable.Range(1, 5).Select(i =>
        {
            var toggle = Layout.Toggle("Difficulty" + i, difficulties.gameObject, difficulties, i == 1);
            Layout.Text("Label", toggle.gameObject, "DIFFICULTY " + i);
            return toggle;
        }).ToList();

        var screen = Layout.Add<ChallengesScreen>("ChallengesScreen", panel);
        Layout.Set(screen, "m_lstChallengeToggles", games);
        Layout.Set(screen, "m_lstDifficultyToggles", levels);
        Layout.Set(screen, "m_lstDifficultyLocks", levels.Select(t => Layout.Text("Locked", t.gameObject, "LOCKED").gameObject));
        foreach (var toggle in games) toggle.onValueChanged.AddListener(on => screen.OnChallengeToggled(toggle));
        foreach (var toggle in levels) toggle.onValueChanged.AddListener(on => screen.OnDifficultyToggled(toggle));

        Layout.Button("PlayChallengeButton", panel, screen.OnPlayClicked, "PLAY");
        Layout.Button("BackButton", panel, menu.BackHandler, "BACK");
    }
}
