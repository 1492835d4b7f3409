/*
 * Owns the single shuttlecock and sits between it and the MinigameManager. The game starts shots
 * through it, and the shuttlecock reports collider names back, which are passed on as ground or
 * net events. It also moves the shuttle, switches and tints its trail, and shows its shadow.
 * SetParent must be called before any flight ends or the investment and protection flags are read,
 * since both go through the stored game manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MGShuttlecockManager : MonoBehaviour
{
    private static MGShuttlecockManager _instance;
    /// <summary>
    /// These names must match the strings MGShuttlecock compares in OnTriggerEnter, or the switch
    /// below drops the event.
    /// </summary>
    private const string PLAYER_MISS_COLLIDER = "PlayerMissCollider";
    private const string PLAYER_TO_HIT_TARGET = "PlayerToHitTarget";
    private const string OUT_COLLIDER = "OutCollider";
    private const string NET_COLLIDER = "netCollider";
    private const string PLAYER_TO_HIT_TARGET_FAKE = "PlayerToHitTargetFake";

    [SerializeField] private GameObject shuttlecock;
    [SerializeField] private Transform shuttlecockEmitterTransform;

    private MGShuttlecock _shuttlecockScript;
    private TrailRenderer _shuttleTrailRenderer;
    private MinigameManager _gameManager;
    [SerializeField] private MGBlobShadow shuttlecockShadowPlane;

    public static MGShuttlecockManager Instance
    {
        get { return _instance; }
    }

    public bool IsInvestmentEnabled
    {
        // The shuttle reads this to decide whether the net stops it, so SetParent must have run
        // first.
        get { return _gameManager.isInvestmentGoingOn; }
    }

    public bool IsProtectionEnabled
    {
        get { return _gameManager.isProtectionGoingOn; }
    }

    void Awake()
    {
        _instance = this;
        // Components are cached in Awake so that calls made from other objects' Start already find
        // them.
        _shuttlecockScript = shuttlecock.GetComponent<MGShuttlecock>();
        _shuttleTrailRenderer=shuttlecock.GetComponent<TrailRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        // Gives the shuttle the manager it reports its trigger hits to.
        shuttlecock.GetComponent<MGShuttlecock>().SetParentManager(this);
    }

    public void SetParent(MinigameManager a_manager)
    {
        _gameManager = a_manager;
    }

    /// <summary>
    /// Begins a fresh shot: turns the trail on in white, moves the shuttle to the emitter, then
    /// starts the flight from there.
    /// </summary>
    public void StartShuttleSimuation(float a_fAngle, Transform a_tTargetTransform, float a_fPower)
    {
        _shuttleTrailRenderer.enabled = true;
        ResetTrailRendererColor();
        ResetPosition();
        _shuttlecockScript.StartSimulation(a_fAngle, a_tTargetTransform, a_fPower);
    }

    /// <summary>
    /// Unlike StartShuttleSimuation, keeps the current position, trail state and colour, so the
    /// return flight starts wherever the shuttle is.
    /// </summary>
    public void SimulateReturnShuttle(float a_fAngle, Transform a_tTargetTransform, float a_fPower)
    {
        _shuttlecockScript.StartSimulation(a_fAngle, a_tTargetTransform, a_fPower);
    }

    /// <summary>
    /// For any manipulations of position of shuttlecock
    /// </summary>
    public void ResetPosition()
    {
        shuttlecock.transform.position = shuttlecockEmitterTransform.transform.position;
    }

    /// <summary>
    /// For obtaining the posiiton of the shuttlecock in any case
    /// </summary>
    public Vector3 GetShuttlecockPosition()
    {
        return shuttlecock.transform.position;
    }

    /// <summary>
    /// For any manipulations of position of shuttlecock
    /// </summary>
    public void SetShuttlecockPosition(Transform requiredObjectPos)
    {
        shuttlecock.transform.position = requiredObjectPos.position;
        
    }
    public void trailRendrerEnable(bool enable)
    {
        _shuttleTrailRenderer.enabled = enable;
    }

    public float GetFlightDuration()
    {
        return _shuttlecockScript.GetFlightDuration();
    }

    public float GetElapsedTime()
    {
        return _shuttlecockScript.GetElapsedTime();
    }

    public void ShuttleTouchedCollider(string objName)
    {
        // The net is the only name sent to OnShuttleTouchedNet; the other four pass their name to
        // ShuttleTouchedGround. Each listed case stops the trail first, and an unlisted name does
        // nothing.
        switch (objName)
        {
            case PLAYER_MISS_COLLIDER:
                StopTrailRenderer();
                _gameManager.ShuttleTouchedGround(objName);
                break;
            case PLAYER_TO_HIT_TARGET:
                StopTrailRenderer();
                _gameManager.ShuttleTouchedGround(objName);
                break;
            case OUT_COLLIDER:
                StopTrailRenderer();
                _gameManager.ShuttleTouchedGround(objName);
                break;
            case NET_COLLIDER:
                StopTrailRenderer();
                _gameManager.OnShuttleTouchedNet();
                break;
            case PLAYER_TO_HIT_TARGET_FAKE:
                StopTrailRenderer();
                _gameManager.ShuttleTouchedGround(objName);
                break;
        }
    }

    public void StopTrailRenderer()
    {
        _shuttleTrailRenderer.enabled = false;
        // Clear drops the points already drawn, so the next shot's trail does not join onto the
        // old path.
        _shuttleTrailRenderer.Clear();
    }

    private void ResetTrailRendererColor()
    {
        ChangeTrailRendererColor(Color.white);
    }

    public void ChangeTrailRendererColor(Color col)
    {
        // Reading material in Unity gives this renderer its own material copy. The tint shows only
        // if its shader has a _TintColor property.
        _shuttleTrailRenderer.material.SetColor("_TintColor",col);
    }

    public void ShowShadow()
    {
        shuttlecockShadowPlane.gameObject.SetActive(true);
    }
}
