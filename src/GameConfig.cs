using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Class to Handle the difficulty and settings required for AI Player Attributes
/// </summary>
public class GameConfig : MonoBehaviour
{
	/// <summary>
	/// All values are set once in the constructor. To change one, build a new Attributes.
	/// </summary>
	public class Attributes
	{
		private float _fAccuracy;
		private float _fAgility;
		private float _fPower;
		
		public Attributes(float a_fAccuracy, float a_fAgility, float a_fPower)
		{
			_fAccuracy = a_fAccuracy;
			_fAgility = a_fAgility;
			_fPower = a_fPower;
		}
		
		public float Accuracy
		{
			get
			{
				return _fAccuracy;
			}
		}
		
		public float Agility
		{
			get
			{
				return _fAgility;
			}
		}
		
		public float Power
		{
			get
			{
				return _fPower;
			}
		}
		
		public override string ToString ()
		{
			return " Accuracy : " + Accuracy + " :: Agility : " + Agility + " :: Power : " + Power;
		}
	}

	/// <summary>
	/// PhysicalAttribute cannot be changed after it is built, so any change requires a new object.
	/// </summary>
	public class PhysicalAttribute
	{
		private AvatarGender _eGender;
		private OutfitTypes _eOutfit;
		private RaquetTypes _eRacquet;
		private ShoeTypes _eShoes;
		private SkinColor _eSkinColor;
		
		public PhysicalAttribute(AvatarGender a_eGender, OutfitTypes a_eOutfit, RaquetTypes a_eRacquet, ShoeTypes a_eShoes, SkinColor a_eSkinColor)
		{
			_eGender = a_eGender;
			_eOutfit = a_eOutfit;
			_eRacquet = a_eRacquet;
			_eShoes = a_eShoes;
			_eSkinColor = a_eSkinColor;
		}
		
		public OutfitTypes CurrentOutfit
		{
			get
			{
				return _eOutfit;
			}
		}
		
		public RaquetTypes CurrentRacket
		{
			get
			{
				return _eRacquet;
			}
		}
		
		public ShoeTypes CurrentShoes
		{
			get
			{
				return _eShoes;
			}
		}
		
		public SkinColor CurrentSkinColor
		{
			get
			{
				return _eSkinColor;
			}
		}
		
		public AvatarGender CurrentGender
		{
			get
			{
				return _eGender;
			}
		}

		public override string ToString ()
		{
			return "Gender : " + _eGender + " :: Outfit : " + CurrentOutfit + " :: Racket : " + CurrentRacket + " :: Shoes : " + CurrentShoes + " :: SkinColor : " + CurrentSkinColor;
		}
	}
	
	public enum BuyItem
	{
		Health,
		Investment,
		Protection
	}
	
	public enum GameDifficulty
	{
		Novice,
		Pro,
		Champ
	};
	
	public enum GameType
	{
		None,
		QuickMatch,
		Championship,
		Training,
		Challenges
	}
	
	public enum CourtType
	{
		Indoor1,
		Indoor2,
		Outdoor
	}
	
	public enum ShoeTypes
	{
		Default,
		Shoes1,
		Shoes2,
		Shoes3,
		Shoes4,
		Shoes5
	}
	
	public enum RaquetTypes
	{
		Default,
		Raquet1,
		Racquet2,
		Racquet3,
		Racquet4,
		Racquet5
	}
	
	public enum OutfitTypes
	{
		Default,
		Outfit1,
		Outfit2,
		Outfit3,
		Outfit4,
		Outfit5
	}
	
	public enum SkinColor
	{
		Skin1,
		Skin2,
		Skin3
	}
	
	public enum AvatarGender
	{
		Male,
		Female
	}

		/// <summary>
		/// Both paths begin with a separator because they are appended directly to
		/// Application.persistentDataPath.
		/// </summary>
		public const string GameConfigFilePath = "/GameConfigFile.belmerex";
		public const string LoginConfigFilePath = "/LoginDataFile.belmerex";
		
		private bool _isDirty = false;
		//AI Attributes based on difficulty
		private Attributes _noviceAttributes;
		private Attributes _proAttributes;
		private Attributes _champAttributes;
		private Attributes _currentAIAttributes;
		private GameDifficulty _currentGameDifficulty;
		
		//Match settings
		private int _iCurrentSets;
		private int _iCurrentPoints;
		private CourtType _eGameCourtType;
		
		//Player Attributes
		private Attributes _primaryPlayerAttributes;
		private List<Attributes> m_lstTournamentIncreaseValues;
		private Attributes _secondaryPlayerAttributes;
		
		//GameType
		private GameType _eCurrentGameType;
		
		//Other things to be done on game start and continue
		private int _iCurrentCoins;
		private int _iCurrentExperiencePoints;
		
		//Health Powerup
		private int _iCurrentHealthCounter;
		public const int HealthCost = 250;
		
		//Investment Powerup
		private int _iCurrentInvestmentCounter;
		public const int InvestmentCost = 500;
		
		//Protection Powerup
		private int _iCurrentProtectionCounter;
		public const int ProtectionCost = 350;
		
		//Player Physical attributes information
		private PhysicalAttribute _currentPlayerPhysicalAttributes;
		
		//Player Physical attributes information
		private PhysicalAttribute _currentPlayerQuickMatchPhysicalAttributes;
		
		//AI Physical Attributes to be filled and stored
		private PhysicalAttribute _currentAIPhysicalAttribute;
		
		//Current Quick Match Opponent Item
		private QuickMatchOpponentItem _currentQuickMatchOpponentItem;
		
		//Current Quick Match Opponent Number
		private int _iCurrentQuickMatchOpponentNumber;
		
		//Audio Settings
		private bool _bIsMusicOn;
		private bool _bIsSFXOn;
		
		//GameplayStats
		private GameplayStats _playerGameplayStats;
		
		//Did the player win the last match
		private bool _bDidPlayerWinLastMatch = false;
		
		//Tournament selected by the user
		private int _iCurrentTournamentID;
		//Tournament name as a string
		private string m_strCurrentTournamentName;

		//Did the player dominate the challenge match
		private bool m_bDidDominateChallengeMatch = false;
		
		//Challenge unlocked for later use:
		private int m_iChallenge1UnlockedCounter;
		/// <summary>
		/// Gets the Challenge 1 unlocked counter.
		/// </summary>
		/// <value>The Challenge 1 unlocked counter.</value>
		public int Challenge1UnlockedCounter
		{
			get
			{
				return m_iChallenge1UnlockedCounter;
			}
		}
		
		private int m_iChallenge2UnlockedCounter;
		/// <summary>
		/// Gets the Challenge 2 unlocked counter.
		/// </summary>
		/// <value>The Challenge 2 unlocked counter.</value>
		public int Challenge2UnlockedCounter
		{
			get
			{
				return m_iChallenge2UnlockedCounter;
			}
		}
		
		private int m_iChallenge3UnlockedCounter;
		/// <summary>
		/// Gets the Challenge 3 unlocked counter.
		/// </summary>
		/// <value>The Challenge 3 unlocked counter.</value>
		public int Challenge3UnlockedCounter
		{
			get
			{
				return m_iChallenge3UnlockedCounter;
			}
		}

		/// <summary>
		/// Increments the challenge unlocked counter by the challenge ID.
		/// </summary>
		/// <param name="a_iChallengeID">A_i challenge ID.</param>
		public void IncrementChallengeUnlockedCounterByChallengeID(int a_iChallengeID)
		{
			switch(a_iChallengeID)
			{
				case 0:
				// The counter only advances when the player finishes the highest unlocked sub
				// challenge, which sits at index counter - 1. Replaying an earlier one unlocks
				// nothing. Example: with a counter of 3 and sub challenge 2 selected, 2 >= 2, so
				// the counter becomes 4. With sub challenge 1 selected nothing changes. The
				// counter never goes above 5. _isDirty is set even at the cap, but nothing is
				// written until a later RequestToSaveFile. IDs other than 0, 1 and 2 are ignored.
				if(_iCurrentSubChallengeSelected >= (m_iChallenge1UnlockedCounter - 1))
				{
					if(m_iChallenge1UnlockedCounter < 5)
					{
						m_iChallenge1UnlockedCounter ++;
					}
					_isDirty = true;
				}
					break;
				case 1:
				if(_iCurrentSubChallengeSelected >= (m_iChallenge2UnlockedCounter - 1))
				{
					if(m_iChallenge2UnlockedCounter < 5)
					{
						m_iChallenge2UnlockedCounter ++;
					}
					_isDirty = true;
				}
					break;
				case 2:
				if(_iCurrentSubChallengeSelected >= (m_iChallenge3UnlockedCounter - 1))
				{
					if(m_iChallenge3UnlockedCounter < 5)
					{
						m_iChallenge3UnlockedCounter ++;
					}
					_isDirty = true;
				}
					break;
			}
		}

		//Challenge level selected:
		private int _iCurrentChallengeSelected;
		/// <summary>
		/// Gets or sets the currently selected challenge.
		/// </summary>
		/// <value>The currently selected challenge.</value>
		public int CurrentChallengeSelected
		{
			get
			{
				return _iCurrentChallengeSelected;
			}
			set
			{
				_iCurrentChallengeSelected = value;
			}
		}

		//Challenge Difficulty selected:
		private int _iCurrentSubChallengeSelected;
		/// <summary>
		/// Gets or sets the currently selected sub challenge.
		/// </summary>
		/// <value>The currently selected sub challenge.</value>
		public int CurrentSubChallengeSelected
		{
			get
			{
				return _iCurrentSubChallengeSelected;
			}
			set
			{
				_iCurrentSubChallengeSelected = value;
				Debug.Log("Current Challenge Difficulty set to : "+ _iCurrentSubChallengeSelected);
			}
		}

		#region Player Login Info

		//Login System Variables
		private bool m_bIsLoggedInForCurrentSession;
		private bool m_bIsLoggedInToPlayFab;
		private string m_strEmailAddress;
		private string m_strPassword;
		private string m_strUserName;
		private LoginMethod m_loginMethodUsed;
		private bool m_bIsFacebookLinked;
		private bool m_bIsGoogleLinked;
		private Sprite m_sFacebookPicture;
		private bool m_bSignedUpOnce;
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is logged in for current session.
		/// </summary>
		/// <value><c>true</c> if this instance is logged in for current session; otherwise, <c>false</c>.</value>
		public bool IsLoggedInForCurrentSession
		{
			get
			{
				return m_bIsLoggedInForCurrentSession;
			}
			set
			{
				m_bIsLoggedInForCurrentSession = value;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is logged in to play fab.
		/// </summary>
		/// <value><c>true</c> if this instance is logged in to play fab; otherwise, <c>false</c>.</value>
		public bool IsLoggedInToPlayFab
		{
			get
			{
				return m_bIsLoggedInToPlayFab;
			}
		}
		
		/// <summary>
		/// Gets the email address.
		/// </summary>
		/// <value>The email address.</value>
		public string EmailAddress
		{
			get
			{
				return m_strEmailAddress;
			}
		}
		
		/// <summary>
		/// Gets the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password
		{
			get
			{
				return m_strPassword;
			}
		}
		
		/// <summary>
		/// Gets the name of the user.
		/// </summary>
		/// <value>The name of the user.</value>
		public string UserName
		{
			get
			{
				return m_strUserName;
			}
		}
		
		/// <summary>
		/// Gets or sets the login method used.
		/// </summary>
		/// <value>The login method used.</value>
		public LoginMethod LoginMethodUsed 
		{
			get
			{
				return m_loginMethodUsed;
			} set {
				m_loginMethodUsed = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is facebook linked.
		/// </summary>
		/// <value><c>true</c> if this instance is facebook linked; otherwise, <c>false</c>.</value>
		public bool IsFacebookLinked
		{
			get
			{
				return m_bIsFacebookLinked;
			} set {
				m_bIsFacebookLinked = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is google linked.
		/// </summary>
		/// <value><c>true</c> if this instance is google linked; otherwise, <c>false</c>.</value>
		public bool IsGoogleLinked
		{
			get
			{
				return m_bIsGoogleLinked;
			} set {
				m_bIsGoogleLinked = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the facebook picture.
		/// </summary>
		/// <value>The facebook picture.</value>
		public Sprite FacebookPicture
		{
			get
			{
				return m_sFacebookPicture;
			} set {
				m_sFacebookPicture = value;
			}
		}
		
		/// <summary>
		/// Gets or sets if the user has signed up once or not
		/// </summary>
		/// <value><c>true</c> if the user has signed up once; otherwise, <c>false</c>.</value>
		public bool SignedUpOnce
		{
			get
			{
				return m_bSignedUpOnce;
			} set 
			{
				// This value is saved immediately instead of waiting for the next save request.
				m_bSignedUpOnce = value;
				_isDirty = true;
				RequestToSaveFile();
			}
		}
		
		/// <summary>
		/// Called by the LoginManager when Playfab login succeeds
		/// </summary>
		/// <param name="a_loginMethod">The login method used</param>
		/// <param name="a_strEmail">A string email.</param>
		/// <param name="a_strUsername">A string username.</param>
		/// <param name="a_strPassword">A string password.</param>
		public void OnPlayFabLoginSuccess(LoginMethod a_loginMethod, string a_strEmail, string a_strUsername, string a_strPassword = "")
		{
			// a_strPassword defaults to empty for login methods that pass none. The fields are set
			// before SaveLoginFile, which reads them back through the properties.
			m_loginMethodUsed = a_loginMethod;
			
			m_strEmailAddress = a_strEmail;
			
			m_strPassword = a_strPassword;
			
			m_strUserName = a_strUsername;

			DFAnalyticsManager.SetUserName(a_strUsername);
			
			m_bIsLoggedInToPlayFab = true;

			IsLoggedInForCurrentSession = true;
			
			SaveLoginFile();
		}
		
		/// <summary>
		/// Called by the LoginManager when Facebook linking to playfab account succeeds
		/// </summary>
		public void OnFacebookLinkedSuccessfully()
		{
			m_bIsFacebookLinked = true;
			
			SaveLoginFile();
		}
		
		/// <summary>
		/// Called by the LoginManager when Google linking to playfab account succeeds
		/// </summary>
		public void OnGoogleLinkedSuccessfully()
		{
			m_bIsGoogleLinked = true;
			
			SaveLoginFile();
		}
		
		/// <summary>
		/// Logs out the user and clears the stored login data
		/// </summary>
		public void LogOutUser()
		{
			// The file is deleted before the fields are cleared. Nothing rewrites it here, so on
			// the next start LoadLoginFile finds no file and writes an empty one.
			DeleteLoginFile();
			
			m_loginMethodUsed = LoginMethod.None;
			
			m_strEmailAddress = string.Empty;
			
			m_strPassword = string.Empty;
			
			m_strUserName = string.Empty;
			
			m_sFacebookPicture = null;
			
			m_bIsGoogleLinked = false;
			
			m_bIsFacebookLinked = false;
			
			m_bIsLoggedInToPlayFab = false;

			IsLoggedInForCurrentSession = false;

			// Removes the cached profile JSON so CheckProfileDataSubmitted has nothing to resend
			// for this user.
			PlayerPrefs.DeleteKey(PROFILEDATA_TAG);
		}
		
		/// <summary>
		/// Saves the Playfab Login Data File
		/// </summary>
		private void SaveLoginFile()
		{
			BinaryFormatter bf = new BinaryFormatter ();
			
			FileStream file = File.Create (Application.persistentDataPath + LoginConfigFilePath);
			
			LoginData loginData = new LoginData();
			
			loginData.Email = EmailAddress;
			
			loginData.Password = Password;
			
			loginData.Username = UserName;
			
			loginData.IsLoggedIn = IsLoggedInToPlayFab;
			
			loginData.LoginMethodUsed = m_loginMethodUsed;
			
			loginData.IsFacebookLinked = m_bIsFacebookLinked;
			
			loginData.IsGoogleLinked = m_bIsGoogleLinked;
			
			bf.Serialize (file, loginData);
			
			file.Close ();
			
			// The login file is written on its own. This call only also writes the config file if
			// something has already marked it dirty.
			RequestToSaveFile();
		}
		
		/// <summary>
		/// Loads the Playfab Login Data File
		/// </summary>
		private void LoadLoginFile()
		{
			// When no file exists, the branch below writes one from the empty defaults set in
			// Awake, so every later start takes this branch.
			if (File.Exists (Application.persistentDataPath + LoginConfigFilePath)) 
			{
				BinaryFormatter bf = new BinaryFormatter ();
				
				using (FileStream file = File.Open (Application.persistentDataPath + LoginConfigFilePath, FileMode.Open))
				{
					LocalCopyOfLoginData = (LoginData)bf.Deserialize (file);
				}
				
				m_strEmailAddress = LocalCopyOfLoginData.Email;
				
				m_strPassword = LocalCopyOfLoginData.Password;
				
				m_strUserName = LocalCopyOfLoginData.Username;
				
				m_bIsLoggedInToPlayFab = LocalCopyOfLoginData.IsLoggedIn;
				
				m_loginMethodUsed = LocalCopyOfLoginData.LoginMethodUsed;
				
				m_bIsFacebookLinked = LocalCopyOfLoginData.IsFacebookLinked;
				
				m_bIsGoogleLinked = LocalCopyOfLoginData.IsGoogleLinked;
			} else {
				Debug.Log("LoginConfigFile doesn't exist. Creating one right now");
				
				SaveLoginFile();
			}
		}
		
		/// <summary>
		/// Deletes the Playfab Login Data File
		/// </summary>
		private void DeleteLoginFile()
		{
			if (File.Exists (Application.persistentDataPath + LoginConfigFilePath)) 
			{
				File.Delete (Application.persistentDataPath + LoginConfigFilePath);
			}
		}
		
	#endregion
	
		#region Handle instructions
		
			//Instructions variables
			private bool m_bShouldShowInstructions;
			private LoginData LocalCopyOfLoginData;
			private int m_iQuickTourCompletedCounter;
			private int m_iChampionshipMatchNumber;
			private bool m_bHasShownQuickTourThisSession;

			/// <summary>
			/// Gets or sets a value indicating whether this instance should show instructions.
			/// </summary>
			/// <value><c>true</c> if this instance should show instructions; otherwise, <c>false</c>.</value>
			public bool ShouldShowInstructions
			{
				get
				{
					return m_bShouldShowInstructions;
				} set {
					m_bShouldShowInstructions = value;
					_isDirty = true;
					RequestToSaveFile();
				}
			}

			/// <summary>
			/// Gets or sets the quick tour completed counter.
			/// </summary>
			/// <value>The quick tour completed counter.</value>
			public int QuickTourCompletedCounter
			{
				get
				{
					return m_iQuickTourCompletedCounter;
				} set {
					m_iQuickTourCompletedCounter = value;
					_isDirty = true;
					RequestToSaveFile();
				}
			}

			/// <summary>
			/// Gets or sets the championship match number.
			/// </summary>
			/// <value>The championship match number.</value>
			public int ChampionshipMatchNumber
			{
				get
				{
					return m_iChampionshipMatchNumber;
				} set {
					// This value is not saved, so it returns to 0 on every start.
					m_iChampionshipMatchNumber = value;
				}
			}

			/// <summary>
			/// Gets or sets a value indicating whether this instance has shown quick tour this session.
			/// </summary>
			/// <value><c>true</c> if this instance has shown quick tour this session; otherwise, <c>false</c>.</value>
			public bool HasShownQuickTourThisSession
			{
				get
				{
					return m_bHasShownQuickTourThisSession;
				} set {
					m_bHasShownQuickTourThisSession = value;
				}
			}

		#endregion

		private static GameConfig _instance;

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static GameConfig Instance
		{
			get
			{
				return _instance;
			}
		}
		
		/// <summary>
		/// Both tables are paired by index, one entry per tournament ID from 0 to 9. Each maximum
		/// equals the next tournament's minimum, so the ranges join without gaps. The length must
		/// stay in step with the ten entries in m_lstTournamentIncreaseValues.
		/// </summary>
		private int[] CAREER_OPPONENT_MINIMUM_STEP_VALUES = new int[10] {0,	3,	6,	9,	12,	15,	18,	22,	26,	30};
		private int[] CAREER_OPPONENT_MAXIMUM_STEP_VALUES = new int[10] {3,	6,	9,	12,	15,	18,	22,	26,	30,	35};

		#region AI/Player Information

		/// <summary>
		/// Gets or sets the current AI attributes.
		/// </summary>
		/// <value>The current AI attributes.</value>
		public Attributes CurrentAIAttributes
		{
			get
			{
				return _currentAIAttributes;
			}
			set
			{
				_currentAIAttributes = value;
				// ToString is called on the new value, so assigning null throws
				// NullReferenceException.
				Debug.Log("AI Attributes manually set to : " + _currentAIAttributes.ToString());
			}
		}
		
		/// <summary>
		/// Gets the AI attributes according to the tournament id chosen
		/// </summary>
		/// <returns>The AI attributes for current tournament.</returns>
		public Attributes GetAICareerAttributesForCurrentTournament()
		{
			// The float overload of Random.Range includes both ends. Both tables are indexed by
			// CurrentTournamentID, so it must be 0 to 9; any other value throws
			// IndexOutOfRangeException. Example: tournament 7 draws each value between 22 and 26.
			float fAccuracy = UnityEngine.Random.Range(GetMinimumValueForCurrentTournamentID(), GetMaximumValueForCurrentTournamentID());
			float fAgility = UnityEngine.Random.Range(GetMinimumValueForCurrentTournamentID(), GetMaximumValueForCurrentTournamentID());
			float fPower = UnityEngine.Random.Range(GetMinimumValueForCurrentTournamentID(), GetMaximumValueForCurrentTournamentID());

			// Each stat is the player's total stat (primary plus secondary) plus 10 plus one of
			// the random draws above. Example: a total of 30 and a draw of 24 give 64. A total of
			// 75 and a draw of 26 give 111, which the next lines cap at 90.
			float AccuracyBuffer = Instance.TotalPlayerAttributes.Accuracy + 10 + fAgility;
			float AgilityBuffer = Instance.TotalPlayerAttributes.Agility + 10 + fAccuracy;
			float PowerBuffer = Instance.TotalPlayerAttributes.Power + 10 + fPower;

			AccuracyBuffer = AccuracyBuffer > 90 ? 90 : AccuracyBuffer;
			AgilityBuffer = AgilityBuffer > 90 ? 90 : AgilityBuffer;
			PowerBuffer = PowerBuffer > 90 ? 90 : PowerBuffer;

			return new Attributes(AccuracyBuffer, AgilityBuffer, PowerBuffer);
		}

		private float GetMinimumValueForCurrentTournamentID()
		{
			return CAREER_OPPONENT_MINIMUM_STEP_VALUES[CurrentTournamentID];
		}

		private float GetMaximumValueForCurrentTournamentID()
		{
			return CAREER_OPPONENT_MAXIMUM_STEP_VALUES[CurrentTournamentID];
		}
		
		/// <summary>
		/// Gets or sets the difficulty of the upcoming match
		/// </summary>
		/// <value>The game difficulty.</value>
		public GameDifficulty CurrentGameDifficulty 
		{
			get 
			{
				return _currentGameDifficulty;
			} 
			set
			{
				_currentGameDifficulty = value;
				// Selecting a difficulty replaces any AI attributes set earlier with the shared
				// preset object. Attributes has no setters, so sharing the preset cannot change
				// it. Assign CurrentAIAttributes after this call to override it.
				switch(_currentGameDifficulty)
				{
				case GameDifficulty.Novice:
					_currentAIAttributes = _noviceAttributes;
					break;
				case GameDifficulty.Pro:
					_currentAIAttributes = _proAttributes;
					break;
				case GameDifficulty.Champ:
					_currentAIAttributes = _champAttributes;
					break;
				}
				Debug.Log("Current Difficulty Settings :: Difficulty : " + _currentGameDifficulty);
			}
		}

		
		/// <summary>
		/// Gets or sets the current sets.
		/// </summary>
		/// <value>The current sets.</value>
		public int CurrentSets 
		{
			get 
			{
				return _iCurrentSets;
			} 
			set
			{
				_iCurrentSets = value;

				Debug.Log("Current Sets set to : " + _iCurrentSets);
			}
		}

		/// <summary>
		/// Gets or sets the current points required to win a set
		/// </summary>
		/// <value>The current points.</value>
		public int CurrentPoints 
		{
			get 
			{
				return _iCurrentPoints;
			} 
			set
			{
				_iCurrentPoints = value;

				Debug.Log("Current Points set to : " + _iCurrentPoints);
			}
		}

		/// <summary>
		/// Gets or sets the game court.
		/// </summary>
		/// <value>The game court.</value>
		public CourtType GameCourtType
		{
			get
			{
				return _eGameCourtType;
			}
			set
			{
				_eGameCourtType = value;

				Debug.Log("Current Game Court set to : " + _eGameCourtType);
			}
		}
		
		/// <summary>
		/// Gets or sets the primary player attributes while setting up the player.
		/// </summary>
		/// <value>The primary player attributes.</value>
		public Attributes PrimaryPlayerAttributes
		{
			get
			{
				return _primaryPlayerAttributes;
			}
			set
			{
				_primaryPlayerAttributes = value;
				// Assigning null throws here, because ToString is called on the new value. The
				// change is only marked dirty, not saved.
				Debug.Log("Primary Player Attributes set to :: " + _primaryPlayerAttributes.ToString());
				_isDirty = true;
			}
		}
		
		/// <summary>
		/// Increases the player's primary stats according to tournament
		/// </summary>
		/// <param name="tournamentId">Tournament identifier.</param>
		public void IncreasePlayerPrimaryAttributesAccordingToTournament(int tournamentId)
		{
			// tournamentId must be a valid index into the ten-entry list. The new values are added
			// to the current primary stats. Example: with 15/15/15 and tournament 9, the result is
			// 25/25/25.
			float fAccuracy = PrimaryPlayerAttributes.Accuracy + m_lstTournamentIncreaseValues[tournamentId].Accuracy;
			float fAgility = PrimaryPlayerAttributes.Agility + m_lstTournamentIncreaseValues[tournamentId].Agility;
			float fPower = PrimaryPlayerAttributes.Power + m_lstTournamentIncreaseValues[tournamentId].Power;
			
			Attributes attributes  = new Attributes(fAccuracy, fAgility, fPower);
			// The setter marks the config dirty. It must run before RequestToSaveFile, or the save
			// request sees a clean state and writes nothing.
			PrimaryPlayerAttributes = attributes;
			
			RequestToSaveFile();
		}
		
		/// <summary>
		/// Gets or sets the secondary player attributes while setting up the match
		/// </summary>
		/// <value>The secondary player attributes.</value>
		public Attributes SecondaryPlayerAttributes
		{
			get
			{
				return _secondaryPlayerAttributes;
			}
			set
			{
				_secondaryPlayerAttributes = value;
				Debug.Log("Secondary Player Attributes set to :: " + _secondaryPlayerAttributes.ToString());
				_isDirty = true;
			}
		}
		
		/// <summary>
		/// Gets the total player attributes
		/// </summary>
		/// <value>The total player attributes.</value>
		public Attributes TotalPlayerAttributes
		{
			get
			{
				// A new object is built on every read, so changes to it are not stored. Both
				// primary and secondary attributes must be non-null; Awake sets both.
				return new Attributes(_primaryPlayerAttributes.Accuracy + _secondaryPlayerAttributes.Accuracy
				                      , _primaryPlayerAttributes.Agility + _secondaryPlayerAttributes.Agility
				                      , _primaryPlayerAttributes.Power + _secondaryPlayerAttributes.Power);
			}
		}

		#endregion

		#region GameType
		
		/// <summary>
		/// Gets or sets the game type.
		/// </summary>
		/// <value>The game type.</value>
		public GameType CurrentGameType
		{
			get
			{
				return _eCurrentGameType;
			}
			set
			{
				_eCurrentGameType = value;
				Debug.Log("Current Game Type set to : " + _eCurrentGameType);
			}
		}
		#endregion

		#region Coins

		/// <summary>
		/// Gets or sets the current coins.
		/// </summary>
		/// <value>The current coins.</value>
		public int CurrentCoins
		{
			get
			{
				return _iCurrentCoins;
			}
			private set
			{
				_iCurrentCoins = value;
				Debug.Log("Current Coins the user has : " + _iCurrentCoins);
			}
		}

		/// <summary>
		/// Increases the current coins.
		/// </summary>
		/// <param name="value">Value.</param>
		public void IncreaseCurrentCoins(int value)
		{
			// The change is only marked dirty, so callers must call RequestToSaveFile to keep it.
			CurrentCoins += value;
			_isDirty = true;
		}

		/// <summary>
		/// Decreases the current coins.
		/// </summary>
		/// <param name="value">Value.</param>
		public void DecreaseCurrentCoins(int value)
		{
			// There is no balance check here, so the caller must make sure the player has enough
			// coins.
			CurrentCoins -= value;
			_isDirty = true;
		}

		#endregion

		#region Experience

		/// <summary>
		/// Gets or sets the current experience points.
		/// </summary>
		/// <value>The current experience points.</value>
		public int CurrentExperiencePoints
		{
			get
			{
				return _iCurrentExperiencePoints;
			}
			private set
			{
				_iCurrentExperiencePoints = value;
				Debug.Log("Current Experience Points the user has : " + _iCurrentExperiencePoints);
			}
		}

		/// <summary>
		/// Increases the current experience.
		/// </summary>
		/// <param name="value">Value.</param>
		public void IncreaseCurrentExperience(int value)
		{
			CurrentExperiencePoints += value;
			_isDirty = true;
		}

		#endregion

		#region PowerUp Handlers

		/// <summary>
		/// Ons the buy item.
		/// </summary>
		/// <returns>The buy item.</returns>
		/// <param name="itemToBuy">Item to buy.</param>
		public string OnBuyItem(BuyItem itemToBuy)
		{
			// Callers get one of three strings back. "error" is returned only for a value outside
			// the three items. Coins are checked here, so the purchase handlers subtract without
			// checking again.
			switch(itemToBuy)
			{
			case BuyItem.Health:
				if(_iCurrentCoins >= HealthCost)
				{
					OnHealthPurchased();
					return "success";
				}
				return "insufficient funds";
			case BuyItem.Protection:
				if(_iCurrentCoins >= ProtectionCost)
				{
					OnProtectionPurchased();
					return "success";
				}
				return "insufficient funds";
			case BuyItem.Investment:
				if(_iCurrentCoins >= InvestmentCost)
				{
					OnInvestmentPurchased();
					return "success";
				}
				return "insufficient funds";
			}
			return "error";
		}

		#region Health Powerup

		/// <summary>
		/// Gets or sets the current health counter.
		/// </summary>
		/// <value>The current health counter.</value>
		public int CurrentHealthCounter
		{
			get
			{
				return _iCurrentHealthCounter;
			}
			set
			{
				_iCurrentHealthCounter = value;
				Debug.Log("Current Health Counter the user has : " + _iCurrentHealthCounter);
			}
		}

		/// <summary>
		/// Raises the health purchased event.
		/// </summary>
		private void OnHealthPurchased()
		{
			// The field is written directly, bypassing the CurrentCoins log. The purchase is saved
			// immediately.
			_iCurrentCoins -= HealthCost;
			_iCurrentHealthCounter ++;

			_isDirty = true;
			
			RequestToSaveFile();
		}

		/// <summary>
		/// Raises the health used event.
		/// </summary>
		public void OnHealthUsed()
		{
			DFAnalyticsManager.CustomEvent("Event_Powerups_HealthUsed");
			
			// There is no floor at zero, so callers should only use a powerup when the counter is
			// above zero.
			_iCurrentHealthCounter --;

			_isDirty = true;
			
			RequestToSaveFile();
		}
		#endregion
		
		#region Investment Powerup

		/// <summary>
		/// Gets or sets the current investment counter.
		/// </summary>
		/// <value>The current investment counter.</value>
		public int CurrentInvestmentCounter
		{
			get
			{
				return _iCurrentInvestmentCounter;
			}
			set
			{
				_iCurrentInvestmentCounter = value;
				Debug.Log("Current Investment Counter the user has : " + _iCurrentInvestmentCounter);
			}
		}
		
		/// <summary>
		/// Raises the investment purchased event.
		/// </summary>
		private void OnInvestmentPurchased()
		{
			_iCurrentCoins -= InvestmentCost;
			_iCurrentInvestmentCounter ++;
			
			_isDirty = true;
			
			RequestToSaveFile();
		}
		
		/// <summary>
		/// Raises the investment used event.
		/// </summary>
		public void OnInvestmentUsed()
		{
			DFAnalyticsManager.CustomEvent("Event_Powerups_InvestmentUsed");
			
			_iCurrentInvestmentCounter --;
			
			_isDirty = true;
			
			RequestToSaveFile();
		}
		#endregion
		
		#region Protection Powerup

		/// <summary>
		/// Gets or sets the current protection counter.
		/// </summary>
		/// <value>The current protection counter.</value>
		public int CurrentProtectionCounter
		{
			get
			{
				return _iCurrentProtectionCounter;
			}
			set
			{
				_iCurrentProtectionCounter = value;
				Debug.Log("Current Protection Counter the user has : " + _iCurrentProtectionCounter);
			}
		}

		/// <summary>
		/// Raises the protection purchased event.
		/// </summary>
		private void OnProtectionPurchased()
		{
			_iCurrentCoins -= ProtectionCost;
			_iCurrentProtectionCounter ++;
			
			_isDirty = true;
			
			RequestToSaveFile();	
		}
		
		/// <summary>
		/// Raises the protection used event.
		/// </summary>
		public void OnProtectionUsed()
		{
			DFAnalyticsManager.CustomEvent("Event_Powerups_ProtectionUsed");
			
			_iCurrentProtectionCounter --;

			_isDirty = true;
			
			RequestToSaveFile();	
		}
		#endregion
		
		#endregion

		#region New Physical Attribute Structure

		/// <summary>
		/// Gets or sets the current player's physical attributes.
		/// </summary>
		/// <value>The current player physical attributes.</value>
		public PhysicalAttribute CurrentPlayerPhysicalAttributes
		{
			get
			{
				return _currentPlayerPhysicalAttributes;
			}
			set
			{
				_currentPlayerPhysicalAttributes = value;
				// ToString is called on the new value, so it must not be null. The change is only
				// marked dirty, not saved.
				Debug.Log("Setting Current Player Physical Attributes to :: " + _currentPlayerPhysicalAttributes.ToString());
				_isDirty = true;
			}
		}

		/// <summary>
		/// Gets or sets the current player quick match physical attributes.
		/// </summary>
		/// <value>The current player quick match physical attributes.</value>
		public PhysicalAttribute CurrentPlayerQuickMatchPhysicalAttributes
		{
			get
			{
				return _currentPlayerQuickMatchPhysicalAttributes;
			}
			set
			{
				_currentPlayerQuickMatchPhysicalAttributes = value;
			}
		}

		/// <summary>
		/// Gets or sets the AI physical attributes.
		/// </summary>
		/// <value>The AI physical attribute.</value>
		public PhysicalAttribute CurrentAIPhysicalAttribute
		{
			get
			{
				return _currentAIPhysicalAttribute;
			}
			set
			{
				_currentAIPhysicalAttribute = value;
			}
		}

		/// <summary>
		/// Gets or sets the current quick match opponent item.
		/// </summary>
		/// <value>The current quick match opponent item.</value>
		public QuickMatchOpponentItem CurrentQuickMatchOpponentItem
		{
			get
			{
				return _currentQuickMatchOpponentItem;
			}
			set
			{
				_currentQuickMatchOpponentItem = value;
				// Setting an opponent also replaces the AI look and the AI attributes, overriding
				// any difficulty preset chosen earlier.
				SetAIPhysicalAttributesByType(_currentQuickMatchOpponentItem);
			}
		}

		/// <summary>
		/// Gets or sets the current quick match opponent number.
		/// </summary>
		/// <value>The current quick match opponent number.</value>
		public int CurrentQuickMatchOpponentNumber
		{
			get
			{
				return _iCurrentQuickMatchOpponentNumber;
			}
			set
			{
				_iCurrentQuickMatchOpponentNumber = value;
			}
		}

		/// <summary>
		/// Sets the AI physical attributes by type.
		/// </summary>
		/// <param name="a_quickMatchOpponent">A_quick match opponent.</param>
		private void SetAIPhysicalAttributesByType(QuickMatchOpponentItem a_quickMatchOpponent)
		{
			_currentAIPhysicalAttribute = a_quickMatchOpponent.PhysicalAttributes;

			CurrentAIAttributes = a_quickMatchOpponent.Attributes;
		}
		
		#endregion
		
		#region Audio Settings

		/// <summary>
		/// Gets or sets a value indicating whether this instance is music on.
		/// </summary>
		/// <value><c>true</c> if this instance is music on; otherwise, <c>false</c>.</value>
		public bool IsMusicOn
		{
			get
			{
				return _bIsMusicOn;
			}
			set
			{
				_bIsMusicOn = value;
				Debug.Log("Music set to  : " + _bIsMusicOn);
				_isDirty = true;
				// AudioManager must exist whenever this setter runs. LoadFile writes the field
				// directly, so a load does not call AudioManager. The change is only marked dirty.
				if(!_bIsMusicOn)
				{
					AudioManager.Instance.OnMusicSwitchedOff();
				}
				else
				{
					AudioManager.Instance.OnMusicSwitchedOn();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is SF x on.
		/// </summary>
		/// <value><c>true</c> if this instance is SF x on; otherwise, <c>false</c>.</value>
		public bool IsSFXOn
		{
			get
			{
				return _bIsSFXOn;
			}
			set
			{
				_bIsSFXOn = value;
				Debug.Log("SFX set to  : " + _bIsSFXOn);
				_isDirty = true;
				if(!_bIsSFXOn)
				{
					AudioManager.Instance.OnSFXSwitchedOff();
				}
				else
				{
					AudioManager.Instance.OnSFXSwitchedOn();
				}
			}
		}

		#endregion

		#region Player Stats

		/// <summary>
		/// Gets the player gameplay stats.
		/// </summary>
		/// <value>The player gameplay stats.</value>
		public GameplayStats PlayerGameplayStats
		{
			get
			{
				return _playerGameplayStats;
			}
			private set
			{
				_playerGameplayStats = value;
				_isDirty = true;
				Debug.Log("PlayerGameplayStats set to : " + _playerGameplayStats.ToString());
			}
		}

		/// <summary>
		/// Adds the old and new stats after every gameplay and stores it
		/// </summary>
		/// <param name="stats">Stats.</param>
		public void AddStats(GameplayStats stats)
		{
			// GameplayStats is a struct, so PlayerStats is a copy of the saved totals. The
			// additions below do nothing to the stored value until the copy is assigned back
			// through PlayerGameplayStats at the end. Dropping that assignment would silently lose
			// every match's stats.
			GameplayStats PlayerStats = _playerGameplayStats;

			Debug.Log("Adding Stats :: Old Stats : " + PlayerStats);

			PlayerStats.iWins += stats.iWins;
			PlayerStats.iLosses += stats.iLosses;
			PlayerStats.iProtectionCount += stats.iProtectionCount;
			PlayerStats.iSmashCount += stats.iSmashCount;
			PlayerStats.iBackhandCount += stats.iBackhandCount;
			PlayerStats.iForehandCount += stats.iForehandCount;
			PlayerStats.iLoftCount += stats.iLoftCount;
			PlayerStats.iNetCount += stats.iNetCount;
			PlayerStats.iOutCount += stats.iOutCount;
			PlayerStats.iVeryEarlyCount += stats.iVeryEarlyCount;
			PlayerStats.iEarlyCount += stats.iEarlyCount;
			PlayerStats.iGoodCount += stats.iGoodCount;
			PlayerStats.iLateCount += stats.iLateCount;
			PlayerStats.iVeryLateCount += stats.iVeryLateCount;
			PlayerStats.iMissCount += stats.iMissCount;
			PlayerStats.iHealthCount += stats.iHealthCount;
			PlayerStats.iInvestmentCount += stats.iInvestmentCount;

			Debug.Log("Adding Stats :: New Stats : " + PlayerStats);

			PlayerGameplayStats = PlayerStats;
			_isDirty = true;
		}
		#endregion

		#region Did the player Player Win the last game
		/// <summary>
		/// Gets or sets a value indicating whether the player won the last match
		/// </summary>
		/// <value><c>true</c> if did player win the last match; otherwise, <c>false</c>.</value>
		public bool DidPlayerWinLastMatch
		{
			get
			{
				return _bDidPlayerWinLastMatch;
			} set {
				_bDidPlayerWinLastMatch = value;
				Debug.Log("DidPlayerWinLastMatch changed to : " + _bDidPlayerWinLastMatch);
			}
		}
		#endregion

		#region CareerID
		/// <summary>
		/// Gets or sets the current tournament ID for career mode
		/// </summary>
		/// <value>The current tournament I.</value>
		public int CurrentTournamentID
		{
			get
			{
				return _iCurrentTournamentID;
			} set {
				_iCurrentTournamentID = value;
				Debug.Log("CurrentTournamentID set to : " + _iCurrentTournamentID);
			}
		}

		/// <summary>
		/// Gets or sets the name of the current tournament.
		/// </summary>
		/// <value>The name of the current tournament.</value>
		public string CurrentTournamentName
		{
			get
			{
				return m_strCurrentTournamentName;
			} set {
				m_strCurrentTournamentName = value;
			}
		}

		#endregion

		#region Challenge Dominate Status
		/// <summary>
		/// Gets or sets a value indicating whether the player dominated the challenge match
		/// </summary>
		/// <value><c>true</c> if did dominate challenge match; otherwise, <c>false</c>.</value>
		public bool DidDominateChallengeMatch
		{
			get
			{
				return m_bDidDominateChallengeMatch;
			} set {
				m_bDidDominateChallengeMatch = value;
			}
		}
		#endregion

		#region Data file for config file
		
		/// <summary>
		/// Saves the config file.
		/// </summary>
		private void SaveFile()
		{
			BinaryFormatter bf = new BinaryFormatter ();
			
			// File.Create replaces any existing file. BinaryFormatter stores GameConfigSaveFile by
			// type and field name, so renaming or removing its fields affects how files written
			// earlier are read.
			FileStream file = File.Create (Application.persistentDataPath + GameConfigFilePath);
			
			GameConfigSaveFile savedPlayerData = new GameConfigSaveFile ();
			
			savedPlayerData.IsMusicOn = IsMusicOn;
			
			savedPlayerData.IsSFXOn = IsSFXOn;
			
			// These reads dereference the attribute objects, so every Attributes and
			// PhysicalAttribute field must be non-null before any save. Awake sets them all before
			// loading.
			savedPlayerData.PrimaryPlayerAccuracy = PrimaryPlayerAttributes.Accuracy;
			savedPlayerData.PrimaryPlayerAgility = PrimaryPlayerAttributes.Agility;
			savedPlayerData.PrimaryPlayerPower = PrimaryPlayerAttributes.Power;
			
			savedPlayerData.SecondaryPlayerAccuracy = SecondaryPlayerAttributes.Accuracy;
			savedPlayerData.SecondaryPlayerAgility = SecondaryPlayerAttributes.Agility;
			savedPlayerData.SecondaryPlayerPower = SecondaryPlayerAttributes.Power;
			
			savedPlayerData.Coins = CurrentCoins;
			savedPlayerData.Experience = CurrentExperiencePoints;
			
			savedPlayerData.ProtectionCount = CurrentProtectionCounter;
			savedPlayerData.HealthCount = CurrentHealthCounter;
			savedPlayerData.PlayerGameplayStats = PlayerGameplayStats;
			
			savedPlayerData.InvestmentCount = CurrentInvestmentCounter;

			savedPlayerData.Gender = CurrentPlayerPhysicalAttributes.CurrentGender;
			savedPlayerData.Outfit = CurrentPlayerPhysicalAttributes.CurrentOutfit;
			savedPlayerData.Racquet = CurrentPlayerPhysicalAttributes.CurrentRacket;
			savedPlayerData.Shoes = CurrentPlayerPhysicalAttributes.CurrentShoes;
			savedPlayerData.SkinColor = CurrentPlayerPhysicalAttributes.CurrentSkinColor;

			savedPlayerData.Challenge1UnlockedCounter = Challenge1UnlockedCounter;
			savedPlayerData.Challenge2UnlockedCounter = Challenge2UnlockedCounter;
			savedPlayerData.Challenge3UnlockedCounter = Challenge3UnlockedCounter;

			savedPlayerData.ShouldShowInstructions = ShouldShowInstructions;
			savedPlayerData.QuickTourCompletedCounter = QuickTourCompletedCounter;

			savedPlayerData.OnFBLikeComplete = OnFBLikeComplete;
			savedPlayerData.OnTwitterFollowComplete = OnTwitterFollowComplete;
			savedPlayerData.OnGooglePlusOneComplete = OnGooglePlusOneComplete;
			savedPlayerData.OnRateUsComplete = OnRateUsComplete;

			savedPlayerData.TriviaTimeLeft = m_dtTriviaTimeLeft;

			savedPlayerData.PlanYourGoalLeft = m_dtPlanYourGoalLeft;

			savedPlayerData.SignedUpOnce = SignedUpOnce;
			
			bf.Serialize (file, savedPlayerData);
			
			file.Close ();
			
			// The flag is cleared only after the file has been written, so a throw during
			// serialisation leaves the change pending.
			_isDirty = false;
		}
		/// <summary>
		/// The local copy of config data.
		/// </summary>
		private GameConfigSaveFile LocalCopyOfConfigData;

		/// <summary>
		/// Loads the file.
		/// </summary>
		private void LoadFile()
		{
			if (File.Exists (Application.persistentDataPath + GameConfigFilePath)) 
			{
				BinaryFormatter bf = new BinaryFormatter ();
				
				using (FileStream file = File.Open (Application.persistentDataPath + GameConfigFilePath, FileMode.Open))
				{
					LocalCopyOfConfigData = (GameConfigSaveFile)bf.Deserialize (file);
				}
				
				_bIsMusicOn = LocalCopyOfConfigData.IsMusicOn;
				
				_bIsSFXOn = LocalCopyOfConfigData.IsSFXOn;
				
				// Fields are assigned directly rather than through the properties. This means a
				// load does not log, does not mark the config dirty and does not call
				// AudioManager.
				_primaryPlayerAttributes = new Attributes(LocalCopyOfConfigData.PrimaryPlayerAccuracy, LocalCopyOfConfigData.PrimaryPlayerAgility, LocalCopyOfConfigData.PrimaryPlayerPower);
				
				_secondaryPlayerAttributes = new Attributes(LocalCopyOfConfigData.SecondaryPlayerAccuracy, LocalCopyOfConfigData.SecondaryPlayerAgility, LocalCopyOfConfigData.SecondaryPlayerPower);
				
				_iCurrentCoins = LocalCopyOfConfigData.Coins;
				
				_iCurrentExperiencePoints = LocalCopyOfConfigData.Experience;

				_iCurrentHealthCounter = LocalCopyOfConfigData.HealthCount;
				
				_iCurrentProtectionCounter = LocalCopyOfConfigData.ProtectionCount;
				
				_playerGameplayStats = LocalCopyOfConfigData.PlayerGameplayStats;
				
				_iCurrentInvestmentCounter = LocalCopyOfConfigData.InvestmentCount;
				
				// Only the main player's look is stored. The quick-match and AI looks return to
				// the Awake defaults on every start.
				_currentPlayerPhysicalAttributes = new PhysicalAttribute(LocalCopyOfConfigData.Gender, LocalCopyOfConfigData.Outfit, LocalCopyOfConfigData.Racquet, LocalCopyOfConfigData.Shoes, LocalCopyOfConfigData.SkinColor);

				m_iChallenge1UnlockedCounter = LocalCopyOfConfigData.Challenge1UnlockedCounter;
				m_iChallenge2UnlockedCounter = LocalCopyOfConfigData.Challenge2UnlockedCounter;
				m_iChallenge3UnlockedCounter = LocalCopyOfConfigData.Challenge3UnlockedCounter;

				m_bShouldShowInstructions = LocalCopyOfConfigData.ShouldShowInstructions;
				m_iQuickTourCompletedCounter = LocalCopyOfConfigData.QuickTourCompletedCounter;

				m_bOnFBLikeComplete = LocalCopyOfConfigData.OnFBLikeComplete;
				m_bOnTwitterFollowComplete = LocalCopyOfConfigData.OnTwitterFollowComplete;
				m_bOnGooglePlusOneComplete = LocalCopyOfConfigData.OnGooglePlusOneComplete;
				m_bOnRateUsComplete = LocalCopyOfConfigData.OnRateUsComplete;
				m_dtTriviaTimeLeft = LocalCopyOfConfigData.TriviaTimeLeft;
				m_dtPlanYourGoalLeft = LocalCopyOfConfigData.PlanYourGoalLeft;

				m_bSignedUpOnce = LocalCopyOfConfigData.SignedUpOnce;
			} else {
				Debug.Log("GameConfigSaveFile doesn't exist. Creating one right now");
				
				SaveFile ();
			}
		}
		
		/// <summary>
		/// Deletes the file.
		/// </summary>
		private void DeleteFile()
		{
			// File.Delete does not throw when the file is missing.
			File.Delete (Application.persistentDataPath + GameConfigFilePath);
		}

		#endregion

		/// <summary>
		/// Updates the player physical attribute by type and ID.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="itemName">Item name.</param>
		public void UpdatePlayerPhysicalAttributeByTypeAndID(ShopItem.Type type, string itemName)
		{
			// Starts from the current values so that only the slot for this item type changes.
			// Gender and skin colour are never changed here.
			GameConfig.ShoeTypes Shoes = CurrentPlayerPhysicalAttributes.CurrentShoes;
			GameConfig.AvatarGender Gender = CurrentPlayerPhysicalAttributes.CurrentGender;
			GameConfig.OutfitTypes Outfit = CurrentPlayerPhysicalAttributes.CurrentOutfit;
			GameConfig.RaquetTypes Racket = CurrentPlayerPhysicalAttributes.CurrentRacket;
			GameConfig.SkinColor SkinColor = CurrentPlayerPhysicalAttributes.CurrentSkinColor;

			switch(type)
			{
			case ShopItem.Type.Shoe:
				{
					// Any name not listed falls through to the fifth item.
					if(itemName == "Shoes 1")
						Shoes = GameConfig.ShoeTypes.Shoes1;
					else if(itemName == "Shoes 2")
						Shoes = GameConfig.ShoeTypes.Shoes2;
					else if(itemName == "Shoes 3")
						Shoes = GameConfig.ShoeTypes.Shoes3;
					else if(itemName == "Shoes 4")
						Shoes = GameConfig.ShoeTypes.Shoes4;
					else
						Shoes = GameConfig.ShoeTypes.Shoes5;
				}
				break;
			case ShopItem.Type.Racquet:
				{
					if(itemName == "Racquet 1")
						Racket = GameConfig.RaquetTypes.Raquet1;
					else if(itemName == "Racquet 2")
						Racket = GameConfig.RaquetTypes.Racquet2;
					else if(itemName == "Racquet 3")
						Racket = GameConfig.RaquetTypes.Racquet3;
					else if(itemName == "Racquet 4")
						Racket = GameConfig.RaquetTypes.Racquet4;
					else
						Racket = GameConfig.RaquetTypes.Racquet5;
				}
				break;
			case ShopItem.Type.Outfit:
				{
					if(itemName == "Outfit 1")
						Outfit = GameConfig.OutfitTypes.Outfit1;
					else if(itemName == "Outfit 2")
						Outfit = GameConfig.OutfitTypes.Outfit2;
					else if(itemName == "Outfit 3")
						Outfit = GameConfig.OutfitTypes.Outfit3;
					else if(itemName == "Outfit 4")
						Outfit = GameConfig.OutfitTypes.Outfit4;
					else
						Outfit = GameConfig.OutfitTypes.Outfit5;
				}
				break;
			}
			
			// A new object is built because PhysicalAttribute has no setters. The property marks
			// the config dirty but does not save.
			CurrentPlayerPhysicalAttributes = new PhysicalAttribute(Gender, Outfit, Racket, Shoes, SkinColor);
		}

		#region Server File Stuff

		/// <summary>
		/// The server data.
		/// </summary>
		private ServerData _iServerData;
		/// <summary>
		/// The youtube URL.
		/// </summary>
		private int mYoutubeUrlNum = 0;
		/// <summary>
		/// The facebook URL.
		/// </summary>
		private int mFacebookUrlNum = 0;
		/// <summary>
		/// The twitter URL.
		/// </summary>
		private int mTwitterUrlNum = 0;
		/// <summary>
		/// The google plus URL.
		/// </summary>
		private int mGooglePlusUrlNum = 0;
		
		/// <summary>
		/// Gets the youtube URL.
		/// </summary>
		/// <value>The youtube URL.</value>
		public string YoutubeUrl
		{
			get{
				// Each read returns the next entry and then wraps to the first, so repeated reads
				// rotate through the list. Example: with three entries, reads return indexes 0, 1,
				// 2, 0. The list must hold at least one entry, because index 0 is read even after
				// the reset.
				if(mYoutubeUrlNum >= _iServerData.urlList.Length)
				{
					mYoutubeUrlNum = 0;
				}
				return _iServerData.urlList[mYoutubeUrlNum ++];
			}
		}
		
		/// <summary>
		/// Gets the facebook URL.
		/// </summary>
		/// <value>The facebook URL.</value>
		public string FacebookUrl
		{
			get
			{
				if(mFacebookUrlNum >= _iServerData.FacebookList.Length)
				{
					mFacebookUrlNum = 0;
				}
				return _iServerData.FacebookList[mFacebookUrlNum ++];
			}
		}
		
		/// <summary>
		/// Gets the twitter URL.
		/// </summary>
		/// <value>The twitter URL.</value>
		public string TwitterUrl
		{
			get
			{
				if(mTwitterUrlNum >= _iServerData.TwitterList.Length)
				{
					mTwitterUrlNum = 0;
				}
				return _iServerData.TwitterList[mTwitterUrlNum ++];
			}
		}
		
		/// <summary>
		/// Gets the google plus URL.
		/// </summary>
		/// <value>The google plus URL.</value>
		public string GooglePlusUrl
		{
			get
			{
				if(mGooglePlusUrlNum >= _iServerData.GooglePlusList.Length)
				{
					mGooglePlusUrlNum = 0;
				}
				return _iServerData.GooglePlusList[mGooglePlusUrlNum ++];
			}
		}
		
		/// <summary>
		/// Gets or sets the notification list.
		/// </summary>
		/// <value>The notification list.</value>
		public NotificationData[] NotificationList
		{
			get{
				return _iServerData.NotificationList;
			}
			set{
				_iServerData.NotificationList = value;
			}
		}
		
		/// <summary>
		/// JsonUtility needs [Serializable] and public fields. Field names must match the JSON
		/// keys.
		/// </summary>
		[System.Serializable]
		public class NotificationData
		{
			public string Title;
			public string Message;
			public bool IsRead;
			public long Time;
		}
		
		[System.Serializable]
		private class ServerData
		{
			public string[] urlList;
			public NotificationData[] NotificationList;
			public string[] FacebookList;
			public string[] TwitterList;
			public string[] GooglePlusList;
		}
		
		/// <summary>
		/// Loads the links from server.
		/// </summary>
		/// <returns>The links from server.</returns>
		public IEnumerator LoadLinksFromServer()
		{
			WWW request = new WWW("https://game-links.example/.json");
			
			yield return request;

			// If the download fails, the last cached copy in prefs is used, or the built-in
			// one-entry lists if nothing is cached. On success the raw JSON is cached before
			// parsing, so the next offline start gets this data.
			if(request.error != null)
			{
				Debug.Log("request error: " + request.error);
				LoadServerDataFromPrefs();
			}
			else
			{
				string data = request.text;
				Debug.Log("request success");
				Debug.Log("returned data" + data);
				
				PlayerPrefs.SetString(SERVER_TAG, data);
				
				// JsonUtility matches JSON keys to ServerData field names exactly, so renaming a
				// field stops it from being filled.
				_iServerData = JsonUtility.FromJson<ServerData>(data);
			}
		}
		
		/// <summary>
		/// The SERVE r_ TAG.
		/// </summary>
		public const string SERVER_TAG = "ServerData";
		/// <summary>
		/// Loads the server data from preferences.
		/// </summary>
		void LoadServerDataFromPrefs()
		{
			string prefsData = PlayerPrefs.GetString(SERVER_TAG);
			
			// PlayerPrefs.GetString returns an empty string when the key is missing. The fallback
			// gives every list one entry so the rotating URL getters always have something to
			// return.
			if(prefsData == null || prefsData.Equals(string.Empty))
			{
				_iServerData = new ServerData();
				_iServerData.urlList = new string[1]{"https://www.youtube.com/watch?v=DH2gYB2GdD4"};
				_iServerData.NotificationList = new NotificationData[0];
				_iServerData.FacebookList = new string[1]{"https://www.facebook.com/facebook"};
				_iServerData.TwitterList = new string[1]{"https://twitter.com/twitter"};
				_iServerData.GooglePlusList = new string[1]{"https://plus.google.com/+google"};
			}
			else
			{
				_iServerData = JsonUtility.FromJson<ServerData>(prefsData);
			}
		}
		
		/// <summary>
		/// Saves the server data.
		/// </summary>
		public void SaveServerData()
		{
			// Writes the in-memory data, including any changes to NotificationList, under the same
			// key. The next successful download overwrites it.
			string jsonString = JsonUtility.ToJson(_iServerData);
			
			PlayerPrefs.SetString(SERVER_TAG, jsonString);
		}
		
		#endregion

		#region ProfileData Stuff

		/// <summary>
		/// The PROFILEDATA t at.
		/// </summary>
		public const string PROFILEDATA_TAG = "ProfileData";
		/// <summary>
		/// The PROFILEDATA_ has submitted t at.
		/// </summary>
		public const string PROFILEDATA_HAS_SUBMITTED_TAG = "ProfileData_HasSubmitted";

		/// <summary>
		/// Requests the post profile data.
		/// </summary>
		/// <param name="a_profileData">A_profile data.</param>
		public void RequestPostProfileData(ProfileData a_profileData)
		{
			StartCoroutine(PostProfileData(a_profileData));
		}
		
		/// <summary>
		/// Posts the profile data.
		/// </summary>
		/// <returns>The profile data.</returns>
		/// <param name="pData">P data.</param>
		IEnumerator PostProfileData(ProfileData pData)
		{
			string postProfileURL = "https://profile-service.example/IntegrationService/IntegrationService.svc/updateInfoDetails";
			
			pData.profileData.Platform = "Android";
			pData.profileData.Device = SystemInfo.deviceModel;
			
			string jsonString = JsonUtility.ToJson(pData);
			
			// The profile is cached before posting. PROFILEDATA_HAS_SUBMITTED_TAG is set only on
			// success, so a failed post is retried on the next start by CheckProfileDataSubmitted.
			PlayerPrefs.SetString(PROFILEDATA_TAG, jsonString);
			
			UTF8Encoding encoding = new UTF8Encoding();
			Dictionary<string,string> postHeader = new Dictionary<string,string>();
			postHeader.Add("Content-Type", "application/json");
			// Post the URL to the site and create a download object to get the result.
			WWW request = new WWW(postProfileURL, encoding.GetBytes(jsonString), postHeader);
			
			Debug.Log("GameConfig :: PostProfileData :: Sending data");
			
			yield return request;
			
			if(request.error != null)
			{
				Debug.Log("request error: " + request.error);
				
				// Unity's bool conversion treats a destroyed handler as false, so no callback is
				// made when no profile screen is present.
				if(ProfileHandler.Instance)
				{
					ProfileHandler.Instance.OnPostProfileDataFailed();
				}
			}
			else
			{
				string data = request.text;
				Debug.Log("request success");
				Debug.Log("returned data" + data);
				
				if(ProfileHandler.Instance)
				{
					ProfileHandler.Instance.OnPostProfileDataSuccess();
				}
				
				PlayerPrefs.SetInt(PROFILEDATA_HAS_SUBMITTED_TAG, 1);
			}
		}
		
		/// <summary>
		/// Checks if profile data was submitted properly.
		/// </summary>
		void CheckProfileDataSubmitted()
		{
			string prefsData = PlayerPrefs.GetString(PROFILEDATA_TAG);
			
			// GetInt returns 0 when the key was never set, so a cached profile counts as unsent
			// until a post succeeds.
			if(!string.IsNullOrEmpty(prefsData) && PlayerPrefs.GetInt(PROFILEDATA_HAS_SUBMITTED_TAG) == 0)
			{
				ProfileData profileData = JsonUtility.FromJson<ProfileData>(prefsData);
				
				RequestPostProfileData(profileData);
			}
		}

		/// <summary>
		/// The sub profile data model.
		/// </summary>
		[System.Serializable]
		public class SubProfileData
		{
			/// <summary>
			/// JsonUtility uses these field names as the JSON keys in the posted body, so renaming
			/// a field changes what the server receives.
			/// </summary>
			public string Age;
			public string Email;
			public string Date;
			public string Gender;
			public string Mobile;
			public string UserName;
			public string Pincode;
			public string Country;
			public string SignUP;
			public string Platform;
			public string Device;
		}
		
		/// <summary>
		/// The profile data model.
		/// </summary>
		[System.Serializable]
		public class ProfileData
		{
			public SubProfileData profileData;
			public string PlayFabId;
		}

		#endregion

		#region Ad Counters

		/// <summary>
		/// The ads counters.
		/// </summary>
		private int m_iAdsQuickMatchCounter;
		
		/// <summary>
		/// Gets or sets the ads quick match counter.
		/// </summary>
		/// <value>The ads quick match counter.</value>
		public int AdsQuickMatchCounter
		{
			get
			{
				return m_iAdsQuickMatchCounter;
			}
			set
			{
				m_iAdsQuickMatchCounter = value;
				
				// The ad is shown each time the counter reaches 2, and then the counter resets.
				// Example: setting it to 1 does nothing; setting it to 2 shows the ad and returns
				// it to 0.
				if (m_iAdsQuickMatchCounter >= 2)
				{
					RewardedAds.instance.ShowVideoAd(VideoAdSource.QuickMatch);
					m_iAdsQuickMatchCounter = 0;
				}
			}
		}
		
		private int m_iAdsChampionshipCounter;
		/// <summary>
		/// Gets or sets the ads championship counter.
		/// </summary>
		/// <value>The ads championship counter.</value>
		public int AdsChampionshipCounter
		{
			get 
			{
				return m_iAdsChampionshipCounter;
			} 
			set 
			{
				m_iAdsChampionshipCounter = value;
				
				// The same rule as the quick match counter applies, but an interstitial is shown
				// instead of a video.
				if (m_iAdsChampionshipCounter >= 2)
				{
					RewardedAds.instance.ShowStaticInterstitialAd ();
					m_iAdsChampionshipCounter = 0;
				}
			}
		}
		
		private int m_iAdsChallengeCounter;
		/// <summary>
		/// Gets or sets the ads challenge counter.
		/// </summary>
		/// <value>The ads challenge counter.</value>
		public int AdsChallengeCounter
		{
			get 
			{
				return m_iAdsChallengeCounter;
			} 
			set 
			{
				m_iAdsChallengeCounter = value;
				
				if (m_iAdsChallengeCounter >= 2)
				{
					RewardedAds.instance.ShowVideoAd(VideoAdSource.Challenge);
					m_iAdsChallengeCounter = 0;
				}
			}
		}
		
		private int m_iAdsChallengeLostCounter;
		/// <summary>
		/// Gets or sets the ads challenge lost counter.
		/// </summary>
		/// <value>The ads challenge lost counter.</value>
		public int AdsChallengeLostCounter
		{
			get 
			{
				return m_iAdsChallengeLostCounter;
			} 
			set 
			{
				// Unlike the other ad counters, this one triggers nothing when it is set.
				m_iAdsChallengeLostCounter = value;
			}
		}

		/// <summary>
		/// Shows the ad after championship won
		/// </summary>
		public void OnAdsChampionshipWon()
		{
			RewardedAds.instance.ShowStaticInterstitialAd();
		}
		
		#endregion

		#region Referral link handling
		
		private bool m_bNextPressed = false;
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is next pressed.
		/// </summary>
		/// <value><c>true</c> if this instance is next pressed; otherwise, <c>false</c>.</value>
		public bool NextPressed
		{
			get 
			{
				return m_bNextPressed;
			} 
			set
			{
				m_bNextPressed = value;
			}
		}
		
		private bool m_bShouldChangeQuickMatchOpponent = false;
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance should change quick match opponent.
		/// </summary>
		/// <value><c>true</c> if this instance should change quick match opponent; otherwise, <c>false</c>.</value>
		public bool ShouldChangeQuickMatchOpponent
		{
			get 
			{
				return m_bShouldChangeQuickMatchOpponent;
			} 
			set
			{
				m_bShouldChangeQuickMatchOpponent = value;
			}
		}
		
		private bool m_bOnFBLikeComplete = false;
		/// <summary>
		/// Gets or sets a value indicating whether this instance is on FB like complete.
		/// </summary>
		/// <value><c>true</c> if this instance is on FB like complete; otherwise, <c>false</c>.</value>
		public bool OnFBLikeComplete
		{
			get
			{
				return m_bOnFBLikeComplete;
			}
			set
			{
				m_bOnFBLikeComplete = value;
				_isDirty = true;
				RequestToSaveFile();
			}
		}
		
		private bool m_bOnTwitterFollowComplete = false;
		/// <summary>
		/// Gets or sets a value indicating whether this instance is on twitter follow complete.
		/// </summary>
		/// <value><c>true</c> if this instance is on twitter follow complete; otherwise, <c>false</c>.</value>
		public bool OnTwitterFollowComplete
		{
			get
			{
				return m_bOnTwitterFollowComplete;
			}
			set
			{
				m_bOnTwitterFollowComplete = value;
				_isDirty = true;
				RequestToSaveFile();
			}
		}
		
		private bool m_bOnGooglePlusOneComplete = false;
		/// <summary>
		/// Gets or sets a value indicating whether this instance is on google plus one complete.
		/// </summary>
		/// <value><c>true</c> if this instance is on google plus one complete; otherwise, <c>false</c>.</value>
		public bool OnGooglePlusOneComplete
		{
			get
			{
				return m_bOnGooglePlusOneComplete;
			}
			set
			{
				m_bOnGooglePlusOneComplete = value;
				_isDirty = true;
				RequestToSaveFile();
			}
		}
		
		private bool m_bOnRateUsComplete = false;
		/// <summary>
		/// Gets or sets a value indicating whether this instance is on rate us complete.
		/// </summary>
		/// <value><c>true</c> if this instance is on rate us complete; otherwise, <c>false</c>.</value>
		public bool OnRateUsComplete
		{
			get
			{
				return m_bOnRateUsComplete;
			}
			set
			{
				m_bOnRateUsComplete = value;
				_isDirty = true;
				RequestToSaveFile();
			}
		}
		
		private DateTime m_dtTriviaTimeLeft;
		private bool m_bIsTriviaActive;
		/// <summary>
		/// Gets a value indicating whether this instance is trivia active.
		/// </summary>
		/// <value><c>true</c> if this instance is trivia active; otherwise, <c>false</c>.</value>
		public bool IsTriviaActive
		{
			get
			{
				// This is true once the stored time has passed. The field defaults to
				// DateTime.MinValue, so trivia is active on the first run. Times are local rather
				// than UTC.
				return DateTime.Now > m_dtTriviaTimeLeft;
			}
		}
		
		/// <summary>
		/// Ons the trivia clicked for day.
		/// </summary>
		public void OnTriviaClickedForDay()
		{
			// Blocks trivia for 24 hours from now and saves at once so the block survives a
			// restart.
			m_dtTriviaTimeLeft = DateTime.Now.AddDays(1);
			_isDirty = true;
			RequestToSaveFile();
		}
		
		private DateTime m_dtPlanYourGoalLeft;
		private bool m_bIsPlanYourGoalActive;
		/// <summary>
		/// Gets a value indicating whether this instance is plan your goal active.
		/// </summary>
		/// <value><c>true</c> if this instance is plan your goal active; otherwise, <c>false</c>.</value>
		public bool IsPlanYourGoalActive
		{
			get
			{
				return DateTime.Now > m_dtPlanYourGoalLeft;
			}
		}
		
		/// <summary>
		/// Ons the plan your goal clicked for day.
		/// </summary>
		public void OnPlanYourGoalClickedForDay()
		{
			// Blocks this feature for 24 hours from now and saves at once, in the same way as
			// trivia.
			m_dtPlanYourGoalLeft = DateTime.Now.AddDays(1);
			_isDirty = true;
			RequestToSaveFile();
		}
		
		private bool m_bIsFirstTimeGameOpened;
		/// <summary>
		/// Gets or sets a value indicating whether this instance is first time game opened.
		/// </summary>
		/// <value><c>true</c> if this instance is first time game opened; otherwise, <c>false</c>.</value>
		public bool IsFirstTimeGameOpened
		{
			get
			{
				return m_bIsFirstTimeGameOpened;
			}
			set
			{
				m_bIsFirstTimeGameOpened = value;
			}
		}

		#endregion

		void Awake()
		{
			// Keeps one GameConfig across scene loads. A second copy destroys itself and returns
			// before any initialisation, so it cannot reset or reload the state held by the first.
			if (_instance == null)
			{
				_instance = this;
			}
			else if (_instance != this)
			{
				Destroy(this.gameObject);
				return;
			}
			DontDestroyOnLoad(this.gameObject);

			// Stops the device screen from dimming while the game runs.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			//Init Game for first time if config file doesn't exist
			_playerGameplayStats = new GameplayStats();
			_eCurrentGameType = GameType.None;
			_isDirty = false;

			_iCurrentCoins = 0;
			_iCurrentExperiencePoints = 0;

			_bIsMusicOn = true;
			_bIsSFXOn = true;
			
			_currentPlayerPhysicalAttributes = new PhysicalAttribute(AvatarGender.Male, OutfitTypes.Default, RaquetTypes.Default, ShoeTypes.Default, SkinColor.Skin1);
			_currentPlayerQuickMatchPhysicalAttributes = new PhysicalAttribute(AvatarGender.Male, OutfitTypes.Default, RaquetTypes.Default, ShoeTypes.Default, SkinColor.Skin1);

			// These are the fixed AI stats for each difficulty. They are not saved, so they are
			// rebuilt on every start.
			_noviceAttributes = new Attributes(25, 25, 25);
			_proAttributes = new Attributes(50, 50, 50);
			_champAttributes = new Attributes(75, 75, 75);
			_currentAIAttributes = _noviceAttributes;

			_iCurrentSets = 1;
			_iCurrentPoints = 21;

			_primaryPlayerAttributes = new Attributes(15, 15, 15);
			_secondaryPlayerAttributes = new Attributes(0, 0, 0);

			// A new player starts with three of each powerup. A saved file replaces these values.
			_iCurrentProtectionCounter = 3;
			_iCurrentHealthCounter = 3;
			
			_iCurrentInvestmentCounter = 3;

			_currentAIPhysicalAttribute = new PhysicalAttribute(AvatarGender.Male, OutfitTypes.Default, RaquetTypes.Default, ShoeTypes.Default, SkinColor.Skin1);
		
			//Challenge Unlocked counter is set to 1
			m_iChallenge1UnlockedCounter = 1;
			m_iChallenge2UnlockedCounter = 1;
			m_iChallenge3UnlockedCounter = 1;

			//-------------------------------------------------------
			//	Player Login Details
			//-------------------------------------------------------
			m_strEmailAddress = string.Empty;
			m_strPassword = string.Empty;
			m_strUserName = string.Empty;
			m_loginMethodUsed = LoginMethod.None;
			m_bIsLoggedInToPlayFab = false;
			m_bIsFacebookLinked = false;
			m_bIsGoogleLinked = false;
			
			//-------------------------------------------------------
			//	Instructions Details
			//-------------------------------------------------------
			m_bShouldShowInstructions = true;
			// The list index is the tournament ID used by
			// IncreasePlayerPrimaryAttributesAccordingToTournament. There are ten entries,
			// matching the two step tables, and the order matters.
			m_lstTournamentIncreaseValues = new List<Attributes>();
			m_lstTournamentIncreaseValues.Add(new Attributes(0f, 5f, 0f));
			m_lstTournamentIncreaseValues.Add(new Attributes(5f, 0f, 0f));
			m_lstTournamentIncreaseValues.Add(new Attributes(0f, 0f, 5f));
			m_lstTournamentIncreaseValues.Add(new Attributes(0f, 10f, 0f));
			m_lstTournamentIncreaseValues.Add(new Attributes(10f, 0f, 0f));
			m_lstTournamentIncreaseValues.Add(new Attributes(0f, 0f, 10f));
			m_lstTournamentIncreaseValues.Add(new Attributes(0f, 10f, 0f));
			m_lstTournamentIncreaseValues.Add(new Attributes(10f, 0f, 0f));
			m_lstTournamentIncreaseValues.Add(new Attributes(0f, 0f, 10f));
			m_lstTournamentIncreaseValues.Add(new Attributes(10f, 10f, 10f));
			
			m_iChampionshipMatchNumber = 0;
			m_iQuickTourCompletedCounter = 0;
			m_bHasShownQuickTourThisSession = false;
			
			//Refferal Link Setup
			m_bNextPressed = false;
			m_bOnFBLikeComplete = false;
			m_bOnTwitterFollowComplete = false;
			m_bOnGooglePlusOneComplete = false;
			m_bOnRateUsComplete = false;

			//First time game login
			m_bIsFirstTimeGameOpened = true;
			
			//Ads Variables
			m_iAdsChallengeCounter = 0;
			m_iAdsChallengeLostCounter = 0;
			m_iAdsChampionshipCounter = 0;
			m_iAdsQuickMatchCounter = 0;
			
			m_bDidDominateChallengeMatch = false;
			
			m_bSignedUpOnce = false;
			
			//Load the login file first so that the logged in data is up to date first
			LoadLoginFile();
			
			// LoadFile must run after all the defaults above. When no config file exists it calls
			// SaveFile, which reads the attribute, physical-attribute and counter fields, so they
			// must already be non-null. When a file does exist, its values overwrite these
			// defaults.
			LoadFile();
			// Prefs are read before the download starts so that _iServerData is never null. The
			// download takes several frames, and the URL getters and NotificationList dereference
			// _iServerData straight away.
			LoadServerDataFromPrefs();
			StartCoroutine(LoadLinksFromServer());
			CheckProfileDataSubmitted();

			//Send Custom Event for Device Data
			Dictionary<string, object> deviceData = new Dictionary<string, object>();
			deviceData.Add("DeviceName", SystemInfo.deviceName);
			deviceData.Add("DeviceModel", SystemInfo.deviceModel);
			deviceData.Add("DeviceType", SystemInfo.deviceType);
			deviceData.Add("OS", SystemInfo.operatingSystem);
			deviceData.Add("OSFamily", SystemInfo.operatingSystemFamily);
			
			DFAnalyticsManager.CustomEvent("General_DeviceData", deviceData);
		}
		
		void Start()
		{
			
		}

		/// <summary>
		/// Only an analytics event is sent here; nothing is saved on pause.
		/// </summary>
		void OnApplicationPause()
		{
			Dictionary<string, object> progressData = new Dictionary<string, object>();
			// Values are sent as prefixed strings, for example "Coins_250".
			progressData.Add("Coins", "Coins_" + CurrentCoins.ToString());
			progressData.Add("Exp", "Exp_" + CurrentExperiencePoints.ToString());

			DFAnalyticsManager.CustomEvent("Event_GameMinimized", progressData);
		}
		
		void OnApplicationQuit()
		{
			Dictionary<string, object> progressData = new Dictionary<string, object>();
			progressData.Add("Coins", "Coins_" + CurrentCoins.ToString());
			progressData.Add("Exp", "Exp_" + CurrentExperiencePoints.ToString());
			
			DFAnalyticsManager.CustomEvent("Event_GameQuit", progressData);
		}
		
		/// <summary>
		/// Requests to save file.
		/// </summary>
		public void RequestToSaveFile()
		{
			// Nothing is written unless a change has marked the config dirty. Setters that only
			// set _isDirty, such as coins, experience, stats and audio, rely on a later call here
			// to reach disk.
			if(_isDirty)
			{
				SaveFile();
			}
		}
}

/// <summary>
/// Data saved in the GameConfig file with the BinaryFormatter (GameConfig.SaveFile / LoadFile)
/// </summary>
[System.Serializable]
public class GameConfigSaveFile
{
	//Audio Settings
	public bool IsMusicOn;
	public bool IsSFXOn;

	//Player Attributes
	public float PrimaryPlayerAccuracy;
	public float PrimaryPlayerAgility;
	public float PrimaryPlayerPower;

	public float SecondaryPlayerAccuracy;
	public float SecondaryPlayerAgility;
	public float SecondaryPlayerPower;

	//Coins and experience
	public int Coins;
	public int Experience;

	//Powerups
	public int ProtectionCount;
	public int HealthCount;
	public int InvestmentCount;

	//GameplayStats
	public GameplayStats PlayerGameplayStats;

	//Player Physical attributes information
	public GameConfig.AvatarGender Gender;
	public GameConfig.OutfitTypes Outfit;
	public GameConfig.RaquetTypes Racquet;
	public GameConfig.ShoeTypes Shoes;
	public GameConfig.SkinColor SkinColor;

	//Challenges
	public int Challenge1UnlockedCounter;
	public int Challenge2UnlockedCounter;
	public int Challenge3UnlockedCounter;

	//Instructions
	public bool ShouldShowInstructions;
	public int QuickTourCompletedCounter;

	//Earn free coins
	public bool OnFBLikeComplete;
	public bool OnTwitterFollowComplete;
	public bool OnGooglePlusOneComplete;
	public bool OnRateUsComplete;

	//Trivia and Plan your goal timers
	public DateTime TriviaTimeLeft;
	public DateTime PlanYourGoalLeft;

	public bool SignedUpOnce;
}

/// <summary>
/// Data saved in the PlayFab Login Data file with the BinaryFormatter (GameConfig.SaveLoginFile / LoadLoginFile)
/// </summary>
[System.Serializable]
public class LoginData
{
	public string Email;
	public string Password;
	public string Username;
	public bool IsLoggedIn;
	public LoginMethod LoginMethodUsed;
	public bool IsFacebookLinked;
	public bool IsGoogleLinked;
}

/// <summary>
/// Counters for the player's gameplay stats. Each match fills one and GameConfig.AddStats adds it
/// to the saved totals.
/// </summary>
[System.Serializable]
public struct GameplayStats
{
	public int iWins;
	public int iLosses;
	public int iProtectionCount;
	public int iSmashCount;
	public int iBackhandCount;
	public int iForehandCount;
	public int iLoftCount;
	public int iNetCount;
	public int iOutCount;
	public int iVeryEarlyCount;
	public int iEarlyCount;
	public int iGoodCount;
	public int iLateCount;
	public int iVeryLateCount;
	public int iMissCount;
	public int iHealthCount;
	public int iInvestmentCount;

	public override string ToString ()
	{
		return " Wins : " + iWins + " :: Losses : " + iLosses + " :: Protection : " + iProtectionCount +
			" :: Smash : " + iSmashCount + " :: Backhand : " + iBackhandCount + " :: Forehand : " + iForehandCount +
			" :: Loft : " + iLoftCount + " :: Net : " + iNetCount + " :: Out : " + iOutCount +
			" :: Very Early : " + iVeryEarlyCount + " :: Early : " + iEarlyCount + " :: Good : " + iGoodCount +
			" :: Late : " + iLateCount + " :: Very Late : " + iVeryLateCount + " :: Miss : " + iMissCount +
			" :: Health : " + iHealthCount + " :: Investment : " + iInvestmentCount;
	}
}
