/*
 * Describes one AI opponent card. Awake builds a PhysicalAttribute from the editor-set appearance
 * fields, sets the name label, and takes a portrait from OpponentImagesHolder. It also builds
 * Attributes and fills three 0–100 bars from the base stats. OnDifficultyChanged raises all three
 * stats by 20 per difficulty level, then rebuilds Attributes and the bars. m_bIsChanged keeps
 * Awake from overwriting the raised values when difficulty was applied before Awake ran. The
 * Attributes and PhysicalAttributes properties expose the built values to other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickMatchOpponentItem : MonoBehaviour {

    #region Private Variables

    GameConfig.PhysicalAttribute m_physicalAttributes;
    
    #endregion

    #region AI Physical Attributes

    [Space(5f)]
    [Header("AI Physical Attributes")]
    [SerializeField]
    private GameConfig.AvatarGender m_avatarGender;

    [SerializeField]
    private GameConfig.OutfitTypes m_avatarOutfit;

    [SerializeField]
    private GameConfig.ShoeTypes m_avatarShoes;

    [SerializeField]
    private GameConfig.SkinColor m_avatarSkinColor;

    [SerializeField]
    private GameConfig.RaquetTypes m_avatarRacquet;

    [SerializeField]
    private Image m_opponentImage;

    #endregion

    #region AI Attributes

    [Space(5f)]
    [Header("AI Attributes")]
    [SerializeField]
    private float m_fBaseAccuracy;

    [SerializeField]
    private float m_fBaseAgility;

    [SerializeField]
    private float m_fBasePower;

    /// <summary>
    /// Per-level step that OnDifficultyChanged adds to every stat.
    /// </summary>
    public const float ATTRIBUTE_INCREASE_FACTOR_PER_LEVEL = 20;

    /// <summary>
    /// Base plus difficulty bonus, kept only to build m_attributes and feed the bars.
    /// </summary>
    private float m_fTotalAccuracy;
    private float m_fTotalAgility;
    private float m_fTotalPower;

    private GameConfig.Attributes m_attributes;

    [SerializeField]
    private ValueImageFillers m_accuracyFiller;

    [SerializeField]
    private ValueImageFillers m_agilityFiller;

    [SerializeField]
    private ValueImageFillers m_powerFiller;

    #endregion

    #region Opponent Names

    [Space(5f)]
    [Header("Opponent Names")]
    [SerializeField]
    private string m_strOpponentName;

    [SerializeField]
    private Text m_txtOpponentName;

    #endregion

    /// <summary>
    /// Becomes true on the first OnDifficultyChanged and is never reset.
    /// </summary>
    private bool m_bIsChanged;

    #region Properties

    public GameConfig.PhysicalAttribute PhysicalAttributes {
        get {
            return m_physicalAttributes;
        }
    }

    public GameConfig.Attributes Attributes {
        get {
            return m_attributes;
        }
    }

    #endregion

    void Awake() {

        // The appearance is rebuilt on every Awake regardless of difficulty, because it does not
        // depend on it.
        m_physicalAttributes = new GameConfig.PhysicalAttribute( m_avatarGender, m_avatarOutfit, m_avatarRacquet, m_avatarShoes, m_avatarSkinColor );

        if ( !m_bIsChanged ) {

            m_attributes = new GameConfig.Attributes( m_fBaseAccuracy, m_fBaseAgility, m_fBasePower );

            m_accuracyFiller.setPrimaryInitialValue( 0, 100, m_fBaseAccuracy );
            m_agilityFiller.setPrimaryInitialValue( 0, 100, m_fBaseAgility );
            m_powerFiller.setPrimaryInitialValue( 0, 100, m_fBasePower );
        }

        m_txtOpponentName.text = m_strOpponentName;

        m_opponentImage.sprite = OpponentImagesHolder.Instance.GetSpriteFromGenderOutfitSkinID( m_avatarGender, m_avatarOutfit, m_avatarSkinColor );
    }

    /// <summary>
    /// Each stat is base + difficulty × 20. For example, base accuracy 40 gives 80 at difficulty 2,
    /// and 40 at difficulty 0. The sum goes to the 0–100 bars without clamping, so difficulty 4
    /// passes 120.
    /// </summary>
    public void OnDifficultyChanged( int a_iDifficulty ) {

        m_bIsChanged = true;

        m_fTotalAccuracy = m_fBaseAccuracy + a_iDifficulty * ATTRIBUTE_INCREASE_FACTOR_PER_LEVEL;
        m_fTotalAgility = m_fBaseAgility + a_iDifficulty * ATTRIBUTE_INCREASE_FACTOR_PER_LEVEL;
        m_fTotalPower = m_fBasePower + a_iDifficulty * ATTRIBUTE_INCREASE_FACTOR_PER_LEVEL;

        m_attributes = new GameConfig.Attributes( m_fTotalAccuracy, m_fTotalAgility, m_fTotalPower );

        m_accuracyFiller.setPrimaryInitialValue( 0, 100, m_fTotalAccuracy );
        m_agilityFiller.setPrimaryInitialValue( 0, 100, m_fTotalAgility );
        m_powerFiller.setPrimaryInitialValue( 0, 100, m_fTotalPower );
    }
}
