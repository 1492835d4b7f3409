/*
 * Stores inspector-assigned textures for skin, outfits, shoes and racquets and hands them out by
 * gender and enum value through one persistent instance. Awake registers the first instance in a
 * static field and marks its object to survive scene loads, so callers use Instance only after
 * that first Awake has run. Outfit, shoe and racquet lookups index a list by the enum's integer
 * value and return the list's first entry when that slot holds no texture. Skin colour is computed
 * in code rather than stored.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayerPhysicalAttributeManager : MonoBehaviour
{
    #region PRIVATE_MEMBER_VARIABLES
    /// <summary>
    /// Set by the first Awake; Instance returns null before any instance has awoken.
    /// </summary>
    private static PlayerPhysicalAttributeManager _instance;
    private GameConfig.OutfitTypes m_outfit;
    private GameConfig.ShoeTypes m_shoes;
    [Space(5)]
    [Header("Skin")]
    [Space(5)]
    [Header("Male")]
    [SerializeField]
    private Texture m_maleSkinTexture;
    [Space(5)]
    [Header("Female")]
    [SerializeField]
    private Texture m_femaleSkinTexture;
    [Space(5)]
    [Header("Outfits")]
    [Space(5)]
    [Header("Male")]
    [SerializeField]
    private List<Texture> m_lstMaleOutfitTextures;
    [Space(5)]
    [Header("Female")]
    [SerializeField]
    private List<Texture> m_lstFemaleOutfitTextures;
    [Space(5)]
    [Header("Shoes")]
    [Space(5)]
    [Header("Male")]
    [SerializeField]
    private List<Texture> m_lstMaleShoesTextures;
    [Space(5)]
    [Header("Female")]
    [SerializeField]
    private List<Texture> m_lstFemaleShoesTextures;
    [Space(5)]
    [Header("Raquets")]
    [SerializeField]
    private List<Texture> m_lstRacquetTextures;

    #endregion PRIVATE_MEMBER_VARIABLES

    #region PROPERTIES
    public static PlayerPhysicalAttributeManager Instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion PROPERTIES

    #region PUBLIC_METHODS



    #endregion PUBLIC_METHODS

    #region UNITY_CALLBACKS
    /// <summary>
    /// The first instance becomes the singleton; any later instance destroys its own game object so
    /// only the first stays registered.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    #endregion UNITY_CALLBACKS

    #region PRIVATE_METHODS

    #endregion PRIVATE_METHODS

    #region GET_METHODS
    public Texture GetSkinTexturefromGender(GameConfig.AvatarGender a_gender)
    {
        // Any gender other than Male gets the female texture.
        return (a_gender == GameConfig.AvatarGender.Male ? m_maleSkinTexture : m_femaleSkinTexture);
    }
    public Color GetSkinColorFromID(GameConfig.SkinColor a_skinColor)
    {
        // Starts as opaque white, so a skin value with no case returns white, the same as Skin1.
        Color c_color = new Color(1f, 1f, 1f, 1f);
        switch (a_skinColor)
        {
            case GameConfig.SkinColor.Skin1:
                {
                    c_color = new Color(1f, 1f, 1f, 1f);
                }
                break;
            case GameConfig.SkinColor.Skin2:
                {
                    // Each channel is 158/255, about 0.62, a uniform grey with full alpha.
                    c_color = new Color(158f / 255f, 158f / 255f, 158f / 255f, 1);
                }
                break;
            case GameConfig.SkinColor.Skin3:
                {
                    // Each channel is 114/255, about 0.45, a darker grey than Skin2.
                    c_color = new Color(114f / 255f, 114f / 255f, 114f / 255f, 1);
                }
                break;
            default: break;
        }
        return c_color;
    }
    public Texture GetOutfitTextureFromGenderAndID(GameConfig.AvatarGender a_gender, GameConfig.OutfitTypes a_outfitType)
    {
        List<Texture> _lstOutFitTextures = (a_gender == GameConfig.AvatarGender.Male ? m_lstMaleOutfitTextures : m_lstFemaleOutfitTextures);
        // An outfit whose enum value is 2 reads the third entry; the first entry serves as the
        // default when that slot is empty.
        Texture _texture = _lstOutFitTextures[(int)a_outfitType];
        if (_texture != null)
        {
            return _texture;
        }
        else
        {
            return _lstOutFitTextures[0];
        }
    }
    public Texture GetShoesTextureFromGenderAndID(GameConfig.AvatarGender a_gender, GameConfig.ShoeTypes a_shoeType)
    {
        List<Texture> _lstShoesTextures = (a_gender == GameConfig.AvatarGender.Male ? m_lstMaleShoesTextures : m_lstFemaleShoesTextures);
        // Same lookup as outfits: the shoe's enum value picks the slot, with the first entry as
        // the default.
        Texture _texture = _lstShoesTextures[(int)a_shoeType];
        if (_texture != null)
        {
            return _texture;
        }
        else
        {
            return _lstShoesTextures[0];
        }
    }
    public Texture GetRacquetTextureFromID(GameConfig.RaquetTypes a_raquet)
    {
        // Racquets share one list for both genders.
        Texture _texture = m_lstRacquetTextures[(int)a_raquet];
        if (_texture != null)
        {
            return _texture;
        }
        else
        {
            return m_lstRacquetTextures[0];
        }
    }
    #endregion GET_METHODS

    #region SET_METHODS

    #endregion SET_METHODS

    #region UI_EVENT_CALLBACKS

    #endregion UI_EVENT_CALLBACKS
}
