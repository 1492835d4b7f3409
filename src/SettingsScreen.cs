/*
 * Binds the settings screen controls to GameConfig. Each time the screen is enabled, OnEnable logs
 * an analytics event and copies the SFX, music and instruction settings into the controls. The two
 * sliders act as on/off switches holding 0 or 1, with the handle colour marking the state. Control
 * callbacks write straight back to GameConfig, and disabling the screen requests a save, so all
 * changes made while it is open are persisted together.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : MonoBehaviour 
{
    [SerializeField]
    Slider 	_SFXSlider 			= null;
    [SerializeField]
    Slider 	_MusicSlider 		= null;
    [SerializeField]
    Toggle  _InstructionsToggle = null;
    private bool 	_bIsSFXOn;
    private bool 	_bIsMusicOn;

	void Start () 
	{

	}

    void OnEnable()
    {
        DFAnalyticsManager.CustomEvent("Screen_Settings");
        _bIsSFXOn                   = GameConfig.Instance.IsSFXOn;
        _bIsMusicOn                 = GameConfig.Instance.IsMusicOn;

        _InstructionsToggle.isOn    = GameConfig.Instance.ShouldShowInstructions;

        // Slider values are set to exactly 1 or 0 here, and ToggleSliderHandleColor compares
        // against 1.
        this._SFXSlider.value       = _bIsSFXOn == true ? 1 : 0;
        this._MusicSlider.value     = _bIsMusicOn == true ? 1 : 0;

        ToggleSliderHandleColor(_SFXSlider);
        ToggleSliderHandleColor(_MusicSlider);
    }

    void OnDisable()
    {
        GameConfig.Instance.RequestToSaveFile();
    }

    void Update () 
	{

	}

    public void ToggleSliderHandleColor(Slider a_slider)
    {
        // Exactly 1 gives a blue handle (19/255, 109/255, 1); any other value, including a partial
        // drag such as 0.5, gives white.
        if (a_slider.value == 1)
        {
            a_slider.handleRect.gameObject.GetComponent<Image>().color = new Color(19.0f/255.0f, 109.0f/255.0f, 1, 1);
        }
        else
        {
            a_slider.handleRect.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

    public void OnSFXSliderValueChanged()
    {
        Debug.Log("SettingsScreen :: OnMusicSliderValueChanged :: SFX Slider Value changed to : " + this._SFXSlider.value);
        // Any non-zero value counts as on, so 0.5 turns sound effects on even though the handle
        // stays white.
        _bIsSFXOn               = this._SFXSlider.value == 0 ? false : true;
        GameConfig.Instance.IsSFXOn = _bIsSFXOn;

        ToggleSliderHandleColor(_SFXSlider);
    }

    public void OnMusicSliderValueChanged()
    {
        Debug.Log("SettingsScreen :: OnMusicSliderValueChanged :: Music Slider Value changed to : " + this._MusicSlider.value);

        _bIsMusicOn             = this._MusicSlider.value == 0 ? false : true;
        GameConfig.Instance.IsMusicOn = _bIsMusicOn;

        ToggleSliderHandleColor(_MusicSlider);
    }

    public void OnInstructionsToggled( Toggle a_toggle )
    {
        GameConfig.Instance.ShouldShowInstructions = a_toggle.isOn;

        Debug.Log( "Changed Should Show Instruction to : " + GameConfig.Instance.ShouldShowInstructions );

        // Only turning instructions on notifies InstructionHandler; turning them off just stores
        // the flag.
        if( GameConfig.Instance.ShouldShowInstructions )
        {
            InstructionHandler.Instance.OnInstructionsEnabledAgain();            
        }
    }

    public void OnResetInstructionsClicked()
    {
        GameConfig.Instance.ShouldShowInstructions = true;

        _InstructionsToggle.isOn = GameConfig.Instance.ShouldShowInstructions;
        InstructionHandler.Instance.OnInstructionsEnabledAgain();
    }

    public void OnShowQuickTourClicked()
    {
        QuickTourScreen.Instance.ShowQuickTour();
    }

    public void OnShowRulesClicked()
    {
        Mainmenu.Instance.ShowRules();
    }
}
