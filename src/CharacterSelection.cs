/*
 * Lets the player pick an avatar gender and skin colour, previews them through material assets and
 * writes the choice back to GameConfig. OnEnable loads the current choice from the quick-match or
 * the regular attributes, depending on the Mainmenu state, then sets the toggles and paints the
 * materials. Toggle callbacks change two private selection fields and recolour the skin, and the
 * Next button saves them through SaveValues before Mainmenu either returns to the locker room or
 * moves on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelection : MonoBehaviour 
{
    /// <summary>
    /// Working selection, filled in OnEnable and changed by the toggle callbacks; GameConfig only
    /// receives it when SaveValues runs.
    /// </summary>
    private GameConfig.AvatarGender _currentAvatarGenderSelected;
    private GameConfig.SkinColor _currentSkinSelected;
    
    [SerializeField]
    private ValueImageFillers AccuracyValueFiller;
    [SerializeField]
    private ValueImageFillers AgilityValueFiller;
    [SerializeField]
    private ValueImageFillers PowerValueFiller;

    [SerializeField]
    private Text ExperienceText;

    [SerializeField]
    private Text CoinsText;

    [SerializeField]
    private Toggle m_tMaleToggle;
    
    [SerializeField]
    private Toggle m_tFemaleToggle;

    [SerializeField]
    private GameObject NextButton;

    [SerializeField]
    private Toggle m_tSkin1Toggle;
    
    [SerializeField]
    private Toggle m_tSkin2Toggle;

    [SerializeField]
    private Toggle m_tSkin3Toggle;
    
    /// <summary>
    /// Material assets are referenced directly, so texture and colour changes made here show on
    /// every renderer sharing them, for both gender models at once.
    /// </summary>
    [Space(5f)]
    [Header("Male Materials")]
    [SerializeField]
    private Material m_maleOutfitMaterial;
    [SerializeField]
    private Material m_maleShoesMaterial;
    [SerializeField]
    private Material m_maleSkinMaterial;

    [Space(5f)]
    [Header("Female Materials")]
    [SerializeField]
    private Material m_femaleOutfitMaterial;
    [SerializeField]
    private Material m_femaleShoesMaterial;
    [SerializeField]
    private Material m_femaleSkinMaterial;

    [Space(5f)]
    [Header("Common Racquet Material")]
    [SerializeField]
    private Material m_racquetMaterial;
    
    #region Unity Callback Methods

	/// <summary>
	/// Runs after the first OnEnable and sets the same three bars from the totals again.
	/// </summary>
	void Start () 
    {
        AccuracyValueFiller.setPrimaryInitialValue(0, 100, GameConfig.Instance.TotalPlayerAttributes.Accuracy);
        AgilityValueFiller.setPrimaryInitialValue(0, 100, GameConfig.Instance.TotalPlayerAttributes.Agility);
        PowerValueFiller.setPrimaryInitialValue(0, 100, GameConfig.Instance.TotalPlayerAttributes.Power);
	}
    
    /// <summary>
    /// Runs each time the screen is shown, so any toggle changes left unsaved on a previous visit
    /// are replaced by what GameConfig holds now.
    /// </summary>
    void OnEnable()
    {
        DFAnalyticsManager.CustomEvent("Screen_CharacterSelection");

        this.ExperienceText.text = "EXP - "+GameConfig.Instance.CurrentExperiencePoints;
        this.CoinsText.text = "COINS - "+ GameConfig.Instance.CurrentCoins;
        this.AccuracyValueFiller.setPrimaryInitialValue(0, 100, GameConfig.Instance.TotalPlayerAttributes.Accuracy);
        this.AgilityValueFiller.setPrimaryInitialValue(0, 100, GameConfig.Instance.TotalPlayerAttributes.Agility);
        this.PowerValueFiller.setPrimaryInitialValue(0, 100, GameConfig.Instance.TotalPlayerAttributes.Power);

        // A quick match keeps its own physical attributes, so the screen starts from those; every
        // other state starts from the saved player attributes.
        if (Mainmenu.Instance.CurrentState == Mainmenu.states.QuickMatch)
        {
            this._currentAvatarGenderSelected = GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes.CurrentGender;
            this._currentSkinSelected = GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes.CurrentSkinColor;
        }
        else
        {
            this._currentAvatarGenderSelected = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender;
            this._currentSkinSelected = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentSkinColor;
        }

        Debug.Log("CharacterSelection :: OnEnable1 :: CurrentGender : " + this._currentAvatarGenderSelected);
        // Any gender other than Male selects the Female toggle. Registering the toggle and calling
        // NotifyToggleOn lets the ToggleGroup switch its other members off, so only one stays on.
        if (this._currentAvatarGenderSelected == GameConfig.AvatarGender.Male)
        {
            this.m_tMaleToggle.isOn = true;
            this.m_tFemaleToggle.isOn = false;
            this.m_tMaleToggle.group.RegisterToggle(this.m_tMaleToggle);
            this.m_tMaleToggle.group.NotifyToggleOn(this.m_tMaleToggle);
        }
        else
        {
            this.m_tFemaleToggle.isOn = true;
            this.m_tMaleToggle.isOn = false;
            this.m_tFemaleToggle.group.RegisterToggle(this.m_tFemaleToggle);
            this.m_tFemaleToggle.group.NotifyToggleOn(this.m_tFemaleToggle);
        }
        
        // Skin1 and Skin2 select their own toggles; any other value selects the third.
        if (this._currentSkinSelected == GameConfig.SkinColor.Skin1)
        {
            this.m_tSkin1Toggle.isOn = true;
            this.m_tSkin2Toggle.isOn = false;
            this.m_tSkin3Toggle.isOn = false;
            this.m_tSkin1Toggle.group.RegisterToggle(this.m_tSkin1Toggle);
            this.m_tSkin1Toggle.group.NotifyToggleOn(this.m_tSkin1Toggle);
        }
        else if (this._currentSkinSelected == GameConfig.SkinColor.Skin2)
        {
            this.m_tSkin1Toggle.isOn = false;
            this.m_tSkin2Toggle.isOn = true;
            this.m_tSkin3Toggle.isOn = false;
            this.m_tSkin2Toggle.group.RegisterToggle(this.m_tSkin2Toggle);
            this.m_tSkin2Toggle.group.NotifyToggleOn(this.m_tSkin2Toggle);
        }
        else
        {
            this.m_tSkin1Toggle.isOn = false;
            this.m_tSkin2Toggle.isOn = false;
            this.m_tSkin3Toggle.isOn = true;
            this.m_tSkin3Toggle.group.RegisterToggle(this.m_tSkin3Toggle);
            this.m_tSkin3Toggle.group.NotifyToggleOn(this.m_tSkin3Toggle);
        }
        Debug.Log("CharacterSelection :: OnEnable2 :: CurrentGender : " + this._currentAvatarGenderSelected);

        // Coming from the locker room the button saves and goes back there, so it reads SAVE;
        // otherwise it reads NEXT.
        if (Mainmenu.Instance.LastState == Mainmenu.states.LockerRoom)
        {
            this.NextButton.GetComponentInChildren<Text>().text = "SAVE";
        }
        else
        {
            this.NextButton.GetComponentInChildren<Text>().text = "NEXT";
        }

        // Runs last so the skin colour uses the selection just loaded.
        this.AssignTexturesToMaterials();
    }
    
    #endregion

    #region OnButton Click Related Methods
    
    /// <summary>
    /// Routes by LastState like the Next button, but leaves GameConfig unchanged.
    /// </summary>
    public void OnBackButtonClicked()
    {
        Debug.Log("LastState : "+Mainmenu.Instance.LastState);
        if (Mainmenu.Instance.LastState == Mainmenu.states.LockerRoom)
        {
            Mainmenu.Instance.OnCloseSelectCharacterFromLockerRoom();
        }
        else
        {
            Mainmenu.Instance.BackHandler();
        }
    }

    /// <summary>
    /// SaveValues runs before either navigation call, so GameConfig already holds the new gender
    /// and skin when Mainmenu moves on.
    /// </summary>
    public void OnNextButtonClicked()
    {
        if (Mainmenu.Instance.LastState == Mainmenu.states.LockerRoom)
        {
            this.SaveValues();
            Mainmenu.Instance.OnCloseSelectCharacterFromLockerRoom();
        }
        else
        {
            this.SaveValues();
            Mainmenu.Instance.SelectCharacter();
        }
    }

    /// <summary>
    /// Matching uses the toggle's GameObject name: only "Male" and "Female" match, and any other
    /// name, or a toggle turning off, leaves the choice unchanged.
    /// </summary>
    public void OnAvatarToggled(Toggle toggle)
    {
        if (toggle.isOn)
        {
            switch (toggle.gameObject.name)
            {
                case "Male":
                    this._currentAvatarGenderSelected = GameConfig.AvatarGender.Male;
                    break;
                case "Female":
                    this._currentAvatarGenderSelected = GameConfig.AvatarGender.Female;
                    break;
            }
        }
    }

    /// <summary>
    /// "Peach" maps to Skin1, "L.Brown" to Skin2 and "R.Brown" to Skin3; an unmatched name keeps
    /// the previous skin but still recolours both skin materials with it.
    /// </summary>
    public void OnSkinColorToggled(Toggle toggle)
    {
        if (toggle.isOn)
        {
            switch (toggle.gameObject.name)
            {
                case "Peach":
                    this._currentSkinSelected = GameConfig.SkinColor.Skin1;
                    break;
                case "L.Brown":
                    this._currentSkinSelected = GameConfig.SkinColor.Skin2;
                    break;
                case "R.Brown":
                    this._currentSkinSelected = GameConfig.SkinColor.Skin3;
                    break;
            }

            Debug.Log("skinColor : " + toggle.gameObject.name);
            this.m_maleSkinMaterial.color = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(this._currentSkinSelected);
            this.m_femaleSkinMaterial.color = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(this._currentSkinSelected);
        }
    }

    /// <summary>
    /// Outside a quick match, a new PhysicalAttribute keeps the saved outfit, racket and shoes,
    /// replaces gender and skin, and is written to file. In a quick match the same mix goes only
    /// into the quick-match attributes with no file save, and outfit, racket and shoes still come
    /// from the regular attributes rather than the quick-match ones.
    /// </summary>
    public void SaveValues()
    {
        Debug.Log("Should Save file : "+!(Mainmenu.Instance.CurrentState == Mainmenu.states.QuickMatch));
        Debug.Log("CharacterSelection :: SaveValues :: CurrentGender : " + this._currentAvatarGenderSelected);
        if (Mainmenu.Instance.CurrentState != Mainmenu.states.QuickMatch)
        {
            GameConfig.Instance.CurrentPlayerPhysicalAttributes = new GameConfig.PhysicalAttribute(
                this._currentAvatarGenderSelected,
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit,
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentRacket,
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentShoes,
                this._currentSkinSelected);
            
            GameConfig.Instance.RequestToSaveFile();
        }
        else
        {
            GameConfig.Instance.CurrentPlayerQuickMatchPhysicalAttributes = new GameConfig.PhysicalAttribute(
                this._currentAvatarGenderSelected,
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit,
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentRacket,
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentShoes,
                this._currentSkinSelected);
        }
    }

    #endregion

    /// <summary>
    /// Outfit, shoes and racket textures always come from the regular player attributes, even in a
    /// quick match. Skin texture depends only on gender and skin colour only on the current
    /// selection, and both gender models are painted each time.
    /// </summary>
    private void AssignTexturesToMaterials()
    {
        this.m_maleOutfitMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(GameConfig.AvatarGender.Male, GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit);
        this.m_femaleOutfitMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(GameConfig.AvatarGender.Female, GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit);
        this.m_maleShoesMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(GameConfig.AvatarGender.Male, GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentShoes);
        this.m_femaleShoesMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(GameConfig.AvatarGender.Female, GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentShoes);

        this.m_maleSkinMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetSkinTexturefromGender(GameConfig.AvatarGender.Male);
        this.m_femaleSkinMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetSkinTexturefromGender(GameConfig.AvatarGender.Female);

        this.m_maleSkinMaterial.color = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(this._currentSkinSelected);
        this.m_femaleSkinMaterial.color = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(this._currentSkinSelected);
        
        this.m_racquetMaterial.mainTexture = PlayerPhysicalAttributeManager.Instance.GetRacquetTextureFromID(GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentRacket);
    }
}
