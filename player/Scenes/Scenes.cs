// The build's scenes in build order, and the script execution order the code relies on.
using System;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.ExecutionOrder[typeof(TournamentManager)] = -100;
        // Gameplay: GamePlayManager.Start shows the coachmark that pauses the match after UIGameManager and GameSetManager
        // have set the time scale to 1 in theirs.
        Engine.ExecutionOrder[typeof(GamePlayManager)] = 100;
        // Gameplay and Training: a swipe is read by the players' Update in the frame SwipeHandler detects it.
        Engine.ExecutionOrder[typeof(SwipeHandler)] = -50;
        // Training: the lessons' pauses hold only if Train_GameManager's Update reads the player's swipes and taps after
        // Train_playerManager's has, and the power-ups the player's Start enables are off until their lessons; the AI
        // takes the training's skills in its Start only after Train_GameManager's has turned training on.
        Engine.ExecutionOrder[typeof(Train_GameManager)] = 100;
        Engine.ExecutionOrder[typeof(Train_AiManager)] = 110;
        Add("Splash", Splash);
        Add("MainMenu", MainMenu);
        Add("Gameplay", Gameplay);
        Add("Training", Training);
        Add("Challenge1", Challenge1);
        Add("Challenge2", Challenge2);
        Add("Challenge3", Challenge3);
    }

    /// <summary>Registers a layout that ends, as every scene file does, with every unset serialized field filled.</summary>
    static void Add(string name, Action layout)
    {
        Engine.RegisterScene(name, () =>
        {
            var before = Engine.Objects.ToList();
            layout();
            Layout.FillBlanks(Engine.Objects.Except(before));
        });
    }
}
