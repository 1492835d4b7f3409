/*
 * Shows or hides its own game object and logs a Screen_Rules analytics event on each show.
 */
using UnityEngine;

public class RulesScreen : MonoBehaviour {

    void Awake()
    {
    }

    public void ShowRulesScreen()
    {
        DFAnalyticsManager.CustomEvent("Screen_Rules");
        this.gameObject.SetActive(true);
    }

    public void HideRulesScreen()
    {
        this.gameObject.SetActive(false);
    }
}
