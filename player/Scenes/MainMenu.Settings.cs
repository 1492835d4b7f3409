// Scene "MainMenu": the Settings panel (music and SFX switches, instructions, quick tour and rules buttons), the rules
// screen and the quick tour.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the Settings panel on menu.Settings. It then builds a rules screen and a quick tour,
    /// both parented to canvas rather than to the panel.
    /// </summary>
    static void MainMenuSettings(Mainmenu menu, GameObject canvas)
    {
        var settings = menu.Settings.AddComponent<SettingsScreen>();
        Layout.Text("Title", menu.Settings, "SETTINGS");
        var sfx = Switch("SFXSlider", menu.Settings, "SFX");
        var music = Switch("MusicSlider", menu.Settings, "MUSIC");
        // These listeners drop the slider value. The handler gets the sliders themselves through
        // the fields set below.
        sfx.onValueChanged.AddListener(v => settings.OnSFXSliderValueChanged());
        music.onValueChanged.AddListener(v => settings.OnMusicSliderValueChanged());
        // The instructions toggle belongs to no group and starts on.
        var instructions = Layout.Toggle("InstructionsToggle", menu.Settings, null, true);
        Layout.Text("Label", instructions.gameObject, "INSTRUCTIONS");
        instructions.onValueChanged.AddListener(v => settings.OnInstructionsToggled(instructions));
        Layout.Set(settings, "_SFXSlider", sfx);
        Layout.Set(settings, "_MusicSlider", music);
        Layout.Set(settings, "_InstructionsToggle", instructions);
        Layout.Button("ResetInstructionsButton", menu.Settings, settings.OnResetInstructionsClicked, "RESET INSTRUCTIONS");
        Layout.Button("QuickTourButton", menu.Settings, settings.OnShowQuickTourClicked, "QUICK TOUR");
        Layout.Button("RulesButton", menu.Settings, settings.OnShowRulesClicked, "RULES");
        Layout.Button("BackButton", menu.Settings, menu.BackHandler, "BACK");

        // The rules screen starts inactive and closes through menu.HideRules. The menu holds it in
        // m_rulesScreen.
        var rules = Layout.Add<RulesScreen>("RulesScreen", canvas, false);
        Layout.Text("Title", rules.gameObject, "RULES");
        Layout.Text("Rules", rules.gameObject, "A rally is won by landing the shuttle in the opponent's court. A game goes to the points chosen, a match to the sets chosen.");
        Layout.Button("CloseButton", rules.gameObject, menu.HideRules, "CLOSE");
        Layout.Set(menu, "m_rulesScreen", rules);

        // The tour starts active, so that its Awake sets the Instance and decides whether it shows by itself.
        var tour = Layout.Add<QuickTourScreen>("QuickTour", canvas);
        Layout.Text("Title", tour.gameObject, "QUICK TOUR");
        var scroller = Layout.Add<ImageScroller>("Pages", tour.gameObject);
        const int pages = 4;
        ((RectTransform)scroller.transform).sizeDelta = new Vector2(Screen.width * pages, Screen.height);
        Layout.Set(scroller, "_rtItems", Enumerable.Range(1, pages).Select(i => (RectTransform)Layout.Add<Image>("Page" + i, scroller.gameObject).transform));
        // The speed is four screen widths, so it scales with the screen in the same way the strip
        // does.
        Layout.Set(scroller, "_fXSpeed", 4f * Screen.width);
        // The arrows pass 0 for previous and 1 for next.
        Layout.Set(scroller, "_leftButton", Layout.Button("PreviousButton", tour.gameObject, () => scroller.OnSideButtonsPressed(0), "<"));
        Layout.Set(scroller, "_rightButton", Layout.Button("NextButton", tour.gameObject, () => scroller.OnSideButtonsPressed(1), ">"));
        Layout.Set(tour, "m_quickTourScroller", scroller);
        Layout.Button("CloseButton", tour.gameObject, tour.OnCloseClicked, "CLOSE");
        var again = Popup("QuickTourAgainPopup", tour.gameObject);
        again.SetText("QUICK TOUR", "You can take the tour again from Settings.");
        Layout.Set(tour, "m_popupMessageToShowQuicKTourAgain", again);
    }

    /// <summary>An on/off slider (0 or 1) with its label and a handle whose Image shows the state.</summary>
    static Slider Switch(string name, GameObject parent, string label)
    {
        var slider = Layout.Add<Slider>(name, parent);
        slider.wholeNumbers = true;
        // With wholeNumbers on the Slider's default range of 0 to 1, only 0 and 1 remain. Setting
        // 1 starts the switch on.
        slider.value = 1;
        Layout.Text("Label", slider.gameObject, label);
        // The handle is an Image child whose RectTransform the slider moves as its value changes.
        slider.handleRect = (RectTransform)Layout.Add<Image>("Handle", slider.gameObject).transform;
        return slider;
    }
}
