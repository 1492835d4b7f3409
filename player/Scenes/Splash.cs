// Scene "Splash" (build index 0): CloudCheck, and every object the game keeps across scenes and reaches before or
// from MainMenu's Awake.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Twelve AudioManager field names, each filled below with an AudioItem on its own child of the
    /// AudioManager object.
    /// </summary>
    static readonly string[] s_sounds =
    {
        "m_audioShotSound", "m_audioButtonSound", "m_audioLosePointSound", "m_audioOutSound", "m_audioSmashSound",
        "m_audioBackgroundSound", "m_audioCrowdNoiseSound", "m_audioWinPointSound", "m_audioFireworksSound",
        "m_audioPowershotSound", "m_audioMachineEjectSound", "m_audioFaultSound"
    };

    /// <summary>
    /// Runs for build index 0, so everything made here exists before MainMenu is built; the screens
    /// there read GameConfig.Instance and InstructionHandler.Instance in OnEnable.
    /// </summary>
    static void Splash()
    {
        Layout.Obj("CloudCheck").AddComponent<CloudCheck>();
        Layout.Obj("GameConfig").AddComponent<GameConfig>();

        var audio = Layout.Obj("AudioManager").AddComponent<AudioManager>();
        foreach (string field in s_sounds)
        {
            var item = Layout.Obj(field.Substring(8), audio.gameObject);
            Layout.Set(item.AddComponent<AudioItem>(), "m_audioSource", item.AddComponent<AudioSource>());
            // Only the background sound is typed Music; the other eleven are SFX.
            Layout.Set(item.GetComponent<AudioItem>(), "m_audioType", field == "m_audioBackgroundSound" ? AudioType.Music : AudioType.SFX);
            // The AudioItem is fetched again with GetComponent, because the result of AddComponent
            // went straight into the Set call above and was not kept.
            Layout.Set(audio, field, item.GetComponent<AudioItem>());
        }

        // The SDK managers' debug Texts sit on a hidden debug overlay.
        foreach (var manager in new MonoBehaviour[] { Layout.Obj("PlayFabManager").AddComponent<PlayFabManager>(),
            Layout.Obj("FBManager").AddComponent<FBManager>(), Layout.Obj("GoogleHandler").AddComponent<GoogleHandler>() })
            Layout.Set(manager, "m_debugText", Layout.Text("DebugText", Layout.Obj("Debug", manager.gameObject, false)));
        // No fields are set on these two; the registration in Scenes.Add fills their unset
        // serialized fields after this layout returns.
        Layout.Obj("RewardedAds").AddComponent<RewardedAds>();
        Layout.Obj("AppsFlyerManager").AddComponent<AppsFlyerManager>();

        var toast = Layout.Obj("DFToastMessage").AddComponent<DFToastMessage>();
        var message = Layout.Add<Image>("ToastMessage", toast.gameObject);
        // The toast's object is the Image itself, and its Text is a child of that Image.
        Layout.Set(toast, "m_toastMessageObj", message.gameObject);
        Layout.Set(toast, "m_toastText", Layout.Text("Text", message.gameObject));

        var instructions = Layout.Obj("InstructionHandler").AddComponent<InstructionHandler>();
        foreach (var name in new[] { "QuickMatchChampGameplay", "Menu_Challenges", "Menu_CustomizeMatch", "Menu_LockerRoom", "Menu_TournamentSelection" })
        {
            // Each screen starts hidden, its two buttons call the handler's shared
            // CloseButtonClick and DisableButtonClick, and it is stored in the handler field named
            // after it, such as Menu_ChallengesInstructionScreen.
            var item = Layout.Add<CoachmarkItem>(name + "InstructionScreen", instructions.gameObject, false);
            Layout.Text("Title", item.gameObject, "TIPS");
            Layout.Button("CloseButton", item.gameObject, instructions.CloseButtonClick, "GOT IT");
            Layout.Button("DisableButton", item.gameObject, instructions.DisableButtonClick, "DON'T SHOW AGAIN");
            Layout.Set(instructions, name + "InstructionScreen", item);
        }
        var disable = Confirmation("DisableConfirmation", instructions.gameObject);
        disable.SetMiddleText("Stop showing the guide? You can turn it on again in Settings.");
        Layout.Set(instructions, "m_disableConfirmation", disable);

        var looks = Layout.Obj("PlayerPhysicalAttributeManager").AddComponent<PlayerPhysicalAttributeManager>();
        // Five lists of six blank textures each, named after the list plus an index.
        foreach (string list in new[] { "m_lstMaleOutfitTextures", "m_lstFemaleOutfitTextures", "m_lstMaleShoesTextures", "m_lstFemaleShoesTextures", "m_lstRacquetTextures" })
            Layout.Set(looks, list, Blank<Texture2D>(list, 6));

        var images = Layout.Obj("OpponentImagesHolder").AddComponent<OpponentImagesHolder>();
        // Four lists of 18 blank sprites; if SkinColor has three values, OpponentImagesHolder's
        // index outfit * 3 + skin covers six outfits, so outfit 5 with skin 2 reads entry 5 * 3 +
        // 2 = 17, the last one.
        foreach (string list in new[] { "m_lstMalePortraitSprites", "m_lstFemalePortraitSprites", "m_lstMaleCloseUpSprites", "m_lstFemaleCloseUpSprites" })
            Layout.Set(images, list, Blank<Sprite>(list, 18));
    }

    /// <summary>Blank art: count placeholders of an engine asset type.</summary>
    static T[] Blank<T>(string name, int count) where T : Object, new()
    {
        // Blank<Sprite>("m_lstMalePortraitSprites", 18) returns 18 new sprites named
        // m_lstMalePortraitSprites0 to m_lstMalePortraitSprites17; a count of 0 gives an empty
        // array.
        return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
    }
}
