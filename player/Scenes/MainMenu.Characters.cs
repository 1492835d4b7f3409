// Scene "MainMenu": the Characters panel (CharacterSelection) and the 3D character beside it (Rotator and both models).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The look materials the character selection, the locker room and their models share, in field order.</summary>
    static readonly string[] s_lookMaterials = { "m_maleOutfitMaterial", "m_maleShoesMaterial", "m_maleSkinMaterial",
        "m_femaleOutfitMaterial", "m_femaleShoesMaterial", "m_femaleSkinMaterial", "m_racquetMaterial" };
    static Material[] s_looks;

    static void MainMenuCharacters(Mainmenu menu, GameObject canvas)
    {
        s_looks = System.Array.ConvertAll(s_lookMaterials, n => new Material { name = n.Substring(2) });

        var stage = Layout.Obj("CharacterSelection", null, false, false);
        var rotator = stage.AddComponent<Rotator>();
        var models = new[] { LookModel("MaleModel", stage, true), LookModel("FemaleModel", stage, false) };
        models[1].SetActive(false);
        rotator.Models = models;
        menu.CharacterSelection = stage;
        menu.rotate = rotator;

        var panel = menu.CharacterSelectionScreen;
        var selection = panel.AddComponent<CharacterSelection>();
        PlayerSheet(selection, panel, "ValueFiller");

        // A touch on a gender toggle picks the gender, turns the rotator to that model and shows it.
        var genders = Layout.Add<ToggleGroup>("GenderToggles", panel);
        foreach (var (name, field, model) in new[] { ("Male", "m_tMaleToggle", models[0]), ("Female", "m_tFemaleToggle", models[1]) })
        {
            var toggle = Layout.Toggle(name, genders.gameObject, genders, name == "Male");
            Layout.Text("Label", toggle.gameObject, name.ToUpper());
            toggle.onValueChanged.AddListener(on => selection.OnAvatarToggled(toggle));
            toggle.onValueChanged.AddListener(on => rotator.ChangeToggle(toggle));
            toggle.onValueChanged.AddListener(model.SetActive);
            Layout.Set(selection, field, toggle);
        }
        var skins = Layout.Add<ToggleGroup>("SkinToggles", panel);
        foreach (var (name, field) in new[] { ("Peach", "m_tSkin1Toggle"), ("L.Brown", "m_tSkin2Toggle"), ("R.Brown", "m_tSkin3Toggle") })
        {
            var toggle = Layout.Toggle(name, skins.gameObject, skins, name == "Peach");
            Layout.Text("Label", toggle.gameObject, name.ToUpper());
            toggle.onValueChanged.AddListener(on => selection.OnSkinColorToggled(toggle));
            Layout.Set(selection, field, toggle);
        }

        Layout.Set(selection, "NextButton", Layout.Button("NextButton", panel, selection.OnNextButtonClicked, "NEXT").gameObject);
        Layout.Button("BackButton", panel, selection.OnBackButtonClicked, "BACK");
    }

    /// <summary>A 3D player model: body, shoes and skin of its gender, and the racquet, all on the shared materials.</summary>
    static GameObject LookModel(string name, GameObject parent, bool male)
    {
        var model = Layout.Obj(name, parent.transform, true, false);
        int first = male ? 0 : 3;
        model.AddComponent<MeshRenderer>().sharedMaterials = new[] { s_looks[first], s_looks[first + 1], s_looks[first + 2] };
        Layout.Obj("Racquet", model.transform, true, false).AddComponent<MeshRenderer>().sharedMaterial = s_looks[6];
        return model;
    }

    /// <summary>What the character and locker-room screens both show of the player: XP and coins, a bar per stat (its
    /// field named stat + fillerSuffix) and the seven shared look materials.</summary>
    static void PlayerSheet(MonoBehaviour screen, GameObject panel, string fillerSuffix)
    {
        Layout.Set(screen, "ExperienceText", Layout.Text("ExperienceText", panel));
        Layout.Set(screen, "CoinsText", Layout.Text("CoinsText", panel));
        foreach (string stat in new[] { "Accuracy", "Agility", "Power" })
            Layout.Set(screen, stat + fillerSuffix, Layout.Add<ValueImageFillers>(stat + "Bar", panel));
        for (int i = 0; i < 7; i++) Layout.Set(screen, s_lookMaterials[i], s_looks[i]);
    }
}
