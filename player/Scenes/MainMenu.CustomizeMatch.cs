// Scene "MainMenu": the CharacterCustomization panel, where a quick match is set up (opponent, difficulty, sets, points)
// before the power-ups screen.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The four quick-match opponents in card order. The skin number is cast to
    /// GameConfig.SkinColor, and the three stats become each card's base values and its bars.
    /// </summary>
    static readonly (string name, GameConfig.AvatarGender gender, int skin, float accuracy, float agility, float power)[] s_opponents =
    {
        ("ROOKIE RAJ", GameConfig.AvatarGender.Male, 0, 30, 30, 30),
        ("STEADY SARA", GameConfig.AvatarGender.Female, 1, 40, 35, 35),
        ("SWIFT SAM", GameConfig.AvatarGender.Male, 2, 45, 50, 40),
        ("ACE ANNA", GameConfig.AvatarGender.Female, 0, 55, 50, 50),
    };

    static void MainMenuCustomizeMatch(Mainmenu menu, GameObject canvas)
    {
        var panel = menu.CharacterCustomization;
        Layout.Text("Title", panel, "CUSTOMIZE MATCH");

        // The cards come before the screen's own object, so each card has built its look (in its Awake) by the time the
        // screen hands the chosen one to GameConfig.
        var cards = Layout.Add<ToggleGroup>("Opponents", panel);
        // One toggle card per opponent in a single group. Only the first card (i == 0) starts on,
        // so a fresh panel has ROOKIE RAJ chosen.
        var opponents = s_opponents.Select((o, i) =>
        {
            var toggle = Layout.Toggle("Opponent" + (i + 1), cards.gameObject, cards, i == 0);
            var card = toggle.gameObject.AddComponent<QuickMatchOpponentItem>();
            Layout.Set(card, "m_avatarGender", o.gender);
            Layout.Set(card, "m_avatarSkinColor", (GameConfig.SkinColor)o.skin);
            // Outfit, shoes and racquet all take i + 1. STEADY SARA (i = 1) gets type 2 of each,
            // and ACE ANNA (i = 3) gets type 4. The skin comes from the opponent's own entry
            // instead.
            Layout.Set(card, "m_avatarOutfit", (GameConfig.OutfitTypes)(i + 1));
            Layout.Set(card, "m_avatarShoes", (GameConfig.ShoeTypes)(i + 1));
            Layout.Set(card, "m_avatarRacquet", (GameConfig.RaquetTypes)(i + 1));
            Layout.Set(card, "m_strOpponentName", o.name);
            Layout.Set(card, "m_txtOpponentName", Layout.Text("Name", toggle.gameObject));
            Layout.Set(card, "m_opponentImage", Layout.Add<Image>("Portrait", toggle.gameObject));
            // Each stat sets two fields named after it. "Agility" gives m_fBaseAgility for the
            // value and m_agilityFiller for the bar.
            foreach (var (stat, value) in new[] { ("Accuracy", o.accuracy), ("Agility", o.agility), ("Power", o.power) })
            {
                Layout.Set(card, "m_fBase" + stat, value);
                var bar = Layout.Add<ValueImageFillers>(stat + "Bar", toggle.gameObject);
                Layout.Set(bar, "_middleText", Layout.Text("Value", bar.gameObject));
                Layout.Set(card, "m_" + stat.ToLower() + "Filler", bar);
            }
            // ToList runs the lazy Select at once. That is what builds every card before the
            // screen below is added.
            return card;
        }).ToList();

        var screen = Layout.Add<CustomizeMatchScreen>("Choices", panel);
        Layout.Set(screen, "m_lstOpponents", opponents);
        // Each listener captures its own card and hands the screen that card's toggle.
        // onValueChanged fires when a toggle turns on and when it turns off, so one switch can
        // call the handler twice.
        foreach (var card in opponents)
            card.GetComponent<Toggle>().onValueChanged.AddListener(on => screen.OnOpponentToggled(card.GetComponent<Toggle>()));

        var difficulty = Layout.Add<ToggleGroup>("Difficulty", screen.gameObject);
        // Novice, Pro and Champ go into the list in this order, with Novice on at the start.
        var levels = new[] { "Novice", "Pro", "Champ" }.Select((name, i) => Choice(name, difficulty, i == 0, screen.OnDifficultyToggled)).ToList();
        Layout.Set(screen, "m_lstDifficultyToggles", levels);

        var sets = Layout.Add<ToggleGroup>("Sets", screen.gameObject);
        // Sets1 and Points11 start on, so the default match is one set to 11 points.
        Layout.Set(screen, "m_tSets1Toggle", Choice("Sets1", sets, true, screen.OnSetsToggled));
        Layout.Set(screen, "m_tSets3Toggle", Choice("Sets3", sets, false, screen.OnSetsToggled));
        var points = Layout.Add<ToggleGroup>("Points", screen.gameObject);
        Layout.Set(screen, "m_tPoints11Toggle", Choice("Points11", points, true, screen.OnPointsToggled));
        Layout.Set(screen, "m_tPoints21Toggle", Choice("Points21", points, false, screen.OnPointsToggled));

        // NEXT goes on to the power-ups through the menu's SelectAction, and BACK leaves through
        // its BackHandler.
        Layout.Button("NextButton", panel, () => menu.SelectAction("Powerups"), "NEXT");
        Layout.Button("BackButton", panel, menu.BackHandler, "BACK");
    }

    /// <summary>A toggle of a group, labelled with its name, whose touch runs the handler with it.</summary>
    static Toggle Choice(string name, ToggleGroup group, bool isOn, System.Action<Toggle> handler)
    {
        // The label is the name upper-cased, so "Points21" reads "POINTS21". The handler runs on
        // every value change, off as well as on.
        var toggle = Layout.Toggle(name, group.gameObject, group, isOn);
        Layout.Text("Label", toggle.gameObject, name.ToUpper());
        toggle.onValueChanged.AddListener(on => handler(toggle));
        return toggle;
    }
}
