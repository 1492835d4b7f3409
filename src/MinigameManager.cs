/*
 * Base minigame manager holding power-up flags and empty virtual hooks for shuttle landing, net
 * contact, countdown end and power-up panel closing, which derived managers can override;
 * MGUIManager calls OnPowerupsPanelClosed.
 */
using UnityEngine;

public class MinigameManager : MonoBehaviour
{
    public bool isprotectionEnable = false;

    public bool isInvestmentEnable = false;

    public bool isInvestmentGoingOn = false;

    public bool isProtectionGoingOn = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void ShuttleTouchedGround(string objName)
    {

    }

    public virtual void OnShuttleTouchedNet()
    {

    }

    public virtual void OnCountdownFinished()
    {

    }

    public virtual void OnPowerupsPanelClosed()
    {

    }
}
