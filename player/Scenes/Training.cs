// Scene "Training": the match's world and HUD (Gameplay.cs) run by the Train_ scripts, with the coach panel whose text
// walks the player through the lessons, the arrows that point at each power-up in its lesson, and the rules screen.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Training()
    {
        var (player, ai, shuttle, court) = World<Train_playerManager, Train_AiManager, Train_shuttleCockManager, Train_cameraFollower>();
        var game = Thing("Train_GameManager", null, Vector3.zero).AddComponent<Train_GameManager>();
        var sets = Thing("Train_GameSetManager", null, Vector3.zero).AddComponent<Train_GameSetManager>();

        var canvas = Layout.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var ui = Layout.Add<Train_UIGameManager>("Train_UIGameManager", canvas);
        var hud = Hud(game, sets, ui, player, canvas, () => ui.Action("Pause"),
            player.healthButtonClicked, player.onProtectionButtonClicked, player.investmentButtonClick);
        PausePanel(ui, canvas, ui.Action, ui.OnMusicToggled, ui.OnSFXToggled);
        Layout.Set(ui, "m_gameOverScreen", GameOverPanel(canvas));

        // The coach: the lesson's instruction, then the praise or the fault, and an arrow on the power-up being taught.
        game.TrainCoachInstruction = Layout.Obj("TrainCoachInstruction", hud, false);
        game.ToDo = Layout.Text("Instruction", game.TrainCoachInstruction);
        foreach (var (button, arrow) in new[] { ("ProtectionButton", "m_protectionArrow"), ("HealthButton", "m_healthArrow"), ("PowerShotButton", "m_investmentArrow") })
            Layout.Set(game, arrow, Layout.Add<Image>("Arrow", hud.transform.Find(button).gameObject).gameObject);

        // The rules, over the game (it waits while they show).
        var rules = Layout.Add<RulesScreen>("RulesScreen", canvas, false);
        Layout.Text("Title", rules.gameObject, "RULES");
        Layout.Text("Rules", rules.gameObject, "A rally is won by landing the shuttle in the opponent's court. Serve to the box diagonally opposite.");
        Layout.Button("CloseButton", rules.gameObject, player.HideRules, "CLOSE");
        Layout.Set(player, "m_rulesScreen", rules);
        Layout.Button("RulesButton", hud, player.ShowRules, "?");
    }
}
