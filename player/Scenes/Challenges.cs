// Scenes "Challenge1", "Challenge2" and "Challenge3" (the challenges of IDs 0, 1 and 2): the ball machine sweeping
// behind the far half, the player on the near half, the named triggers that decide each shuttle (the player's floor
// "PlayerMissCollider", the far floor "OutCollider", the net "netCollider", the targets "PlayerToHitTarget" and
// "PlayerToHitTargetFake"), the markers the code aims at, the camera, the managers, and the UI: HUD with power-ups,
// pause panel and scorecard, power-ups screen, game-over screen and coin details.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    // The floor of both halves: the player stands at -9.4, the height his jump comes back to (a unit is half a metre).
    // The net, at z 0, is 1.55 m high.
    const float MGFloor = -9.4f, MGNetTop = MGFloor + 3.1f;

    static readonly string[] s_challengeCoinRows = { "ChallengeWon", "ChallengeDifficulty", "GrandTotal" };

    /// <summary>Target zones: a coloured target in one of four zones of the far half; a short swipe returns near, a long
    /// one far, to the swipe's side.</summary>
    static void Challenge1() { ZoneTargets(ChallengeScene<MGGameplayManager>()); }

    /// <summary>Real or fake: the orange target and the black one swap sides; the timing of the smash sets its depth.</summary>
    static void Challenge2()
    {
        var (game, court, _) = ChallengeScene<MGGamePlayManagerTwo>();
        // The two target slots, left and right, half way down the far half; the extreme landings of a smash at each
        // side line and the centre line, near the net (very early) and at the back (very late).
        Layout.Set(game, "referenceForColorTarget", new[] { Thing("LeftSlot", court, new Vector3(-3, MGFloor, 8)), Thing("RightSlot", court, new Vector3(3, MGFloor, 8)) });
        Layout.Set(game, "veryEarly", new[] { -3f, 0f, 3f }.Select((x, i) => Thing("VeryEarly" + i, court, new Vector3(x, MGFloor, 3))));
        Layout.Set(game, "veryLate", new[] { -3f, 0f, 3f }.Select((x, i) => Thing("VeryLate" + i, court, new Vector3(x, MGFloor, 13))));
        Layout.Set(game, "playerBoundary", new[] { Thing("BoundaryLeft", court, new Vector3(-3, MGFloor, -6)), Thing("BoundaryRight", court, new Vector3(3, MGFloor, -6)) });
        Layout.Set(game, "TargetToHit", MGTarget("PlayerToHitTarget", court, 3).transform);
        Layout.Set(game, "TargetToHitFake", MGTarget("PlayerToHitTargetFake", court, 3).transform);
        Layout.Set(game, "particleShotAtPlayerHandOnInvestment", Thing("PowerShotParticles", game.gameObject, Vector3.zero).AddComponent<ParticleSystem>());
    }

    /// <summary>Timing: the zones of the first challenge, and a point needs a good timing too.</summary>
    static void Challenge3()
    {
        var scene = ChallengeScene<MGGamePlayManagerThree>();
        Layout.Set(scene.game, "requiredTimingText", Layout.Text("RequiredTiming", scene.hud));
        ZoneTargets(scene);
    }

    /// <summary>The four zones of the far half and their target, for the first and third challenges.</summary>
    static void ZoneTargets((MinigameManager game, GameObject court, GameObject hud) scene)
    {
        var (game, court, _) = scene;
        // Markers as on a court's half: 0, 1, 2 the left, centre and right lines at the front of the zones, 3 the middle,
        // 4 back left, 5 unused, 6 back right. A return lands inside a zone inset by 1: x -5..-1 or 1..5, z 4..7 (near)
        // or 9..12 (far).
        var spots = new[] { (-6f, 3f), (0f, 3f), (6f, 3f), (0f, 8f), (-6f, 13f), (6f, 3f), (6f, 13f) };
        Layout.Set(game, "_gPlayerToHitToObjects", spots.Select((s, i) => Thing("ZoneMarker" + i, court, new Vector3(s.Item1, MGFloor, s.Item2))));
        // The target's places, in the zone order of the third challenge: left near, right far, left far, right near.
        var zones = new[] { ("LeftNear", -3f, 5.5f), ("RightFar", 3f, 10.5f), ("LeftFar", -3f, 10.5f), ("RightNear", 3f, 5.5f) };
        Layout.Set(game, "referenceForColorTarget", zones.Select(z => Thing(z.Item1, court, new Vector3(z.Item2, MGFloor, z.Item3))));
        Layout.Set(game, "playerBoundary", new[] { Thing("BoundaryBackLeft", court, new Vector3(-3, MGFloor, -8)), Thing("BoundaryFrontRight", court, new Vector3(3, MGFloor, -4)) });
        Layout.Set(game, "targetToHit", MGTarget("PlayerToHitTarget", court, 2).transform);
    }

    /// <summary>What the three challenges share: the floors, the net, the machine, the player, the shuttle, the camera, the
    /// managers and the UI.</summary>
    static (MinigameManager game, GameObject court, GameObject hud) ChallengeScene<T>() where T : MinigameManager
    {
        // First, so that a swipe is read by the game's Update in the frame the swipe ends.
        Thing("MGSwipeHandleManager", null, Vector3.zero).AddComponent<MGSwipeHandleManager>();
        var game = Thing("MinigameManager", null, Vector3.zero).AddComponent<T>();
        var court = Thing("Court", null, new Vector3(0, MGFloor, 0));
        // The floors of both halves, their tops at floor height, reaching past the zones on every side; the net between.
        MGTrigger(Thing("PlayerMissCollider", court, new Vector3(0, MGFloor - 0.5f, -10)), new Vector3(24, 1, 19));
        MGTrigger(Thing("OutCollider", court, new Vector3(0, MGFloor - 0.5f, 12)), new Vector3(24, 1, 23));
        MGTrigger(Thing("netCollider", court, new Vector3(0, (MGFloor + MGNetTop) / 2, 0)), new Vector3(14, MGNetTop - MGFloor, 1));

        // The ball machine sweeps from side to side behind the far half and shoots from its mouth, 2.25 m up.
        var machine = Thing("ShuttleMachine", court, new Vector3(0, MGFloor, 15)).AddComponent<MGMachineManager>();
        Layout.Set(machine, "_leftMaxBoundTransform", Thing("MachineLeftBound", court, new Vector3(-3, MGFloor, 15)).transform);
        Layout.Set(machine, "_rightMaxBoundTransform", Thing("MachineRightBound", court, new Vector3(3, MGFloor, 15)).transform);
        var emitter = Thing("Emitter", machine.gameObject, new Vector3(0, MGFloor + 4.5f, 15)).transform;

        // The shuttle (active at load: its Start hides it until the first serve), a kinematic body whose box is a trigger.
        var shuttle = Thing("Shuttlecock", null, emitter.position);
        shuttle.AddComponent<Rigidbody>().isKinematic = true;
        MGTrigger(shuttle, Vector3.one * 0.5f);
        shuttle.AddComponent<TrailRenderer>();
        var flight = shuttle.AddComponent<MGShuttlecock>();
        var feathers = Thing("Shuttle", shuttle, emitter.position);
        feathers.AddComponent<MeshRenderer>();
        Layout.Set(flight, "innerShuttle", feathers.transform);
        var shadow = Thing("ShuttleShadow", court, new Vector3(0, MGFloor + 0.01f, 15)).AddComponent<MGBlobShadow>();
        shadow.gameObject.AddComponent<MeshRenderer>();
        shadow.hideAtStart = true;
        Layout.Set(shadow, "targetTranform", shuttle.transform);
        var shuttles = Thing("MGShuttlecockManager", null, Vector3.zero).AddComponent<MGShuttlecockManager>();
        Layout.Set(shuttles, "shuttlecock", shuttle);
        Layout.Set(shuttles, "shuttlecockEmitterTransform", emitter);
        Layout.Set(shuttles, "shuttlecockShadowPlane", shadow);

        // The player, dressed by his manager: both models, the shield, the hand's sparks; where he runs to, where he
        // returns to, and the splash of a good shot.
        var player = Thing("Player", null, new Vector3(0, MGFloor, -6)).AddComponent<MGplayerManager>();
        foreach (string model in new[] { "mMaleCharacter", "mFemaleCharacter" })
        {
            var body = Thing(model.Substring(1, model.Length - 10), player.gameObject, player.transform.position);
            body.AddComponent<Animator>();
            Layout.Set(player, model, body);
        }
        Layout.Set(game, "mPlayerShiled", Thing("Shield", player.gameObject, player.transform.position));
        Layout.Set(game, "particleShotAtPlayerHand", Thing("HandParticles", player.gameObject, player.transform.position).AddComponent<ParticleSystem>());
        Layout.Set(game, "mHittngPoint", Thing("HittingPoint", player.gameObject, player.transform.position + new Vector3(0, 2, 1)).transform);
        Layout.Set(game, "_referenceForPlayerToMove", Thing("MovePoint", court, player.transform.position).transform);
        Layout.Set(game, "_tPlayerToHitToObject", Thing("ReturnPoint", court, new Vector3(0, MGFloor, 8)).transform);
        var splash = Thing("Splash", court, new Vector3(0, MGFloor, 8));
        splash.AddComponent<MeshRenderer>();
        splash.AddComponent<Animator>();
        Layout.Set(game, "mSplashAnim", splash.AddComponent<SplashAnimation>());

        var camera = Thing("Main Camera", null, new Vector3(0, MGFloor + 8, -24));
        camera.tag = "MainCamera";
        camera.transform.eulerAngles = new Vector3(18, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<MGCameraFollower>().mTarget = player.transform;

        var canvas = Layout.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var ui = Layout.Add<MGUIManager>("MGUIManager", canvas);
        var hud = Layout.Obj("HUD", canvas);

        // HUD: the target score until the countdown ends, the countdown (active at load, so that it is set up before the
        // game starts it), score, shuttles played, the timing of the last swipe, flashes, pause.
        Layout.Set(ui, "m_parScoreText", Layout.Text("ParScore", hud));
        Layout.Set(game, "_countDownAnim", Layout.Text("Countdown", hud).gameObject.AddComponent<CountdownTextAnimator>());
        Layout.Set(ui, "m_scoreTargetText", Layout.Text("ScoreTarget", hud));
        Layout.Set(ui, "_playerScoreText", Layout.Text("Score", hud, "0"));
        Layout.Text("ShuttlesLabel", hud, "SHUTTLES");
        Layout.Set(ui, "_shuttleCounterText", Layout.Text("Shuttles", hud, "0"));
        var timing = Layout.Add<Slider>("SwipeTimingSlider", hud);
        timing.maxValue = 4;
        timing.wholeNumbers = true;
        Layout.Set(ui, "_swipeTimingSlider", timing);
        Layout.Set(ui, "_swipeTimingText", Layout.Text("SwipeTiming", hud));
        Layout.Set(ui, "m_scoreAnim", Flash("ScoreAnim", hud));
        Layout.Set(ui, "m_outTextAnim", Flash("FlashText", hud));
        Layout.Set(game, "m_TimingText", Flash("TimingText", hud));
        Layout.Button("PauseButton", hud, ui.OnPauseButtonToggled, "II");

        // The player's stats and the power-ups, each button with its counter beside it; a glow turns while one is used.
        var stats = Layout.Obj("Attributes", hud);
        foreach (string stat in new[] { "accuracy", "agility", "power" })
        {
            var bar = Layout.Add<ValueImageFillers>(char.ToUpper(stat[0]) + stat.Substring(1) + "Bar", stats);
            Layout.Set(bar, "_middleText", Layout.Text("Value", bar.gameObject));
            Layout.Set(game, stat + "Slider", bar);
        }
        foreach (var (name, field, counter, click) in new[] {
            ("Health", "heartButton", "heartCounterBtn", "healthButtonClicked"),
            ("Protection", "protectionButton", "protectionCount", "onProtectionButtonClicked"),
            ("PowerShot", "investmentButton", "investmentCountButton", "investmentButtonClick") })
        {
            var action = (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), game, click);
            Layout.Set(game, field, Layout.Button(name + "Button", hud, action, name.ToUpper()));
            Layout.Set(game, counter, Layout.Button(name + "Count", hud, action));
        }
        Layout.Set(game, "heartCounterText", ((Button)Layout.Get(game, "heartCounterBtn")).GetComponentInChildren<Text>());
        var glow = Layout.Add<RotateImageConstant>("PowerUpsGlow", hud);
        Layout.Set(game, "m_lstPowerUpsGlow", new[] { glow });
        var maxHealth = Popup("MaxHealthPopup", canvas);
        maxHealth.SetText("HEALTH", "Health can be used 3 times a challenge.");
        Layout.Set(ui, "m_maxHealthUserPopup", maxHealth);
        var noHealth = Popup("NoHealthPopup", canvas);
        noHealth.SetText("HEALTH", "No more health can be used now.");
        Layout.Set(ui, "m_healthPerMatchFinished", noHealth);

        // Pause panel, also the scorecard after the challenge: title, score, shuttles left, the statistics.
        var pause = Layout.Obj("PausePanel", canvas, false);
        Layout.Set(ui, "_pausePanel", pause);
        Layout.Set(ui, "m_titleText", Layout.Text("Title", pause));
        Layout.Text("ScoreLabel", pause, "SCORE");
        ui.panel_player_ScoreText = Layout.Text("Score", pause, "0");
        Layout.Text("ShuttlesLeftLabel", pause, "SHUTTLES LEFT");
        ui.panel_shuttleLeftText = Layout.Text("ShuttlesLeft", pause);
        var table = Layout.Obj("PlayerStats", pause);
        foreach (string stat in s_statTexts) Layout.Set(ui, "player_" + stat + "Text", Layout.Text(stat, table));
        Layout.Set(ui, "m_backButton", Layout.Button("ResumeButton", pause, ui.OnPauseButtonToggled, "BACK"));
        Layout.Set(ui, "m_restartBtn", Layout.Button("RestartButton", pause, ui.OnRestartButtonClicked, "RESTART"));
        Layout.Set(ui, "m_menuBtn", Layout.Button("MenuButton", pause, ui.OnMainMenuButtonClicked, "MENU"));
        Layout.Set(ui, "m_musicToggle", SoundToggle("MusicToggle", pause, ui.OnMusicToggled));
        Layout.Set(ui, "m_sfxToggle", SoundToggle("SFXToggle", pause, ui.OnSFXToggled));
        var replay = Confirmation("ReplayConfirmation", canvas);
        replay.SetMiddleText("Restart the challenge?");
        Layout.Set(ui, "m_replayConfirmation", replay);
        var quit = Confirmation("MenuConfirmation", canvas);
        quit.SetMiddleText("Leave the challenge for the main menu?");
        Layout.Set(ui, "m_menuConfirmation", quit);

        // The power-ups screen a "+" opens (play paused); closing it resumes play with the counters read again.
        var shop = Layout.Obj("PowerUps", canvas, false);
        PowerupsPanel(shop, null, "Not enough coins. Watch a video for 150 coins?");
        Layout.Button("CloseButton", shop, ui.OnClosePoweupPanel, "CLOSE");
        Layout.Set(ui, "m_panelPowerUp", shop);

        Layout.Set(ui, "m_gameOverScreen", GameOverPanel(canvas).gameObject);
        Layout.Set(ui, "m_gCoinDetailsScreen", CoinDetailsPanel(canvas, s_challengeCoinRows, ui.OnBackClickedInCoinDetails).gameObject);
        return (game, court, hud);
    }

    /// <summary>A target on the floor, 3 wide and depth deep, whose trigger stands above the floor's, from 0.3 m to 1.25 m:
    /// a shuttle coming down on it meets it before the floor, and never meets both in one step.</summary>
    static GameObject MGTarget(string name, GameObject court, float depth)
    {
        var target = Thing(name, court, new Vector3(0, MGFloor, 8));
        target.AddComponent<MeshRenderer>();
        var box = MGTrigger(target, new Vector3(3, 1.9f, depth));
        box.center = new Vector3(0, 1.55f, 0);
        return target;
    }

    static BoxCollider MGTrigger(GameObject go, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return box;
    }

    /// <summary>The results screen of a match or a challenge: banner, title, stars, coins and XP, the ways on (next, replay,
    /// menu, scorecard, coin details), the sound switches and the offer to skip a challenge lost five times.</summary>
    static GameOverScreen GameOverPanel(GameObject canvas)
    {
        var over = Layout.Add<GameOverScreen>("GameOverScreen", canvas, false);
        foreach (string sprite in new[] { "m_sYouWinBlackBanner", "m_sYouLoseBlackBanner", "m_sYouWonTitle", "m_sYouLoseTitle", "m_sYouDominatedTitle" })
            Layout.Set(over, sprite, new Sprite { name = sprite.Substring(3) });
        Layout.Set(over, "m_imgblackBanner", Layout.Add<Image>("Banner", over.gameObject));
        Layout.Set(over, "m_imgTitle", Layout.Add<Image>("Title", over.gameObject));
        var stars = Layout.Obj("Stars", over.gameObject);
        Layout.Set(over, "m_gMainStarHolder", stars);
        Layout.Set(over, "m_gSideStars", Layout.Obj("SideStars", stars));
        Layout.Set(over, "m_gKeepTryingText", Layout.Text("KeepTrying", over.gameObject, "KEEP TRYING!").gameObject);
        Layout.Text("CoinsLabel", over.gameObject, "COINS");
        Layout.Set(over, "m_tCoinsText", Layout.Text("Coins", over.gameObject));
        Layout.Text("ExperienceLabel", over.gameObject, "XP");
        Layout.Set(over, "m_tExperienceText", Layout.Text("Experience", over.gameObject));
        Layout.Set(over, "m_btnNext", Layout.Button("NextButton", over.gameObject, over.OnNextButtonClicked, "NEXT"));
        Layout.Set(over, "m_btnReplay", Layout.Button("ReplayButton", over.gameObject, over.OnReplayClicked, "REPLAY"));
        Layout.Button("MenuButton", over.gameObject, over.OnMenuClicked, "MENU");
        Layout.Button("ScorecardButton", over.gameObject, over.OnScorecardClicked, "SCORECARD");
        Layout.Button("CoinDetailsButton", over.gameObject, over.OnCoinDetailsButtonClicked, "COIN DETAILS");
        Layout.Set(over, "m_musicToggle", SoundToggle("MusicToggle", over.gameObject, over.OnMusicToggled));
        Layout.Set(over, "m_sfxToggle", SoundToggle("SFXToggle", over.gameObject, over.OnSFXToggled));
        var skip = Confirmation("SkipChallengeConfirmation", over.gameObject);
        skip.SetMiddleText("Watch a video to skip this challenge?");
        Layout.Set(over, "m_skipChallengeConfirmation", skip);
        return over;
    }

    /// <summary>The coin details screen: one row (label, count, coins each, total) per reward named after its field, then
    /// back to the game-over screen.</summary>
    static CoinDetailsScreen CoinDetailsPanel(GameObject canvas, string[] rows, UnityAction back)
    {
        var details = Layout.Add<CoinDetailsScreen>("CoinDetailsScreen", canvas, false);
        foreach (string name in rows)
        {
            var row = Layout.Add<CoinDetailsItem>(name, details.gameObject);
            foreach (string part in new[] { "Key", "Count", "CoinsPerUnit", "Total" }) Layout.Set(row, "m_txt" + part, Layout.Text(part, row.gameObject));
            Layout.Set(details, "m_cdi" + name, row);
        }
        Layout.Button("BackButton", details.gameObject, back, "BACK");
        return details;
    }
}
