/*
 * Controls the player avatar as a scene singleton. Awake reads the saved appearance from
 * GameConfig, activates the matching male or female model and assigns skin, outfit, shoe and
 * racquet textures to the serialized materials. Without GameConfig it only activates the female
 * model. After setup, Update drives two independent per-frame motions: a run toward a target set
 * by MovePlayerToPosition, and a vertical jump started by StartJumpSeqence. Callers poll
 * HasReachedHittableArea to learn when the run has ended, and trigger swings through
 * AnimatePlayer(string).
 */
using UnityEngine;

public class MGplayerManager : MonoBehaviour {

    /// <summary>
    /// These are the values AnimatePlayer(string) accepts; CANJUMP_ANIMATION and SMASH_ANIMATION
    /// are also used directly as Animator parameter names.
    /// </summary>
    public const string FOREHAND_ANIMATION = "forehand";
    public const string BACKHAND_ANIMATION = "backhand";
    public const string CANJUMP_ANIMATION = "canJump";
    public const string SMASH_ANIMATION = "canSmash";

    bool shouldJump = false;
    private static MGplayerManager _instance;

    [SerializeField]
    GameObject mMaleCharacter;

    [SerializeField]
    GameObject mFemaleCharacter;

    [SerializeField]
    Material mPlayerSkinMaterial;

    [SerializeField]
    Material mPlayerOutfitMaterial;

    [SerializeField]
    Material mPlayerShoeMaterial;

    [SerializeField]
    Material mPlayerRaqueteMaterial;

    bool shouldPlayerMove;
    Transform _tPlayerToGoToPosition;
    bool _bHasPlayerReachedHitArea;
    [SerializeField]
    Animator _aPlayerAnim;
    bool _bJumpUp;

    public static MGplayerManager Instance { get { return _instance; } }


    float timeLeft = 300.0f;
    /// <summary>
    /// Run speed in world units per second; AnimatePlayer multiplies it by frame time to get the
    /// MoveTowards step.
    /// </summary>
    float _fPlayerAgility = 15.0f;


    void Awake()
    {
        _instance = this;
        _bHasPlayerReachedHitArea = false;

        if (GameConfig.Instance)
        {
            GameConfig.AvatarGender currentGender =
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentGender;
            GameConfig.RaquetTypes currentRaquet =
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentRacket;
            GameConfig.OutfitTypes currentOutfit =
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentOutfit;
            GameConfig.SkinColor currentSkinColor =
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentSkinColor;

            GameConfig.ShoeTypes currentShoeType =
                GameConfig.Instance.CurrentPlayerPhysicalAttributes.CurrentShoes;

            if (currentGender == GameConfig.AvatarGender.Male)
            {
                mMaleCharacter.SetActive(true);
                mFemaleCharacter.SetActive(false);

            }
            else
            {
                mMaleCharacter.SetActive(false);
                mFemaleCharacter.SetActive(true);

            }

            // The skin texture is chosen by gender and then tinted by skin colour. Outfit and
            // shoes also depend on gender, while the racquet does not.
            SetSkinTextureToPlayer(currentGender, currentSkinColor);
            SetOutfitToPlayer(currentGender, currentOutfit);
            SetShoesToPlayer(currentGender, currentShoeType);
            SetRacquetToPlayer(currentRaquet);
        }
        else
        {
            mMaleCharacter.SetActive(false);
            mFemaleCharacter.SetActive(true);
        }

        // Runs after the models are switched, because GetComponentInChildren skips inactive
        // objects by default and so finds the visible model's Animator. It replaces any Animator
        // assigned in the Inspector.
        _aPlayerAnim = GetComponentInChildren<Animator>();
    }

    void Start()
    {

    }

    void SetSkinTextureToPlayer(GameConfig.AvatarGender gender,GameConfig.SkinColor skinColor)
    {
        Texture tSkin = PlayerPhysicalAttributeManager.Instance.GetSkinTexturefromGender(gender);

        mPlayerSkinMaterial.mainTexture = tSkin;

        SetSkinToneToPlayer(skinColor);
    }

    void SetSkinToneToPlayer(GameConfig.SkinColor skinColor)
    {
        Color tSkin = PlayerPhysicalAttributeManager.Instance.GetSkinColorFromID(skinColor);

        mPlayerSkinMaterial.color = tSkin;
    }

    void SetOutfitToPlayer(GameConfig.AvatarGender gender,GameConfig.OutfitTypes outfit)
    {
        Texture tOutfit = PlayerPhysicalAttributeManager.Instance.GetOutfitTextureFromGenderAndID(gender,outfit);
        mPlayerOutfitMaterial.mainTexture = tOutfit;
    }

    void SetShoesToPlayer(GameConfig.AvatarGender gender,GameConfig.ShoeTypes shoes)
    {
        Texture tShoes = PlayerPhysicalAttributeManager.Instance.GetShoesTextureFromGenderAndID(gender,shoes);
        mPlayerShoeMaterial.mainTexture = tShoes;
    }

    void SetRacquetToPlayer(GameConfig.RaquetTypes racquet)
    {
        Texture tRaquet = PlayerPhysicalAttributeManager.Instance.GetRacquetTextureFromID(racquet);
        mPlayerRaqueteMaterial.mainTexture = tRaquet;
    }

    /// <summary>
    /// Movement and jump use separate flags, so both can advance in the same frame.
    /// </summary>
    void Update()
    {
        if (shouldPlayerMove)
        {
            AnimatePlayer();
        }
        
        if (shouldJump)
        {
            InitiateJumpSequence();
        }
    }

    /// <summary>
    /// Rises at 5 units per second until y reaches -7.2, then falls until y is at or below -9.4,
    /// where it clears the jump animation and stops. Starting from -9.4, each leg covers 2.2 units
    /// in about 0.44 s.
    /// </summary>
    void InitiateJumpSequence()
    {
        if (_bJumpUp)
        {
            transform.Translate(Vector3.up * Time.deltaTime * 5, Space.World);

            if (transform.position.y >= -7.2f)
            {
                _bJumpUp = false;
            }
        }
        else
        {
            transform.Translate(Vector3.down * Time.deltaTime * 5, Space.World);

            if (transform.position.y <= -9.4)
            {
                _aPlayerAnim.SetBool(CANJUMP_ANIMATION, false);
                shouldJump = false;
            }
        }
    }

    /// <summary>
    /// Resets the arrival flag, so HasReachedHittableArea reports false until this new target is
    /// reached.
    /// </summary>
    public void MovePlayerToPosition(Transform pos)
    {
        _bHasPlayerReachedHitArea = false;
        _tPlayerToGoToPosition = pos;
        shouldPlayerMove = true;
    }

    /// <summary>
    /// Moves at most _fPlayerAgility * deltaTime per frame, about 0.25 units at 60 fps. The target
    /// counts as reached within 0.5 units, which also stops the run animation and the movement.
    /// </summary>
    void AnimatePlayer()
    {
        transform.position = Vector3.MoveTowards(transform.position, _tPlayerToGoToPosition.position, _fPlayerAgility * Time.deltaTime);
        _aPlayerAnim.SetBool("canRun", true);

        if (Vector3.Distance(transform.position, _tPlayerToGoToPosition.position) <= 0.5f)
        {
            _bHasPlayerReachedHitArea = true;
            _aPlayerAnim.SetBool("canRun", false);
            shouldPlayerMove = false;
        }
    }

    /// <summary>
    /// Only moves the transform; the jump animation is switched on separately through
    /// AnimatePlayer(CANJUMP_ANIMATION).
    /// </summary>
    public void StartJumpSeqence()
    {
        _bJumpUp = true;
        shouldJump = true;
    }

    public Vector3 GetPlayerPosition()
    {
        return transform.position;
    }

    public bool HasReachedHittableArea()
    {
        return _bHasPlayerReachedHitArea;
    }

    /// <summary>
    /// Strings other than the four constants are ignored.
    /// </summary>
    public void AnimatePlayer(string a_strAnimation)
    {
        switch (a_strAnimation)
        {
            case FOREHAND_ANIMATION:
                _aPlayerAnim.SetTrigger("hitForeHand");
                break;
            case BACKHAND_ANIMATION:
                _aPlayerAnim.SetTrigger("hitBackHand");
                break;
            case CANJUMP_ANIMATION:
                _aPlayerAnim.SetBool(CANJUMP_ANIMATION, true);
                break;
            case SMASH_ANIMATION:
                _aPlayerAnim.SetTrigger(SMASH_ANIMATION);
                break;
            default:
                break;
        }
    }

}
