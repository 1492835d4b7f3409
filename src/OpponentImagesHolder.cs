using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Holds the 2D pictures of the avatars: a portrait for the quick match opponent cards and a
/// close-up for the tournament bracket. Each gender has one list per picture kind, ordered by
/// outfit and then by skin colour: index = outfit * skin colour count + skin colour, so Default
/// outfit with Skin1..Skin3 is 0..2, Outfit1 is 3..5, and so on.
/// </summary>
public class OpponentImagesHolder : MonoBehaviour
{
    #region PRIVATE_MEMBER_VARIABLES
    private static OpponentImagesHolder _instance;
    [Space(5)]
    [Header("Portraits")]
    [Space(5)]
    [Header("Male")]
    [SerializeField]
    private List<Sprite> m_lstMalePortraitSprites;
    [Space(5)]
    [Header("Female")]
    [SerializeField]
    private List<Sprite> m_lstFemalePortraitSprites;
    [Space(5)]
    [Header("Close Ups")]
    [Space(5)]
    [Header("Male")]
    [SerializeField]
    private List<Sprite> m_lstMaleCloseUpSprites;
    [Space(5)]
    [Header("Female")]
    [SerializeField]
    private List<Sprite> m_lstFemaleCloseUpSprites;

    #endregion PRIVATE_MEMBER_VARIABLES

    #region PROPERTIES
    /// <summary>
    /// Null until an instance's Awake has run.
    /// </summary>
    public static OpponentImagesHolder Instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion PROPERTIES

    #region UNITY_CALLBACKS
    /// <summary>
    /// The first instance becomes Instance and persists across scene loads; later copies destroy
    /// their own GameObject.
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
    /// <summary>
    /// Picks the entry for the outfit and skin colour. An index past the list end throws
    /// ArgumentOutOfRangeException; an unassigned slot falls back to entry 0.
    /// </summary>
    private Sprite GetSpriteFromList(List<Sprite> a_lstSprites, GameConfig.OutfitTypes a_outfit, GameConfig.SkinColor a_skinColor)
    {
        int _iSkinColorCount = System.Enum.GetValues(typeof(GameConfig.SkinColor)).Length;
        Sprite _sprite = a_lstSprites[((int)a_outfit * _iSkinColorCount) + (int)a_skinColor];
        if (_sprite != null)
        {
            return _sprite;
        }
        else
        {
            return a_lstSprites[0];
        }
    }

    #endregion PRIVATE_METHODS

    #region GET_METHODS
    /// <summary>
    /// Portrait shown on a quick match opponent card. AvatarGender.Male selects male; every other
    /// value selects female.
    /// </summary>
    public Sprite GetSpriteFromGenderOutfitSkinID(GameConfig.AvatarGender a_gender, GameConfig.OutfitTypes a_outfit, GameConfig.SkinColor a_skinColor)
    {
        List<Sprite> _lstSprites = (a_gender == GameConfig.AvatarGender.Male ? m_lstMalePortraitSprites : m_lstFemalePortraitSprites);
        return GetSpriteFromList(_lstSprites, a_outfit, a_skinColor);
    }
    /// <summary>
    /// Close-up shown for the player in the tournament bracket. Same indexing and fallback as the
    /// portraits, using the close-up lists.
    /// </summary>
    public Sprite GetCloseUpSpriteFromGenderOutfitSkinID(GameConfig.AvatarGender a_gender, GameConfig.OutfitTypes a_outfit, GameConfig.SkinColor a_skinColor)
    {
        List<Sprite> _lstSprites = (a_gender == GameConfig.AvatarGender.Male ? m_lstMaleCloseUpSprites : m_lstFemaleCloseUpSprites);
        return GetSpriteFromList(_lstSprites, a_outfit, a_skinColor);
    }
    #endregion GET_METHODS
}
