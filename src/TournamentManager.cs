/*
 * Runs an eight-entrant knockout bracket per tournament, four entrants in each group as Simulate
 * reads them. Each tournament's progress, and the count of unlocked tournaments, are kept in
 * binary files under the persistent data path. LoadTournament fills the bracket from the selected
 * TournamentItem through LoadConfig, then lays any saved progress over it with LoadData. Each
 * Simulate call advances one round by moving the higher-Level entrant of every pair forward,
 * updates the UI and writes the state with SaveData. When the player's node becomes Winner,
 * maximumunlocked grows, UnlockTournament refreshes the map buttons and the new count is saved.
 * OnMapSelectionEnabled reloads every slot's save into myTournamentConfig before drawing names and
 * stars from it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;
using Facebook.Unity;
/// <summary>
/// The single instance is exposed through the static instance field set in Awake. The
/// Inspector-wired lists below are read at fixed positions, so each later round needs at least two
/// entries and each group at least four.
/// </summary>
public class TournamentManager : MonoBehaviour {

	/// <summary>
	/// Portraits for the two group-A semifinal slots, indexed like SemiFinalsA. Simulate copies a
	/// group portrait here, and LoadData rebuilds it from the stored ImageID.
	/// </summary>
	[Header("Semi Finals A Image")]
	[Space(5)]
	public List<Image> SemiFinalsAImage;

	[Header("Semi Finals A Text")] 	[Space(5)]
	public List<Text> SemiFinalsAText;

	/// <summary>
	/// Portraits for the two group-B semifinal slots, filled the same way as the group-A ones.
	/// </summary>
	[Header("Semi Finals B Image")]
	[Space(5)]
	public List<Image> SemiFinalsBImage;

	[Header("Semi Finals B Text")] 	[Space(5)]
	public List<Text> SemiFinalsBText;

	/// <summary>
	/// Holds copies of the group-A pair winners. LoadConfig replaces entries 0 and 1 with blank
	/// nodes, and the List indexer cannot add, so the list must already hold two elements.
	/// </summary>
	[Header("Semi Finals A List")]
	[Space(5)]
	public List<LeaguePlayers> SemiFinalsA = new List<LeaguePlayers>();

	[Header("Semi Finals B List")]
	[Space(5)]
	public List<LeaguePlayers> SemiFinalsB = new List<LeaguePlayers>();

	/// <summary>
	/// Index 0 receives the semifinal A winner and index 1 the semifinal B winner. The array is
	/// saved and restored whole by SaveData and LoadData.
	/// </summary>
	[Header("Finals List")]
	[Space(5)]
	public LeaguePlayers[] Finals;


	/// <summary>
	/// Finalist portraits, indexed like Finals.
	/// </summary>
	[Header("Finals Image")]
	[Space(5)]
	public List<Image> FinalsImage;

	[Header("Finals Text")]
	[Space(5)]
	public List<Text> FinalsText;


	/// <summary>
	/// Filled by the last Simulate step from the finalist with the higher Level. Its NodeType
	/// decides whether the player won.
	/// </summary>
	[Header("Winner Node")]
	[Space(5)]
	public LeaguePlayers Winner;

	[Header("Winner Image")]
	[Space(5)]
	public Image WinnerImage;

	[Header("Winner Text")]
	[Space(5)]
	public Text WinnerText;


	/// <summary>
	/// Round reached: 0 after LoadConfig, 1 once the semifinals are filled, 2 once the finals are
	/// filled, 3 once Winner is decided. Simulate never raises it above 3, and it also picks which
	/// highlight animates.
	/// </summary>
	[Header("Current Hierarchy")]
	[Space(5)]
	public int Hierarchy;

	
	/// <summary>
	/// Copied from the selected config in LoadConfig, then stored in and restored from the save
	/// file together with the group maxima below.
	/// </summary>
	[Header("Min and Max Level for Tournament")]
	[Space(5)]
	public float minLevel;
	//Starter Level
	public float maxLevel;
	
	[Header("Max Quantity for Groups")]
	[Space(5)]
	public float maxGroupA;

	[Header("Max Quantity for Groups")]
	[Space(5)]
	public float maxGroupB;

	/// <summary>
	/// After LoadConfig this is the same list object as the config's GroupA_Players, so edits here
	/// change the config entry too. Simulate reads indices 0 to 3 as the pairs (0,1) and (2,3).
	/// </summary>
	[Header("Group A Players")]
	[Space(5)]
	public List<LeaguePlayers> GroupA_Players;
	/// <summary>
	/// Portraits indexed like GroupA_Players. Simulate copies an enemy's portrait from here into
	/// the semifinal slot instead of looking it up again.
	/// </summary>
	public List<Image> GroupAImages;

	[Header("Group A Text")]
	[Space(5)]
	public List<Text> GroupAText;

	[Header("Group B Players")]
	[Space(5)]
	public List<LeaguePlayers> GroupB_Players;

	/// <summary>
	/// Portraits indexed like GroupB_Players, used the same way as GroupAImages.
	/// </summary>
	public List<Image> GroupBImages;

	[Header("Group B Text")]
	[Space(5)]
	public List<Text> GroupBText;
	public Sprite[] EnemyImage;
	public int RandomEnemyImage;

	/// <summary>
	/// Prefers the Facebook picture held by GameConfig. Without one, it builds a close-up from the
	/// avatar's gender, outfit and skin colour, so the result follows the current avatar each time
	/// it is read.
	/// </summary>
	public Sprite PlayerImage
	{
		get
		{
			if (GameConfig.Instance.FacebookPicture != null)
			{
				return GameConfig.Instance.FacebookPicture;
			}

			return OpponentImagesHolder.Instance.GetCloseUpSpriteFromGenderOutfitSkinID(GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender,
				 GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit,
			     GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentSkinColor );
		}
	}

    /// <summary>
    /// The last SaveFile read by LoadData. Its bracket lists become the live lists, so a change
    /// made through either name reaches the same nodes.
    /// </summary>
    public SaveFile LocalCopyOfData;
	/// <summary>
	/// One entry per tournament, indexed both by TournamentId and by save slot number.
	/// CopyLocalDataFromDiskToConfig and SetTournamentNames index it by button position, so it
	/// needs at least as many entries as TournamentButtons.
	/// </summary>
	public TournamentItem[] myTournamentConfig;

	public int TournamentId;
	/// <summary>
	/// The ID stored inside the last save file read. LoadData applies the file only when this
	/// matches TournamentId.
	/// </summary>
	public int LoadedTournamentId;

	public string TournamentName;
	/// <summary>
	/// Set when the player's node becomes Winner. It is saved as the file's isCompleted flag, which
	/// turns the play button into a replay prompt.
	/// </summary>
	public bool didWin;
	/// <summary>
	/// Set when an enemy becomes Winner, and stored in the save file.
	/// </summary>
	public bool isDisqualified;

	/// <summary>
	/// Assigned in Awake with no check for an earlier instance.
	/// </summary>
	public static TournamentManager instance;
    /// <summary>
    /// Reads save slots 0 to 9 and stops at the first file whose isCompleted is false. With no
    /// files at all it returns false. Each check deserializes a whole SaveFile.
    /// </summary>
    public bool IsAnyTournamentActive
    {
        get
        {
            bool _isAnyTournamentActive = false;
            for (int i = 0; i < 10; i++)
            {
                // A won tournament keeps its file for the stars, so only one not completed is in progress.
                if (File.Exists(Application.persistentDataPath + "/savefile" + i + ".belmerex"))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    using (FileStream file = File.Open(Application.persistentDataPath + "/savefile" + i + ".belmerex", FileMode.Open))
                    {
                        // The flag is overwritten for every existing file, so the loop can only
                        // end with true by breaking on an incomplete file.
                        _isAnyTournamentActive = !((SaveFile)bf.Deserialize(file)).isCompleted;
                    }
                    if (_isAnyTournamentActive)
                    {
                        break;
                    }
                }
            }
            return _isAnyTournamentActive;
        }
    }
    /// <summary>
    /// Derived from the unlock count: with maximumunlocked at 3, tournaments 0 and 1 count as
    /// completed and this returns 2.
    /// </summary>
    public int CompletedTournamentCount
    {
        get
        {
            return maximumunlocked - 1;
        }
    }
	/// <summary>
	/// The unlock count is loaded here, before Start calls UnlockTournament, so the first button
	/// refresh already reflects saved progress.
	/// </summary>
	void Awake()
	{
		instance = this;
        maximumunlocked = 1;
        LoadMaximumUnlocked();
        // The empty entry at index 0 shifts both name lists, so an enemy ID of 1 maps to the first
        // configured name and ID 0 never names anyone.
        m_lstMaleNames.Insert(0, string.Empty);
        m_lstFemaleNames.Insert(0, string.Empty);
		// Tournaments that are not completed drop any bracket data the config held and get three
		// cleared domination flags. Completed ones keep their data so their stars can be drawn.
		for(int index = 0; index < myTournamentConfig.Length; index++)
		{
			if(!myTournamentConfig[index].LocalCopyOfData.isCompleted)
			{
				myTournamentConfig[index].LocalCopyOfData = new SaveFile();
				myTournamentConfig[index].Dominated = new bool[3];
			}
		}
		// The replay popup starts hidden. Its close event goes to
		// OnReplayTournamentConfirmationClosed, which handles both the yes and the no answer.
		m_replayTournamentConfirmation.HidePopup();
		m_replayTournamentConfirmation.CloseCallbackFunction += OnReplayTournamentConfirmationClosed;

    }
	public Button[] TournamentButtons;
	/// <summary>
	/// Number of tournaments the player can enter. A value of n enables buttons 0 to n-1, and
	/// SaveMaximumUnlocked persists it.
	/// </summary>
	private int maximumunlocked = 1;

	/// <summary>
	/// Holds the deserialized unlock file; only its maximumUnlocked value is read.
	/// </summary>
	UnlockedTournaments totalUnlocked;
	// Use this for initialization
	void Start () 
	{
		UnlockTournament();
		mFirstTimeInstruction.CloseCallbackFunction += OnInstructionCloseClicked;
	}
    /// <summary>
    /// Its label switches between PLAY and REPLAY through TogglePlayButton.
    /// </summary>
    [SerializeField]
    private GameObject mPlayButton;
    [SerializeField]
    private PopupMessage mFirstTimeInstruction;

    /// <summary>
    /// Text materials that UnlockTournament swaps for locked and unlocked buttons.
    /// </summary>
    [SerializeField]
    private Material m_mTextActiveMaterial, m_mTextInActiveMaterial;

    /// <summary>
    /// Button backgrounds: the completed sprite for earlier unlocked tournaments, the current
    /// sprite for the newest one.
    /// </summary>
    [SerializeField]
    private Sprite m_iCompletedTournamentButton, m_iCurrentTournamentButton;
    /// <summary>
    /// Refreshes the coins and experience fields each time the object is enabled.
    /// </summary>
    void OnEnable()
    {
        UpdateTextFields();
    }
    void UpdateTextFields()
    {
        // GameConfig may not exist yet when OnEnable fires; in that case the fields are left as
        // they are.
        if (GameConfig.Instance)
        {
            m_tExperienceTextField.text = "" + GameConfig.Instance.CurrentExperiencePoints;
            m_tCoinsTextField.text = "" + GameConfig.Instance.CurrentCoins;
        }
    }
    [SerializeField]
    private Text m_tCoinsTextField, m_tExperienceTextField;
    /// <summary>
    /// Disk data is copied into the configs first because SetTournamentNames draws its stars from
    /// those copies. The unlock count is reloaded before UnlockTournament so the buttons match the
    /// file.
    /// </summary>
    public void OnMapSelectionEnabled()
    {
        DFAnalyticsManager.CustomEvent("Screen_Tournament_MapSelection");

        CopyLocalDataFromDiskToConfig();
        UpdateTextFields();
        LoadMaximumUnlocked();
        UnlockTournament();
        SetTournamentNames();

        InstructionHandler.Instance.ShowCoachmark(CoachmarkLocation.MainMenuMapSelection);
    }
    /// <summary>
    /// Loads each slot's SaveFile by button index. A slot with a file also takes its Dominated
    /// flags from the saved TournamentDominated. A slot with no file gets a fresh SaveFile and
    /// keeps its existing Dominated flags.
    /// </summary>
    void CopyLocalDataFromDiskToConfig()
    {
        for (int i = 0; i < TournamentButtons.Length; i++)
        {
            if (File.Exists(Application.persistentDataPath + "/savefile" + i + ".belmerex"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                using (FileStream file = File.Open(Application.persistentDataPath + "/savefile" + i + ".belmerex", FileMode.Open))
                {
                    myTournamentConfig[i].LocalCopyOfData = (SaveFile)bf.Deserialize(file);
                }
                myTournamentConfig[i].Dominated = myTournamentConfig[i].LocalCopyOfData.TournamentDominated;
            }
            else
            {
                myTournamentConfig[i].LocalCopyOfData = new SaveFile();
            }
        }
    }
    /// <summary>
    /// Each button needs a TournamentMapSelectionNameHandler among its children. Stars come from
    /// the completion flag and domination flags of the cached save.
    /// </summary>
    void SetTournamentNames()
    {
        for (int i = 0; i < TournamentButtons.Length; i++)
        {
            Button _mapScreenButton = TournamentButtons[i];
            string _sCountryName = myTournamentConfig[i].TournamentCountryName;
            string _sMapName = myTournamentConfig[i].TournamentName;
            TournamentMapSelectionNameHandler _mapScreenTournamentName = _mapScreenButton.GetComponentInChildren<TournamentMapSelectionNameHandler>();
            _mapScreenTournamentName.SetNames(_sCountryName, _sMapName);
            _mapScreenTournamentName.SetStars(myTournamentConfig[i].LocalCopyOfData.isCompleted, myTournamentConfig[i].LocalCopyOfData.TournamentDominated);
        }
    }
    #region First Time Instruction
    void OnInstructionCloseClicked()
    {
        mFirstTimeInstruction.HidePopup();
    }
    #endregion
	/// <summary>
	/// Works in two passes. Every button is first locked, given the inactive text material and has
	/// its line hidden; then the first maximumunlocked buttons are enabled, so buttons past the
	/// count end locked. With maximumunlocked at 3, buttons 0 and 1 get the completed sprite and
	/// button 2 the current sprite.
	/// </summary>
	public void UnlockTournament()
	{
		foreach(Button _mapScreenButton in TournamentButtons)
		{
			_mapScreenButton.interactable = false;
			// Passing true includes inactive children, so hidden labels and lines are still found.
			_mapScreenButton.GetComponentInChildren<Text>(true).material = m_mTextInActiveMaterial;
			LineImageScript l = _mapScreenButton.GetComponentInChildren(typeof(LineImageScript), true) as LineImageScript;
            if (l != null)
            {
                    l.HideLine();

			}
		}

        Debug.Log("TournamentManager :: UnlockTournament :: maximumunlocked : " + maximumunlocked);
		for(int i = 0; i < maximumunlocked; i++)
		{
			// Guards against a count larger than the number of buttons. In that case no button
			// gets the current sprite, because i never reaches maximumunlocked - 1.
			if(i < TournamentButtons.Length)
			{
				TournamentButtons[i].interactable = true;

				TournamentButtons[i].GetComponentInChildren<Text>(true).material = m_mTextActiveMaterial;
				LineImageScript l = TournamentButtons[i].GetComponentInChildren(typeof(LineImageScript), true) as LineImageScript;
                if (l != null)
                {
                        l.ShowLine();
				}
                if (maximumunlocked > 1)
                {
                    if (i == maximumunlocked - 1)
                    {
                        TournamentButtons[i].gameObject.GetComponent<Image>().sprite = m_iCurrentTournamentButton;
                    }
                    else
                    {
                        TournamentButtons[i].gameObject.GetComponent<Image>().sprite = m_iCompletedTournamentButton;
                    }
                }
                else
                {
                    // With a single unlocked tournament nothing is completed yet, so it shows as
                    // current.
                    TournamentButtons[i].gameObject.GetComponent<Image>().sprite = m_iCurrentTournamentButton;
                }
			
		}
        }
	}
	/// <summary>
	/// LoadConfig always runs first to reset the bracket from the config. LoadData then overwrites
	/// the rounds with saved progress, which is why it runs only when the slot file exists. The ID
	/// is also stored in GameConfig.CurrentTournamentID when GameConfig exists.
	/// </summary>
	public void LoadTournament(int id)
    {
        DFAnalyticsManager.CustomEvent("Screen_Tournament_ProgressChart");

		TournamentId = id;
		if(GameConfig.Instance)
		{
			GameConfig.Instance.CurrentTournamentID = TournamentId;
		}
		if(File.Exists(Application.persistentDataPath + "/savefile" + TournamentId + ".belmerex"))
		{
			LoadConfig();
			LoadData();
		}
		else
		{
			LoadConfig();
		}
	}

	/// <summary>
	/// A numeric ID is looked up in the name list for the player's own gender. A string that does
	/// not parse, or parses to 0, such as "You" or a user name, is returned unchanged. For example,
	/// "4" with a male avatar gives m_lstMaleNames[4], the fourth configured name after the empty
	/// entry. A gender that is neither Female nor Male yields an empty string.
	/// </summary>
	string GetNameFromIDForSameGender(string a_strEnemyID)
	{
		string _strEnemyName = string.Empty;

		int _i_EnemyID = 0;
		Int32.TryParse(a_strEnemyID, out _i_EnemyID);

		if (_i_EnemyID != 0)
		{
			GameConfig.AvatarGender _eAvatarGender = GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender;
			if (_eAvatarGender == GameConfig.AvatarGender.Female)
			{
				_strEnemyName = m_lstFemaleNames[_i_EnemyID];
			}
			else if (_eAvatarGender == GameConfig.AvatarGender.Male)
			{
				_strEnemyName = m_lstMaleNames[_i_EnemyID];
			}
			return _strEnemyName;
		}
		else
		{
			return a_strEnemyID;
		}
	}
    
    #region male and female name list
    /// <summary>
    /// Indexed directly by a parsed ImageID, with no placeholder shift like the one used for names.
    /// </summary>
    [SerializeField]
    private List<Sprite> m_lstMaleSprites, m_lstFemaleSprites;

    /// <summary>
    /// Index 0 is the empty string inserted in Awake, so configured names start at ID 1.
    /// </summary>
    [SerializeField]
    private List<string> m_lstMaleNames, m_lstFemaleNames;
    #endregion
    /// <summary>
    /// Resets the bracket for TournamentId to its starting state. It copies the groups and limits
    /// from the config, clears the cached save copy, empties the later rounds with their texts and
    /// sprites, labels the player's slot and picks portraits. The group lists are taken by
    /// reference, so the player name written here stays in the config entry.
    /// </summary>
    void LoadConfig()
	{
		TogglePlayButton(true);
		TournamentName = myTournamentConfig[TournamentId].TournamentName;
		GameConfig.Instance.CurrentTournamentName = myTournamentConfig[TournamentId].TournamentCountryName + " " + TournamentName;
		GroupA_Players = myTournamentConfig[TournamentId].GroupA_Players;
		GroupB_Players = myTournamentConfig[TournamentId].GroupB_Players;
		maxGroupA = myTournamentConfig[TournamentId].maxGroupA;
		maxGroupB = myTournamentConfig[TournamentId].maxGroupB;

		minLevel = myTournamentConfig[TournamentId].minLevel;
		maxLevel = myTournamentConfig[TournamentId].maxLevel;
		// Shares the config's Dominated array, so flags that Simulate sets also change the config
		// entry.
		TournamentDominated = myTournamentConfig[TournamentId].Dominated;
		didWin = false;
		// Clears the cached snapshot; SaveData or LoadData replaces it later.
		myTournamentConfig[TournamentId].LocalCopyOfData = new SaveFile();
		// Only two slots per round are cleared, matching the fixed indices that Simulate writes.
		for(int i = 0;i<2;i++)
		{
			SemiFinalsA[i] = new LeaguePlayers();
			SemiFinalsB[i] = new LeaguePlayers();
			Finals[i] = new LeaguePlayers();
			SemiFinalsAText[i].text = string.Empty;
			SemiFinalsBText[i].text = string.Empty;
			FinalsText[i].text = string.Empty;
		}
        
        // Every highlight is turned off before the one for round 0 is lit below.
        foreach (Image _colorHighlight in m_playerHighlights)
        {
            _colorHighlight.gameObject.SetActive(false);
            _colorHighlight.GetComponent<AlphaAnimator>().StopAnimation();
        }
        m_winnerHighlight.gameObject.SetActive(false);
        m_winnerHighlight.GetComponent<AlphaAnimator>().StopAnimation();
        Winner = new LeaguePlayers();
		WinnerText.text = string.Empty;

		for(int i = 0; i < GroupAText.Count; i++)
		{
			
			// The player's slot takes the session user name when logged in, otherwise "You". The
			// logged-out case writes only the config entry, which is the same object after the
			// reference copy above.
			if(myTournamentConfig[TournamentId].GroupA_Players[i].NodeType == LeaguePlayers.Type.Player)
			{
				if(GameConfig.Instance.IsLoggedInForCurrentSession)
				{
					GroupA_Players[i].EnemyName = GameConfig.Instance.UserName;
					myTournamentConfig[TournamentId].GroupA_Players[i].EnemyName = GameConfig.Instance.UserName;

				}
				else
				{
					myTournamentConfig[TournamentId].GroupA_Players[i].EnemyName = "You";
				}
			}
			// Numeric IDs are shown as names; the player's label passes through unchanged.
			GroupAText[i].text = GetNameFromIDForSameGender(myTournamentConfig[TournamentId].GroupA_Players[i].EnemyName);
		}

		for(int i = 0; i < GroupBText.Count; i++)
		{
			if(myTournamentConfig[TournamentId].GroupB_Players[i].NodeType == LeaguePlayers.Type.Player)
			{
				if(GameConfig.Instance.IsLoggedInForCurrentSession)
				{
					GroupB_Players[i].EnemyName = GameConfig.Instance.UserName;
					myTournamentConfig[TournamentId].GroupB_Players[i].EnemyName = GameConfig.Instance.UserName;
				}
				else
				{
					myTournamentConfig[TournamentId].GroupB_Players[i].EnemyName = "You";
				}
			}
			GroupBText[i].text = GetNameFromIDForSameGender(myTournamentConfig[TournamentId].GroupB_Players[i].EnemyName);
		}

		for(int i = 0;i<SemiFinalsAImage.Count;i++)
		{
			SemiFinalsAImage[i].sprite = null;
		}

		for(int i = 0;i<SemiFinalsBImage.Count;i++)
		{
			SemiFinalsBImage[i].sprite = null;
		}

		for(int i = 0;i<FinalsImage.Count;i++)
		{
			FinalsImage[i].sprite = null;
		}
		WinnerImage.sprite = null;

		
        // A fresh bracket starts at round 0, so the loop below lights only highlight 0, which is
        // then animated.
        Hierarchy = 0;

        
        for (int i = 0; i <= Hierarchy; i++)
        {
            if (i < 3)
            {
                m_playerHighlights[i].gameObject.SetActive(true);
                m_playerHighlights[i].GetComponent<AlphaAnimator>().StopAnimation();
            }
        }

        if(Hierarchy < 3)
        {
		m_playerHighlights[Hierarchy].GetComponent<AlphaAnimator>().StartAnimation();
        }
        else
        {
            m_winnerHighlight.gameObject.SetActive(true);
            m_winnerHighlight.GetComponent<AlphaAnimator>().StartAnimation();
        }
        
        // Enemy portraits come from the gendered sprite list at the parsed ImageID, so an
        // unparsable ID falls back to index 0. The player's slot uses PlayerImage.
        for (int i = 0; i < GroupA_Players.Count; i++)
		{
            if (GroupA_Players[i].NodeType == LeaguePlayers.Type.Enemy)
            {
                Sprite _eSprite;;
                int _iIndex;
                Int32.TryParse(myTournamentConfig[TournamentId].GroupA_Players[i].ImageID, out _iIndex);
                if (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
                {
                    _eSprite = m_lstMaleSprites[_iIndex];
                }
                else
                {
                    _eSprite = m_lstFemaleSprites[_iIndex];
                }
                GroupAImages[i].sprite =_eSprite;
            }
            else if(GroupA_Players[i].NodeType == LeaguePlayers.Type.Player)
            {
                GroupAImages[i].sprite = PlayerImage;
            }
		}

        for (int i = 0; i < GroupB_Players.Count; i++)
		{
            if (GroupB_Players[i].NodeType == LeaguePlayers.Type.Enemy)
            {
                Sprite _eSprite; ;
                int _iIndex;
                Int32.TryParse(myTournamentConfig[TournamentId].GroupB_Players[i].ImageID, out _iIndex);
                if (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
                {
                    _eSprite = m_lstMaleSprites[_iIndex];
                }
                else
                {
                    _eSprite = m_lstFemaleSprites[_iIndex];
                }
                GroupBImages[i].sprite = _eSprite;
            }
            else if (GroupB_Players[i].NodeType == LeaguePlayers.Type.Player)
            {
                GroupBImages[i].sprite = PlayerImage;
            }
		}
	}
    
    
    [SerializeField]
    private ConfirmationPopup m_replayTournamentConfirmation;
	/// <summary>
	/// Advances one round per call, then saves: Hierarchy 1 fills the semifinals from the groups, 2
	/// fills the finals and 3 fills Winner. In each pair the higher Level advances by copying its
	/// fields. On equal Levels neither branch runs and the target slot keeps its previous content.
	/// For example, group A Levels 5, 8, 3, 2 send entrant 1 to SemiFinalsA[0] and entrant 2 to
	/// SemiFinalsA[1].
	/// </summary>
	public void Simulate()
	{
		// Capped at 3, so any call after the final repeats the winner step and saves again.
		if(Hierarchy < 3)
		{
			Hierarchy++;
		}
		// Together with the increment above, this branch handles the move from round 0 to round 1.
		if(Hierarchy <= 1)
		{
			if(GroupA_Players[0].Level < GroupA_Players[1].Level)
			{
				SemiFinalsA[0].CurrentGroup = GroupA_Players[1].CurrentGroup;
				SemiFinalsA[0].EnemyName = GroupA_Players[1].EnemyName;
				SemiFinalsA[0].Level = GroupA_Players[1].Level;
				SemiFinalsA[0].NodeType = GroupA_Players[1].NodeType;


				SemiFinalsAText[0].text = GetNameFromIDForSameGender(SemiFinalsA[0].EnemyName);
                // ImageID is copied only for enemies; the player's node is drawn from PlayerImage
                // instead.
                if (SemiFinalsA[0].NodeType == LeaguePlayers.Type.Enemy)
                {
                    // The portrait is copied from the group image instead of being looked up
                    // again, so it matches what the group row showed.
                    SemiFinalsAImage[0].sprite = GroupAImages[1].sprite;
                    SemiFinalsA[0].ImageID = GroupA_Players[1].ImageID;
                }
                else
                {
                    SemiFinalsAImage[0].sprite = PlayerImage;
                }
			}
			else if(GroupA_Players[1].Level < GroupA_Players[0].Level)
			{
				SemiFinalsA[0].CurrentGroup = GroupA_Players[0].CurrentGroup;
				SemiFinalsA[0].EnemyName = GroupA_Players[0].EnemyName;
				SemiFinalsA[0].Level = GroupA_Players[0].Level;
				SemiFinalsA[0].NodeType = GroupA_Players[0].NodeType;

				SemiFinalsAText[0].text = GetNameFromIDForSameGender(SemiFinalsA[0].EnemyName);
                if (SemiFinalsA[0].NodeType == LeaguePlayers.Type.Enemy)
                {
                    SemiFinalsAImage[0].sprite = GroupAImages[0].sprite;
                    SemiFinalsA[0].ImageID = GroupA_Players[0].ImageID;
                }
                else
                {
                    SemiFinalsAImage[0].sprite = PlayerImage;
                }
			}
			if(GroupA_Players[2].Level < GroupA_Players[3].Level)
			{
				SemiFinalsA[1].CurrentGroup = GroupA_Players[3].CurrentGroup;
				SemiFinalsA[1].EnemyName = GroupA_Players[3].EnemyName;
				SemiFinalsA[1].Level = GroupA_Players[3].Level;
				SemiFinalsA[1].NodeType = GroupA_Players[3].NodeType;


				SemiFinalsAText[1].text = GetNameFromIDForSameGender(SemiFinalsA[1].EnemyName);
                if (SemiFinalsA[1].NodeType == LeaguePlayers.Type.Enemy)
                {
                    SemiFinalsAImage[1].sprite = GroupAImages[3].sprite;
                    SemiFinalsA[1].ImageID = GroupA_Players[3].ImageID;
                }
                else
                {
                    SemiFinalsAImage[1].sprite = PlayerImage;
                }
			}
			else if(GroupA_Players[3].Level < GroupA_Players[2].Level)
			{
				SemiFinalsA[1].CurrentGroup = GroupA_Players[2].CurrentGroup;
				SemiFinalsA[1].EnemyName = GroupA_Players[2].EnemyName;
				SemiFinalsA[1].Level = GroupA_Players[2].Level;
				SemiFinalsA[1].NodeType = GroupA_Players[2].NodeType;

				SemiFinalsAText[1].text = GetNameFromIDForSameGender(SemiFinalsA[1].EnemyName);
                if (SemiFinalsA[1].NodeType == LeaguePlayers.Type.Enemy)
                {
                    SemiFinalsAImage[1].sprite = GroupAImages[2].sprite;
                    SemiFinalsA[1].ImageID = GroupA_Players[2].ImageID;
                }
                else
                {
                    SemiFinalsAImage[1].sprite = PlayerImage;
                }
			}


			if(GroupB_Players[0].Level < GroupB_Players[1].Level)
			{
				SemiFinalsB[0].CurrentGroup = GroupB_Players[1].CurrentGroup;
				SemiFinalsB[0].EnemyName = GroupB_Players[1].EnemyName;
				SemiFinalsB[0].Level = GroupB_Players[1].Level;
				SemiFinalsB[0].NodeType = GroupB_Players[1].NodeType;

				SemiFinalsBText[0].text = GetNameFromIDForSameGender(SemiFinalsB[0].EnemyName);
                if (SemiFinalsB[0].NodeType == LeaguePlayers.Type.Enemy)
                {
                    SemiFinalsBImage[0].sprite = GroupBImages[1].sprite;
                    SemiFinalsB[0].ImageID = GroupB_Players[1].ImageID;
                }
                else
                {
                    SemiFinalsBImage[0].sprite = PlayerImage;

                }
			}
			else if(GroupB_Players[1].Level < GroupB_Players[0].Level)
			{
				SemiFinalsB[0].CurrentGroup = GroupB_Players[0].CurrentGroup;
				SemiFinalsB[0].EnemyName = GroupB_Players[0].EnemyName;
				SemiFinalsB[0].Level = GroupB_Players[0].Level;
				SemiFinalsB[0].NodeType = GroupB_Players[0].NodeType;

				SemiFinalsBText[0].text = GetNameFromIDForSameGender(SemiFinalsB[0].EnemyName);
                if (SemiFinalsB[0].NodeType == LeaguePlayers.Type.Enemy)
                {
                    SemiFinalsBImage[0].sprite = GroupBImages[0].sprite;
                    SemiFinalsB[0].ImageID = GroupB_Players[0].ImageID;
                }
                else
                {
                    SemiFinalsBImage[0].sprite = PlayerImage;

                }
			}


			if(GroupB_Players[2].Level < GroupB_Players[3].Level)
			{
				SemiFinalsB[1].CurrentGroup = GroupB_Players[3].CurrentGroup;
				SemiFinalsB[1].EnemyName = GroupB_Players[3].EnemyName;
				SemiFinalsB[1].Level = GroupB_Players[3].Level;
				SemiFinalsB[1].NodeType = GroupB_Players[3].NodeType;


				SemiFinalsBText[1].text = GetNameFromIDForSameGender(SemiFinalsB[1].EnemyName);
                if (SemiFinalsB[1].NodeType == LeaguePlayers.Type.Enemy)
                {
                    SemiFinalsBImage[1].sprite = GroupBImages[3].sprite;
                    SemiFinalsB[1].ImageID = GroupB_Players[3].ImageID;
                }
                else
                {
                    SemiFinalsBImage[1].sprite = PlayerImage;
                    // The first-round domination flag is recorded here, when the entry in group B
                    // slot 3 is the player and advances.
                    TournamentDominated[0] = GameConfig.Instance.DidDominateChallengeMatch;
                }
			}
			else if(GroupB_Players[3].Level < GroupB_Players[2].Level)
			{
				SemiFinalsB[1].CurrentGroup = GroupB_Players[2].CurrentGroup;
				SemiFinalsB[1].EnemyName = GroupB_Players[2].EnemyName;
				SemiFinalsB[1].Level = GroupB_Players[2].Level;
				SemiFinalsB[1].NodeType = GroupB_Players[2].NodeType;


				SemiFinalsBText[1].text = GetNameFromIDForSameGender(SemiFinalsB[1].EnemyName);
                if (SemiFinalsB[1].NodeType == LeaguePlayers.Type.Enemy)
                {
                    SemiFinalsBImage[1].sprite = GroupBImages[2].sprite;
                    SemiFinalsB[1].ImageID = GroupB_Players[2].ImageID;
                }
                else
                {
                    SemiFinalsBImage[1].sprite = PlayerImage;

                }
			}
		}



		else if(Hierarchy == 2)
		{
			// Semifinal A's winner goes to Finals[0] and semifinal B's winner to Finals[1].
			if(SemiFinalsA[0].Level < SemiFinalsA[1].Level)
			{
				Finals[0].CurrentGroup = SemiFinalsA[1].CurrentGroup;
				Finals[0].EnemyName = SemiFinalsA[1].EnemyName;
				Finals[0].Level = SemiFinalsA[1].Level;
				Finals[0].NodeType = SemiFinalsA[1].NodeType;


				FinalsText[0].text = GetNameFromIDForSameGender(Finals[0].EnemyName);
                if (Finals[0].NodeType == LeaguePlayers.Type.Enemy)
                {
                    FinalsImage[0].sprite = SemiFinalsAImage[1].sprite;
                    Finals[0].ImageID = SemiFinalsA[1].ImageID;
                }
                else
                {
                    FinalsImage[0].sprite = PlayerImage;
                }
			}
			else if(SemiFinalsA[1].Level < SemiFinalsA[0].Level)
			{
				Finals[0].CurrentGroup = SemiFinalsA[0].CurrentGroup;
				Finals[0].EnemyName = SemiFinalsA[0].EnemyName;
				Finals[0].Level = SemiFinalsA[0].Level;
				Finals[0].NodeType = SemiFinalsA[0].NodeType;

				FinalsText[0].text = GetNameFromIDForSameGender(Finals[0].EnemyName);
                if (Finals[0].NodeType == LeaguePlayers.Type.Enemy)
                {
                    FinalsImage[0].sprite = SemiFinalsAImage[0].sprite;
                    Finals[0].ImageID = SemiFinalsA[0].ImageID;
                }
                else
                {
                    FinalsImage[0].sprite = PlayerImage;
                }
			}


			if(SemiFinalsB[0].Level < SemiFinalsB[1].Level)
			{
				Finals[1].CurrentGroup = SemiFinalsB[1].CurrentGroup;
				Finals[1].EnemyName = SemiFinalsB[1].EnemyName;
				Finals[1].Level = SemiFinalsB[1].Level;
				Finals[1].NodeType = SemiFinalsB[1].NodeType;

				FinalsText[1].text = GetNameFromIDForSameGender(Finals[1].EnemyName);
                if (Finals[1].NodeType == LeaguePlayers.Type.Enemy)
                {
                    FinalsImage[1].sprite = SemiFinalsBImage[1].sprite;
                    Finals[1].ImageID = SemiFinalsB[1].ImageID;
                }
                else
                {
                    FinalsImage[1].sprite = PlayerImage;
                    // The second domination flag is recorded when the player advances from
                    // SemiFinalsB[1].
                    TournamentDominated[1] = GameConfig.Instance.DidDominateChallengeMatch;
                }
			}
			else if(SemiFinalsB[1].Level < SemiFinalsB[0].Level)
			{
				Finals[1].CurrentGroup = SemiFinalsB[0].CurrentGroup;
				Finals[1].EnemyName = SemiFinalsB[0].EnemyName;
				Finals[1].Level = SemiFinalsB[0].Level;
				Finals[1].NodeType = SemiFinalsB[0].NodeType;

				FinalsText[1].text = GetNameFromIDForSameGender(Finals[1].EnemyName);
                if (Finals[1].NodeType == LeaguePlayers.Type.Enemy)
                {
                    FinalsImage[1].sprite = SemiFinalsBImage[0].sprite;
                    Finals[1].ImageID = SemiFinalsB[0].ImageID;
                }
                else
                {
                    FinalsImage[1].sprite = PlayerImage;
                }
			}
			
		}

		else if(Hierarchy == 3)
		{
			// The finalist with the higher Level becomes Winner. An enemy winner marks the run as
			// disqualified; the player winning marks it won.
			if(Finals[0].Level < Finals[1].Level)
			{
				Winner.CurrentGroup = Finals[1].CurrentGroup;
				Winner.EnemyName = Finals[1].EnemyName;
				Winner.Level = Finals[1].Level;
				Winner.NodeType = Finals[1].NodeType;

				WinnerText.text = GetNameFromIDForSameGender(Winner.EnemyName);
				if(Winner.NodeType == LeaguePlayers.Type.Enemy)
				{
					WinnerImage.sprite = FinalsImage[1].sprite;
					Winner.ImageID = Finals[1].ImageID;
					isDisqualified = true;
                    m_winnerHighlight.gameObject.SetActive(false);
                    m_winnerHighlight.GetComponent<AlphaAnimator>().StopAnimation();
				}
                else
                {
                    m_winnerHighlight.gameObject.SetActive(true);
                    m_winnerHighlight.GetComponent<AlphaAnimator>().StartAnimation();
                    WinnerImage.sprite = PlayerImage;

                    // Sets the third domination flag, then writes the flags back into the config
                    // entry.
                    TournamentDominated[2] = GameConfig.Instance.DidDominateChallengeMatch;

                    didWin = true;
                    myTournamentConfig[TournamentId].Dominated = TournamentDominated;
                    TogglePlayButton(false);
                    // Progress grows only when this is the newest unlocked tournament. For
                    // example, TournamentId 2 with maximumunlocked 3 raises the count to 4. A
                    // later repeat finds 2 < 3 and leaves it, so replays and repeated winner steps
                    // grant nothing extra.
                    if (TournamentId < maximumunlocked - 1)
                    {
                        Debug.LogWarning("NOT SAVING MAXIMUM UNLOCKED BECAUSE THIS TOURNAMENT HAS BEEN WON BEFORE");
                    }
                    else
                    {
                        maximumunlocked++;
                        Debug.Log("Maximum Unlocked increased to : " + maximumunlocked);
                        // The buttons are refreshed before the new count is written to disk.
                        UnlockTournament();
                        SaveMaximumUnlocked();
                        Debug.Log("Player won");

                        // Attribute rewards sit inside the same guard, so they are granted on the
                        // first win only.
                        GameConfig.Instance.IncreasePlayerPrimaryAttributesAccordingToTournament(TournamentId);
                    }
                }		
			}
			else if(Finals[1].Level < Finals[0].Level)
			{
				Winner.CurrentGroup = Finals[0].CurrentGroup;
				Winner.EnemyName = Finals[0].EnemyName;
				Winner.Level = Finals[0].Level;
				Winner.NodeType = Finals[0].NodeType;

				WinnerText.text = GetNameFromIDForSameGender(Winner.EnemyName);
				if(Winner.NodeType == LeaguePlayers.Type.Enemy)
				{
					WinnerImage.sprite = FinalsImage[0].sprite;
					Winner.ImageID = Finals[0].ImageID;
					isDisqualified = true;
                    m_winnerHighlight.gameObject.SetActive(false);
                    m_winnerHighlight.GetComponent<AlphaAnimator>().StopAnimation();
				}
				else
				{
                    m_winnerHighlight.gameObject.SetActive(true);
                    m_winnerHighlight.GetComponent<AlphaAnimator>().StartAnimation();

                    WinnerImage.sprite = PlayerImage;
					didWin = true;
					TogglePlayButton(false);
					if(TournamentId < maximumunlocked -1)
					{
						Debug.LogWarning("NOT SAVING MAXIMUM UNLOCKED BECAUSE THIS TOURNAMENT HAS BEEN WON BEFORE");
					}
					else
					{	
						maximumunlocked++;
						Debug.Log("Maximum Unlocked increased to : " + maximumunlocked);
                        UnlockTournament();
						SaveMaximumUnlocked();
						Debug.Log("Player won");
                        GameConfig.Instance.IncreasePlayerPrimaryAttributesAccordingToTournament(TournamentId);
                    }
				}
			}

		}

        // Every reached round up to 2 shows its highlight without animation. The current round's
        // highlight then animates; at round 3 the winner highlight set above is used instead.
        for (int i = 0; i <= Hierarchy; i++)
        {
            if (i < 3)
            {
                m_playerHighlights[i].gameObject.SetActive(true);
                m_playerHighlights[i].GetComponent<AlphaAnimator>().StopAnimation();
            }
        }

        if (Hierarchy < 3)
        {
            m_playerHighlights[Hierarchy].GetComponent<AlphaAnimator>().StartAnimation();
        }

        
        // Each call rewrites the slot file, so the bracket survives leaving the screen.
        SaveData();
	}
    #region replay tournament
    /// <summary>
    /// Passing true shows the button labelled PLAY. Passing false only relabels it REPLAY and
    /// leaves its active state unchanged.
    /// </summary>
    private void TogglePlayButton(bool value)
    {
        if (value)
        {
            mPlayButton.SetActive(value);
            mPlayButton.GetComponentInChildren<Text>(true).text = "PLAY";
            
        }
        else
        {
            mPlayButton.GetComponentInChildren<Text>(true).text = "REPLAY";
        }
    }
    /// <summary>
    /// A won tournament asks for confirmation before replaying; otherwise the next career match
    /// starts directly.
    /// </summary>
    public void OnPlayButtonClicked()
    {
        if (didWin)
        {
			m_replayTournamentConfirmation.ShowPopup();
        }
        else
        {
            Mainmenu.Instance.SelectAction("PlayCareerMatch");
        }
    }
	/// <summary>
	/// On yes, the slot file and domination flags are cleared before LoadTournament, so it finds no
	/// file and starts a fresh bracket; then the match starts. On no, the popup is only hidden.
	/// </summary>
	void OnReplayTournamentConfirmationClosed()
	{
		m_replayTournamentConfirmation.HidePopup();
		if (m_replayTournamentConfirmation.IsYesClicked)
		{
			ResetData(TournamentId);
			Mainmenu.Instance.SelectAction("Tournament");
			LoadTournament(TournamentId);
			Mainmenu.Instance.SelectAction("PlayCareerMatch");
		}
	}
	#endregion
	/// <summary>
	/// Overwrites the slot file for TournamentId with the current rounds; isCompleted mirrors
	/// didWin. The SaveFile holds references to the live lists and also becomes the config's cached
	/// copy used for the map stars.
	/// </summary>
	public void SaveData()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/savefile" + TournamentId + ".belmerex");
		var data = new SaveFile();
		data.SemiFinalsA = SemiFinalsA;
		data.SemiFinalsB = SemiFinalsB;
		data.Finals = Finals;
		data.minLevel = minLevel;
		data.maxLevel = maxLevel;
		data.maxGroupA = maxGroupA;
		data.maxGroupB = maxGroupB;
		data.Hierarchy = Hierarchy;
		data.Winner = Winner;
		data.TournamentID = TournamentId;
		data.isCompleted = didWin;
		data.isDisqualified = isDisqualified;
		data.TournamentDominated = TournamentDominated;
		myTournamentConfig[TournamentId].LocalCopyOfData = data;
		bf.Serialize(file,data);
		file.Close();

	}

	/// <summary>
	/// Returns the ImageID of the player's next opponent minus one. The opponent is group B slot 2
	/// in round 0, SemiFinalsB[0] in round 1 and Finals[0] from round 2 on, the partners of the
	/// slots where Simulate records domination flags. For example, ImageID "5" gives 4, and an
	/// unparsable ID gives -1.
	/// </summary>
	public int GetImageIDFromCurrentHierarchy()
	{
		int ImageID = 0;

		if(Hierarchy == 0)
		{
			 int.TryParse(GroupB_Players[2].ImageID,out ImageID);
				
		}
		else if(Hierarchy == 1)
		{
			 int.TryParse(SemiFinalsB[0].ImageID,out ImageID);

		}
		else
		{
			int.TryParse(Finals[0].ImageID,out ImageID);
		}

		return ImageID - 1;
	}

	/// <summary>
	/// Applies the slot file only when its stored TournamentID matches TournamentId; otherwise the
	/// state from LoadConfig stays. It restores the rounds, limits, flags and highlights, then
	/// redraws texts and portraits. Group rows are not in the file, so LoadConfig must run before
	/// this.
	/// </summary>
	public void LoadData()
	{
		if(File.Exists(Application.persistentDataPath +  "/savefile" + TournamentId + ".belmerex"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			using (FileStream file = File.Open(Application.persistentDataPath + "/savefile" + TournamentId + ".belmerex",FileMode.Open))
			{
				LocalCopyOfData = (SaveFile)bf.Deserialize(file);
			}
			// The config's cached copy is refreshed before the ID check, so it is updated even
			// when the IDs differ.
			myTournamentConfig[TournamentId].LocalCopyOfData = LocalCopyOfData;
			LoadedTournamentId = LocalCopyOfData.TournamentID;
			if(LoadedTournamentId == TournamentId)
			{
				SemiFinalsA = LocalCopyOfData.SemiFinalsA;
				SemiFinalsB = LocalCopyOfData.SemiFinalsB;
				Finals = LocalCopyOfData.Finals;
				Winner = LocalCopyOfData.Winner;
				minLevel = LocalCopyOfData.minLevel;
				maxLevel = LocalCopyOfData.maxLevel;
				maxGroupA = LocalCopyOfData.maxGroupA;
				maxGroupB = LocalCopyOfData.maxGroupB;
				Hierarchy = LocalCopyOfData.Hierarchy;
				didWin = LocalCopyOfData.isCompleted;
				TournamentDominated = LocalCopyOfData.TournamentDominated;
				Debug.Log("didwin : " + didWin + " for tournamentID : " + LoadedTournamentId);
				// The winner highlight and the REPLAY label appear only for a finished, won
				// bracket; every other state gets PLAY.
				if(Hierarchy >= 3)
				{
					if (didWin)
					{
						m_winnerHighlight.gameObject.SetActive(true);
						m_winnerHighlight.GetComponent<AlphaAnimator>().StartAnimation();
						TogglePlayButton(false);
					}
					else
					{
						m_winnerHighlight.gameObject.SetActive(false);
						m_winnerHighlight.GetComponent<AlphaAnimator>().StopAnimation();
						TogglePlayButton(true);
					}
				}
				else
				{
					m_winnerHighlight.gameObject.SetActive(false);
					m_winnerHighlight.GetComponent<AlphaAnimator>().StopAnimation();
					TogglePlayButton(true);
				}
                // Uses the same highlight rule as Simulate: earlier rounds stay lit and the
                // current round animates.
                for (int i = 0; i <= Hierarchy; i++)
                {
                    if (i < 3)
                    {
                        m_playerHighlights[i].gameObject.SetActive(true);
                        m_playerHighlights[i].GetComponent<AlphaAnimator>().StopAnimation();
                    }
                }
                if (Hierarchy < 3)
                {
                    m_playerHighlights[Hierarchy].GetComponent<AlphaAnimator>().StartAnimation();
                }
                isDisqualified = LocalCopyOfData.isDisqualified;
				// Refreshes the map buttons from the in-memory unlock count.
				UnlockTournament();
				for(int i = 0;i<SemiFinalsAText.Count;i++)
				{
						SemiFinalsAText[i].text = GetNameFromIDForSameGender(LocalCopyOfData.SemiFinalsA[i].EnemyName);
				}
				// Player entries in semifinal B, the finals and Winner are renamed to the current
				// session's user name or "You". These lists are the live ones, so the new name
				// also lands in SemiFinalsB, Finals and Winner.
				for(int i = 0;i<SemiFinalsBText.Count;i++)
				{
						if(LocalCopyOfData.SemiFinalsB[i].NodeType == LeaguePlayers.Type.Player)
						{
							if(GameConfig.Instance.IsLoggedInForCurrentSession)
							{
								LocalCopyOfData.SemiFinalsB[i].EnemyName = GameConfig.Instance.UserName;
							}
							else
							{
								LocalCopyOfData.SemiFinalsB[i].EnemyName = "You";
							}
						}
						SemiFinalsBText[i].text = GetNameFromIDForSameGender(LocalCopyOfData.SemiFinalsB[i].EnemyName);
				}
		        for(int i = 0;i<FinalsText.Count;i++)
		        {
						if(LocalCopyOfData.Finals[i].NodeType == LeaguePlayers.Type.Player)
						{
							if(GameConfig.Instance.IsLoggedInForCurrentSession)
							{
								LocalCopyOfData.Finals[i].EnemyName = GameConfig.Instance.UserName;
							}
							else
							{
								LocalCopyOfData.Finals[i].EnemyName = "You";
							}
						}
						FinalsText[i].text = GetNameFromIDForSameGender(LocalCopyOfData.Finals[i].EnemyName);
		        }
						if(LocalCopyOfData.Winner.NodeType == LeaguePlayers.Type.Player)
						{
							if(GameConfig.Instance.IsLoggedInForCurrentSession)
							{
								LocalCopyOfData.Winner.EnemyName = GameConfig.Instance.UserName;
							}
							else
							{
								LocalCopyOfData.Winner.EnemyName = "You";
							}
						}
						WinnerText.text = GetNameFromIDForSameGender(LocalCopyOfData.Winner.EnemyName);

                    // Portraits are rebuilt from the stored ImageID for enemies and from
                    // PlayerImage for the player, and cleared for any other node type.
                    if (SemiFinalsA[0].NodeType == LeaguePlayers.Type.Enemy)
                    {
                        Sprite _eSprite;
                        int _iIndex;
                        Int32.TryParse(SemiFinalsA[0].ImageID, out _iIndex);
                        if (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
                        {
                            _eSprite = m_lstMaleSprites[_iIndex];
                        }
                        else
                        {
                            _eSprite = m_lstFemaleSprites[_iIndex];
                        }
                        SemiFinalsAImage[0].sprite = _eSprite;
                    }
                    else if (SemiFinalsA[0].NodeType == LeaguePlayers.Type.Player)
                    {
                        SemiFinalsAImage[0].sprite = PlayerImage;
                    }
                    else
                    {
                        SemiFinalsAImage[0].sprite = null;
                    }

                    if (SemiFinalsA[1].NodeType == LeaguePlayers.Type.Enemy)
                    {
                        Sprite _eSprite;
                        int _iIndex;
                        Int32.TryParse(SemiFinalsA[1].ImageID, out _iIndex);
                        if (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
                        {
                            _eSprite = m_lstMaleSprites[_iIndex];
                        }
                        else
                        {
                            _eSprite = m_lstFemaleSprites[_iIndex];
                        }
                        SemiFinalsAImage[1].sprite = _eSprite;
                    }
                    else if (SemiFinalsA[1].NodeType == LeaguePlayers.Type.Player)
                    {
                        SemiFinalsAImage[1].sprite = PlayerImage;
                    }
                    else
                    {
                        SemiFinalsAImage[1].sprite = null;

                    }
                    
                    if (SemiFinalsB[0].NodeType == LeaguePlayers.Type.Enemy)
                    {
                        Sprite _eSprite;
                        int _iIndex;
                        Int32.TryParse(SemiFinalsB[0].ImageID, out _iIndex);
                        if (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
                        {
                            _eSprite = m_lstMaleSprites[_iIndex];
                        }
                        else
                        {
                            _eSprite = m_lstFemaleSprites[_iIndex];
                        }
                        SemiFinalsBImage[0].sprite = _eSprite;
                    }
                    else if (SemiFinalsB[0].NodeType == LeaguePlayers.Type.Player)
                    {
                        SemiFinalsBImage[0].sprite = PlayerImage;
                    }
                    else
                    {
                        SemiFinalsBImage[0].sprite = null;

                    }

                    if (SemiFinalsB[1].NodeType == LeaguePlayers.Type.Enemy)
                    {
                        Sprite _eSprite;
                        int _iIndex;
                        Int32.TryParse(SemiFinalsB[1].ImageID, out _iIndex);
                        if (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
                        {
                            _eSprite = m_lstMaleSprites[_iIndex];
                        }
                        else
                        {
                            _eSprite = m_lstFemaleSprites[_iIndex];
                        }
                        SemiFinalsBImage[1].sprite = _eSprite;
                    }
                    else if (SemiFinalsB[1].NodeType == LeaguePlayers.Type.Player)
                    {
                        SemiFinalsBImage[1].sprite = PlayerImage;
                    }
                    else
                    {
                        SemiFinalsBImage[1].sprite = null;

                    }

                    if (Finals[0].NodeType == LeaguePlayers.Type.Enemy)
                    {
                        Sprite _eSprite;
                        int _iIndex;
                        Int32.TryParse(Finals[0].ImageID, out _iIndex);
                        if (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
                        {
                            _eSprite = m_lstMaleSprites[_iIndex];
                        }
                        else
                        {
                            _eSprite = m_lstFemaleSprites[_iIndex];
                        }
                        FinalsImage[0].sprite = _eSprite;
                    }
                    else if (Finals[0].NodeType == LeaguePlayers.Type.Player)
                    {
                        FinalsImage[0].sprite = PlayerImage;
                    }
                    else
                    {
                        FinalsImage[0].sprite = null;

                    }

                    if (Finals[1].NodeType == LeaguePlayers.Type.Enemy)
                    {
                        Sprite _eSprite;
                        int _iIndex;
                        Int32.TryParse(Finals[1].ImageID, out _iIndex);
                        if (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
                        {
                            _eSprite = m_lstMaleSprites[_iIndex];
                        }
                        else
                        {
                            _eSprite = m_lstFemaleSprites[_iIndex];
                        }
                        FinalsImage[1].sprite = _eSprite;
                    }
                    else if (Finals[1].NodeType == LeaguePlayers.Type.Player)
                    {
                        FinalsImage[1].sprite = PlayerImage;
                    }
                    else
                    {
                        FinalsImage[1].sprite = null;

                    }

                    if (Winner.NodeType == LeaguePlayers.Type.Enemy)
                    {
                        Sprite _eSprite;
                        int _iIndex;
                        Int32.TryParse(Winner.ImageID, out _iIndex);
                        if (GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender == GameConfig.AvatarGender.Male)
                        {
                            _eSprite = m_lstMaleSprites[_iIndex];
                        }
                        else
                        {
                            _eSprite = m_lstFemaleSprites[_iIndex];
                        }
                        WinnerImage.sprite = _eSprite;
                    }
                    else if (Winner.NodeType == LeaguePlayers.Type.Player)
                    {
                        WinnerImage.sprite = PlayerImage;
                    }
                    else
                    {
                        WinnerImage.sprite = null;
                    }

            }
		}
	}

	/// <summary>
	/// Deletes the slot file and clears the config's three domination flags, so the Dominated array
	/// must hold at least three entries. Unlock progress is left alone, so a replayed tournament
	/// stays unlocked.
	/// </summary>
	public void ResetData(int T_Id)
	{
		File.Delete(Application.persistentDataPath +  "/savefile" + T_Id + ".belmerex");
        myTournamentConfig[T_Id].Dominated[0] = false;
        myTournamentConfig[T_Id].Dominated[1] = false;
        myTournamentConfig[T_Id].Dominated[2] = false;
	}

	/// <summary>
	/// Deletes slots 0 to 9 and the unlock file, then resets the in-memory counters. The buttons
	/// and cached config copies are not refreshed here.
	/// </summary>
	public void ResetAll()
	{
		for(int i = 0; i< 10 ; i++)
		{
			File.Delete(Application.persistentDataPath +  "/savefile" + i + ".belmerex");
		}

		File.Delete(Application.persistentDataPath +  "/UnlockedTournament.belmerex");
		maximumunlocked = 1;
		TournamentId = 0;
		LoadedTournamentId = 0;

	}
	/// <summary>
	/// File.Create replaces any previous unlock file with the current count.
	/// </summary>
	public void SaveMaximumUnlocked()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/UnlockedTournament.belmerex");
		var data = new UnlockedTournaments();
		data.maximumUnlocked = maximumunlocked;
		Debug.Log("Saving Maximum unlocked : " + maximumunlocked);
		bf.Serialize(file,data);
		file.Close();
	}

	/// <summary>
	/// Without a file, the current value is kept, which is 1 after Awake. With one, the buttons are
	/// refreshed at once.
	/// </summary>
	public void LoadMaximumUnlocked()
	{
		if(File.Exists(Application.persistentDataPath +  "/UnlockedTournament.belmerex"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			using (FileStream file = File.Open(Application.persistentDataPath + "/UnlockedTournament.belmerex",FileMode.Open))
			{
				totalUnlocked = (UnlockedTournaments)bf.Deserialize(file);
			}
			 maximumunlocked = totalUnlocked.maximumUnlocked;
			Debug.Log("Loading Maximum unlocked : " + maximumunlocked);
			UnlockTournament();
		}
		else
		{
			Debug.Log("LoadMaximumUnlocked :: File doesn't exist :: Maximum Unlocked : " + maximumunlocked);
		}
	}
    
    /// <summary>
    /// Highlights for rounds 0 to 2, indexed by Hierarchy, so at least three are needed.
    /// </summary>
    [SerializeField]
    private List<Image> m_playerHighlights;
    /// <summary>
    /// Shown and animated only when the player's node is Winner.
    /// </summary>
    [SerializeField]
    private Image m_winnerHighlight;

    /// <summary>
    /// Three flags taken from GameConfig.DidDominateChallengeMatch. Index 0 is set when the player
    /// advances from group B slot 3, index 1 when the player advances from SemiFinalsB[1], and
    /// index 2 when the player wins from Finals[1].
    /// </summary>
    private bool[] TournamentDominated;
}
