// Scene "Gameplay" (quick match and career match): the court with its markers and the four colliders that decide a
// rally, both players, the shuttle, the camera, the managers, and the in-match UI: scoreboard, timing, power-ups, pause
// panel and scorecard, power-ups screen, game-over screen, coin details and the trophy screen.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // A unit is half a metre, as the heights the code hard-codes show: the floor (server and landing) at -12.963 and the
    // serve at -10.72, 1.15 m above it. The net hangs from 1.55 m to 0.79 m.
    const float Floor = -12.963f, NetTop = Floor + 3.1f, NetBottom = Floor + 1.58f;

    static readonly string[] s_statTexts = { "ProtectionUsed", "Smash", "BackHandShots", "ForeHandShots", "LoftShots", "HeathUsed",
        "InvestmentUsed", "NetShots", "OutShots", "VeryEarly", "Early", "Good", "Late", "VeryLate", "MissedShot" };
    static readonly string[] s_coinRows = { "Smash", "GoodShot", "PointsScored", "GamesWon", "Domination", "NoError", "MatchWin",
        "QMOpponentBonus", "QMDifficultyBonus", "AllTournamentsWin", "TournamentWin", "ChallengeWon", "ChallengeDifficulty", "GrandTotal" };

    static void Gameplay()
    {
        var (player, ai, shuttle, court) = World<PlayerManager, AIManager, ShuttlecockManager, CameraFollower>();
        Layout.Set(shuttle, "mShuttlePostionGameobject", Thing("ShuttleGround", court, new Vector3(4, Floor, 0)));
        var game = Thing("GamePlayManager", null, Vector3.zero).AddComponent<GamePlayManager>();
        game.mOuterCourt = Thing("OuterCourt", court, new Vector3(4, Floor, 0)).AddComponent<MeshRenderer>().gameObject;
        game.mInnerCourt = Thing("InnerCourt", court, new Vector3(4, Floor, 0)).AddComponent<MeshRenderer>().gameObject;
        var sets = Thing("GameSetManager", null, Vector3.zero).AddComponent<GameSetManager>();

        var canvas = Layout.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var ui = Layout.Add<UIGameManager>("UIGameManager", canvas);
        var hud = Hud(game, sets, ui, player, canvas, () => ui.Action("Pause"),
            player.healthButtonClicked, player.onProtectionButtonClicked, player.investmentButtonClick);
        game.GameOrSetPoint = Flash("GameOrSetPoint", hud);
        PausePanel(ui, canvas, ui.Action, ui.OnMusicToggled, ui.OnSFXToggled);

        // Power-ups screen of the match; closing it resumes play.
        var shop = Layout.Obj("PowerUps", canvas, false);
        PowerupsPanel(shop, null, "Not enough coins. Watch a video for 150 coins?");
        Layout.Button("CloseButton", shop, ui.HidePowerupsScreen, "CLOSE");
        Layout.Set(ui, "m_powerUpsScreen", shop);

        Layout.Set(ui, "m_gameOverScreen", GameOverPanel(canvas));
        Layout.Set(ui, "m_gCoinDetailsScreen", CoinDetailsPanel(canvas, s_coinRows, ui.OnBackClickedInCoinDetails).gameObject);

        // The trophy of a won tournament final: one per tournament.
        var trophy = Layout.Add<TournamentWonScreen>("TournamentWonScreen", canvas, false);
        Layout.Set(trophy, "m_lstTrophies", Blank<Sprite>("Trophy", 10));
        Layout.Set(trophy, "m_txtTournamentName", Layout.Text("TournamentName", trophy.gameObject));
        Layout.Set(ui, "m_tournamentWonScreen", trophy);
    }

    /// <summary>The court with its markers and the four colliders that decide a rally, both players, the shuttle, the
    /// camera and the swipe handler: the world the match and the training share, each with its own scripts.</summary>
    static (P player, A ai, S shuttle, GameObject court) World<P, A, S, C>()
        where P : MonoBehaviour where A : MonoBehaviour where S : MonoBehaviour where C : MonoBehaviour
    {
        // The court: 10 wide around x 4 (the camera keeps to x 3..5), net at z 0, the player's half on -z, the AI's on +z,
        // 13.4 deep each. Each floor reaches past the out targets (4 beyond the side lines, 3.5 beyond the back lines);
        // the strip under the net takes every shuttle that touched the net, and touches neither floor, so a contact
        // scores once.
        var court = Thing("Court", null, new Vector3(4, Floor, 0));
        Box("PlayerHitCollider", court, new Vector3(4, Floor - 0.5f, -9.775f), new Vector3(20, 1, 17.45f));
        Box("AIHitCollider", court, new Vector3(4, Floor - 0.5f, 9.775f), new Vector3(20, 1, 17.45f));
        Box("NetCommonBaseCollider", court, new Vector3(4, Floor - 0.5f, 0), new Vector3(20, 1, 2));
        var net = Box("NetCollider", court, new Vector3(4, (NetTop + Floor) / 2, 0), new Vector3(12, NetTop - Floor, 1));

        // Markers, per half (z mirrored): 0 left side line, 1 centre line, 2 right side line (their z the front of the
        // service box), 3 home, 4 back left, 5 unused, 6 back right; targets on the floor.
        var playerSides = Markers("PlayerPositionSides", court, -1);
        var aiSides = Markers("AIPositionSides", court, 1);
        var playerTarget = Thing("PlayerTarget", court, new Vector3(4, Floor, 7)).transform;
        var aiTarget = Thing("AITarget", court, new Vector3(4, Floor, -7)).transform;

        var player = Thing("Player", null, new Vector3(6, Floor, -7)).AddComponent<P>();
        var ai = Thing("AI", null, new Vector3(1, Floor, 7)).AddComponent<A>();
        foreach (var side in new MonoBehaviour[] { player, ai })
            foreach (string model in new[] { "mMaleCharacter", "mFemaleCharacter" })
            {
                var body = Thing(model.Substring(1, model.Length - 10), side.gameObject, side.transform.position);
                body.AddComponent<Animator>();
                Layout.Set(side, model, body);
            }
        Layout.Set(player, "mPlayerPositionSides", playerSides);
        Layout.Set(player, "mTarget", playerTarget);
        Layout.Set(player, "mNetTarget", Thing("PlayerNetTarget", court, new Vector3(4, NetTop, 0)).transform);
        Layout.Set(player, "mNetTargetPoints", NetPoints("PlayerNetPoints", court));
        Layout.Set(ai, "mAIPositionSides", aiSides);
        Layout.Set(ai, "mTarget", aiTarget);
        Layout.Set(ai, "mNet", net);
        Layout.Set(ai, "mNetTarget", Thing("AINetTarget", court, new Vector3(4, NetTop, 0)).transform);
        Layout.Set(ai, "mNetTargetPoints", NetPoints("AINetPoints", court));
        var splash = Thing("Splash", court, new Vector3(4, Floor, 0));
        splash.AddComponent<MeshRenderer>();
        splash.AddComponent<Animator>();
        Layout.Set(player, "mSplashAnim", splash.AddComponent<SplashAnimation>());

        // The shuttle: a rigidbody without gravity until it touches the net, a box collider and a trail.
        var shuttle = Thing("Shuttlecock", null, new Vector3(6, -10.72f, -6)).AddComponent<S>();
        shuttle.gameObject.AddComponent<Rigidbody>().useGravity = false;
        shuttle.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        shuttle.gameObject.AddComponent<TrailRenderer>();
        var feathers = Thing("Shuttle", shuttle.gameObject, shuttle.transform.position);
        feathers.AddComponent<MeshRenderer>();
        Layout.Set(shuttle, "mShuttle", feathers);
        Layout.Set(shuttle, "innerShuttle", feathers.transform);

        // The camera in its rally pose, behind the player's half.
        var camera = Thing("Main Camera", null, new Vector3(4, 0, -30));
        camera.tag = "MainCamera";
        camera.transform.eulerAngles = new Vector3(18, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<C>();

        Thing("SwipeHandler", null, Vector3.zero).AddComponent<SwipeHandler>();
        return (player, ai, shuttle, court);
    }

    /// <summary>The match's HUD, shared with the training: scoreboard, messages, pause button, timing, the player's stats
    /// and the power-ups with their popups; game is the manager holding the score texts, sets the set manager.</summary>
    static GameObject Hud(MonoBehaviour game, MonoBehaviour sets, MonoBehaviour ui, MonoBehaviour player, GameObject canvas,
        UnityAction pause, UnityAction health, UnityAction protection, UnityAction power)
    {
        var hud = Layout.Obj("HUD", canvas);

        // Scoreboard: names (the server's turns yellow), serving shuttles, and the board for one or three sets.
        var board = Layout.Obj("ScoreBoard", hud);
        Layout.Set(game, "mPlayerScoreText", Layout.Text("PlayerName", board, "YOU"));
        Layout.Set(game, "mAIScoreText", Layout.Text("AIName", board, "OPPONENT"));
        Layout.Set(game, "m_playerServingShuttle", Layout.Add<Image>("PlayerServing", board).gameObject);
        Layout.Set(game, "m_aiServingShuttle", Layout.Add<Image>("AIServing", board).gameObject);
        var set1 = Layout.Obj("Set1ScoreBoard", board);
        Layout.Set(game, "playerScoreText", Layout.Text("PlayerScore", set1, "0"));
        Layout.Set(game, "AIScoreText", Layout.Text("AIScore", set1, "0"));
        var set3 = Layout.Obj("Set3ScoreBoard", board);
        Layout.Set(game, "playerScoreFirstTextSet3", Layout.Text("PlayerSet1", set3, "0"));
        Layout.Set(game, "playerScoreSecondTextSet3", Layout.Text("PlayerSet2", set3, "-"));
        Layout.Set(game, "playerScoreThirdTextSet3", Layout.Text("PlayerSet3", set3, "-"));
        Layout.Set(game, "AIScoreFirstTextSet3", Layout.Text("AISet1", set3, "0"));
        Layout.Set(game, "AIScoreSecondTextSet3", Layout.Text("AISet2", set3, "-"));
        Layout.Set(game, "AIScoreThirdTextSet3", Layout.Text("AISet3", set3, "-"));
        Layout.Set(sets, "Set1ScoreBoard", set1);
        Layout.Set(sets, "Set3ScoreBoard", set3);

        // Messages that grow and fade (they start active: each hides itself in its Start).
        Layout.Set(ui, "scoreTextAnim", Flash("ScoreAnim", hud));
        Layout.Set(ui, "faultTextAnim", Flash("FaultAnim", hud));
        Layout.Set(ui, "m_outTextAnim", Flash("FlashText", hud));
        Layout.Set(player, "m_TimingText", Flash("TimingText", hud));
        Layout.Set(ui, "m_serveText", Layout.Text("ServeText", hud));
        Layout.Button("PauseButton", hud, pause, "II");

        // Timing: the grade of the last return (a 0..4 slider, 2 = good) and the serve gauge.
        Layout.Set(player, "swipeText", Layout.Text("SwipeText", hud));
        var timing = Layout.Add<Slider>("TimingSlider", hud);
        timing.maxValue = 4;
        timing.wholeNumbers = true;
        timing.handleRect = (RectTransform)Layout.Add<Image>("Handle", timing.gameObject).transform;
        Layout.Set(player, "mSlider", timing);
        var gauge = Layout.Add<ServiceSlider>("ServiceSlider", hud);
        Layout.Set(gauge, "_rotateTransform", Layout.Add<Image>("Needle", gauge.gameObject).gameObject);
        Layout.Set(player, "mServiceSlider", gauge);

        // The player's stats and the power-ups, each button with its counter beside it and its glows.
        var stats = Layout.Obj("Attributes", hud);
        Layout.Set(player, "m_attributePanelGlow", Layout.Obj("Glow", stats));
        foreach (string stat in new[] { "accuracy", "agility", "power" })
        {
            var bar = Layout.Add<ValueImageFillers>(char.ToUpper(stat[0]) + stat.Substring(1) + "Bar", stats);
            Layout.Set(bar, "_middleText", Layout.Text("Value", bar.gameObject));
            Layout.Set(player, stat + "Slider", bar);
        }
        var turning = new System.Collections.Generic.List<RotateImageConstant>();
        foreach (var (name, label, field, counter, glow, click) in new[] {
            ("Health", "HEALTH", "heartButton", "heartCounterBtn", "m_healthGlow", health),
            ("Protection", "PROTECTION", "protectionButton", "protectionCount", "m_protectionGlow", protection),
            ("PowerShot", "POWER SHOT", "investmentButton", "investmentCountButton", "m_investmentGlow", power) })
        {
            var button = Layout.Button(name + "Button", hud, click, label);
            Layout.Set(player, field, button);
            Layout.Set(player, counter, Layout.Button(name + "Count", hud, click));
            Layout.Set(player, glow, Layout.Obj("Glow", button.gameObject));
            turning.Add(Layout.Add<RotateImageConstant>("Halo", button.gameObject));
        }
        Layout.Set(player, "m_lstPowerUpsGlow", turning);
        var maxHealth = Popup("MaxHealthPopup", canvas);
        maxHealth.SetText("HEALTH", "Your stats are at their best already.");
        Layout.Set(player, "m_maxHealthUserPopup", maxHealth);
        var healthDone = Popup("HealthLimitPopup", canvas);
        healthDone.SetText("HEALTH", "Health can be used 3 times a match.");
        Layout.Set(player, "m_healthPerMatchFinished", healthDone);
        return hud;
    }

    /// <summary>The pause panel, also the scorecard after a match: title, sets won, both players' statistics, the way
    /// back, restart and menu (each asking first) and the sound switches; action is the UI manager's Action.</summary>
    static GameObject PausePanel(MonoBehaviour ui, GameObject canvas, UnityAction<string> action, UnityAction<Toggle> music, UnityAction<Toggle> sfx)
    {
        var pause = Layout.Obj("PausePanel", canvas, false);
        Layout.Set(ui, "mPauseGmPanel", pause);
        Layout.Set(ui, "mPausePanelTitle", Layout.Text("Title", pause));
        Layout.Set(ui, "PlayerScore", Layout.Text("PlayerSetsWon", pause));
        Layout.Set(ui, "EnemyScore", Layout.Text("AISetsWon", pause));
        foreach (var (prefix, table) in new[] { ("player_", "PlayerStats"), ("oppo_", "OpponentStats") })
        {
            var column = Layout.Obj(table, pause);
            foreach (string stat in s_statTexts) Layout.Set(ui, prefix + stat + "Text", Layout.Text(stat, column));
        }
        Layout.Set(ui, "mBackButton", Layout.Button("ResumeButton", pause, () => action("Pause"), "BACK").gameObject);
        Layout.Set(ui, "mRestartButton", Layout.Button("RestartButton", pause, () => action("Restart"), "RESTART").gameObject);
        Layout.Set(ui, "m_menuButton", Layout.Button("MenuButton", pause, () => action("MainMenu"), "MENU"));
        Layout.Set(ui, "m_musicToggle", SoundToggle("MusicToggle", pause, music));
        Layout.Set(ui, "m_sfxToggle", SoundToggle("SFXToggle", pause, sfx));
        var replay = Confirmation("ReplayConfirmation", canvas);
        replay.SetMiddleText("Restart the match?");
        Layout.Set(ui, "m_replayConfirmation", replay);
        var quit = Confirmation("MenuConfirmation", canvas);
        quit.SetMiddleText("Leave the match for the main menu?");
        Layout.Set(ui, "m_menuConfirmation", quit);
        return pause;
    }

    /// <summary>A scene object (not UI) at a world position.</summary>
    static GameObject Thing(string name, GameObject parent, Vector3 position)
    {
        var go = Layout.Obj(name, parent == null ? null : parent.transform, true, false);
        go.transform.position = position;
        return go;
    }

    static GameObject Box(string name, GameObject parent, Vector3 center, Vector3 size)
    {
        var go = Thing(name, parent, center);
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>The seven position markers of one half; side is -1 for the player's half, 1 for the AI's.</summary>
    static GameObject[] Markers(string name, GameObject court, float side)
    {
        var holder = Thing(name, court, new Vector3(4, Floor, 0));
        var spots = new[] { (-1f, 4f), (4f, 4f), (9f, 4f), (4f, 7f), (-1f, 13.4f), (9f, 4f), (9f, 13.4f) };
        return spots.Select((s, i) => Thing(name + i, holder, new Vector3(s.Item1, Floor, side * s.Item2))).ToArray();
    }

    /// <summary>The net's top left, bottom left and bottom right corners.</summary>
    static GameObject[] NetPoints(string name, GameObject court)
    {
        return new[] { Thing(name + "Top", court, new Vector3(-1, NetTop, 0)), Thing(name + "Bottom", court, new Vector3(-1, NetBottom, 0)),
            Thing(name + "Right", court, new Vector3(9, NetBottom, 0)) };
    }

    static ScoreTextAnimation Flash(string name, GameObject parent)
    {
        var anim = Layout.Text(name, parent).gameObject.AddComponent<ScoreTextAnimation>();
        Layout.Set(anim, "_fScaleIncreaseStep", 2f);
        Layout.Set(anim, "_fAlphaDecreaseStep", 1f);
        return anim;
    }

    /// <summary>A sound switch: checked means muted, and a touch hands the toggle to the handler.</summary>
    static Toggle SoundToggle(string name, GameObject parent, UnityAction<Toggle> handler)
    {
        var toggle = Layout.Toggle(name, parent);
        Layout.Text("Label", toggle.gameObject, name == "MusicToggle" ? "MUSIC OFF" : "SFX OFF");
        toggle.onValueChanged.AddListener(on => handler(toggle));
        return toggle;
    }
}
