/*
 * Runs a shop screen for three powerups (health, investment and protection) and routes each
 * purchase through two popups. OnEnable refreshes the labels and decides whether the play button
 * shows. OnBuyItemClicked stores the chosen item in m_strItemToBuy, checks coins against fixed
 * thresholds, and opens either the insufficient-funds popup or the purchase confirmation. Both
 * popups report their closing through CloseCallbackFunction handlers subscribed in Start.
 * ConfirmationPopupCallback then reads the stored item and asks GameConfig.Instance.OnBuyItem to
 * carry out the purchase. Every shown value comes from GameConfig.Instance, and without it the
 * screen only logs a warning.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupsScreen : MonoBehaviour {

    [SerializeField]
    private Text ExperienceText;

    [SerializeField]
    private Text CoinsText;

    [SerializeField]
    private Text HealthCounterText;

    [SerializeField]
    private Text HealthCostText;

    [SerializeField]
    private Text InvestmentCounterText;

    [SerializeField]
    private Text InvestmentCostText;

    [SerializeField]
    private Text ProtectionCounterText;

    [SerializeField]
    private Text ProtectionCostText;

    [SerializeField]
    private GameObject m_playButton;

    [SerializeField]
    private ConfirmationPopup m_insufficientFundsConfirmation;

    [SerializeField]
    private GameObject m_middlePanel;

    [SerializeField]
    private Image m_imgProtectionBuy;

    [SerializeField]
    private Image m_imgHealthBuy;

    [SerializeField]
    private Image m_imgInvestmentBuy;

    [SerializeField]
    private ConfirmationPopup m_confirmationPopup;

    /// <summary>
    /// OnBuyItemClicked sets this before its coin check, and ConfirmationPopupCallback reads it
    /// later, so a yes answer applies to whichever button opened the popup. Nothing clears it after
    /// a purchase.
    /// </summary>
    private string m_strItemToBuy;

    /// <summary>
    /// Start runs once per component, so each close handler is subscribed a single time even though
    /// the screen may be enabled many times.
    /// </summary>
    void Start () {
        m_insufficientFundsConfirmation.CloseCallbackFunction += HideInsufficientFundsPanel;
        m_confirmationPopup.CloseCallbackFunction += ConfirmationPopupCallback;
    }

    void Update () {

    }

    /// <summary>
    /// Public hook for outside code to call after the balance changes, so the coin label and the
    /// dimming of the buy images follow the new amount.
    /// </summary>
    public void OnCoinsCredited() {

        UpdateTextFields();
    }

    private void OnEnable() {

        DFAnalyticsManager.CustomEvent("Screen_Powerups");

        UpdateTextFields();

        // In the scene with build index 1, the play button shows unless the screen was reached
        // from the locker room state. In every other scene it stays hidden.
        if ( UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1 ) {
            if ( Mainmenu.Instance.LastState == Mainmenu.states.LockerRoom ) {
                m_playButton.SetActive( false );
            }
            else {
                m_playButton.SetActive( true );
            }
        }
        else {
            m_playButton.SetActive( false );
        }

        // Both popups are hidden on each enable, so a popup left open when the screen was disabled
        // does not come back.
        m_insufficientFundsConfirmation.HidePopup();
        m_confirmationPopup.HidePopup();
    }

    /// <summary>
    /// Copies experience, coins, owned counters and the static costs into the labels, then dims
    /// each buy image whose threshold the balance misses. For example, with 300 coins, health stays
    /// at full alpha (300 &gt;= 250), while protection (300 &lt; 350) and investment (300 &lt; 500)
    /// drop to alpha 0.35.
    /// </summary>
    private void UpdateTextFields() {

        if ( GameConfig.Instance ) {

            ExperienceText.text = string.Empty + GameConfig.Instance.CurrentExperiencePoints;
            CoinsText.text = string.Empty + GameConfig.Instance.CurrentCoins;

            HealthCounterText.text = GameConfig.Instance.CurrentHealthCounter.ToString();
            HealthCostText.text = GameConfig.HealthCost.ToString();

            InvestmentCounterText.text = GameConfig.Instance.CurrentInvestmentCounter.ToString();
            InvestmentCostText.text = GameConfig.InvestmentCost.ToString();

            ProtectionCounterText.text = GameConfig.Instance.CurrentProtectionCounter.ToString();
            ProtectionCostText.text = GameConfig.ProtectionCost.ToString();

            // Only alpha changes. The RGB parts are copied from the current color, so any tint set
            // on the image is kept.
            if ( GameConfig.Instance.CurrentCoins < 350 ) {
                m_imgProtectionBuy.color = new Color( m_imgProtectionBuy.color.r, m_imgProtectionBuy.color.g, m_imgProtectionBuy.color.b, 0.35f );
            }
            else {
                m_imgProtectionBuy.color = new Color( m_imgProtectionBuy.color.r, m_imgProtectionBuy.color.g, m_imgProtectionBuy.color.b, 1f );
            }

            if ( GameConfig.Instance.CurrentCoins < 250 ) {
                m_imgHealthBuy.color = new Color( m_imgHealthBuy.color.r, m_imgHealthBuy.color.g, m_imgHealthBuy.color.b, 0.35f );
            }
            else {
                m_imgHealthBuy.color = new Color( m_imgHealthBuy.color.r, m_imgHealthBuy.color.g, m_imgHealthBuy.color.b, 1f );
            }

            if ( GameConfig.Instance.CurrentCoins < 500 ) {
                m_imgInvestmentBuy.color = new Color( m_imgInvestmentBuy.color.r, m_imgInvestmentBuy.color.g, m_imgInvestmentBuy.color.b, 0.35f );
            }
            else {
                m_imgInvestmentBuy.color = new Color( m_imgInvestmentBuy.color.r, m_imgInvestmentBuy.color.g, m_imgInvestmentBuy.color.b, 1f );
            }
        }
        else {

            Debug.LogWarning( "If you wanna buy, come from Main Menu and test this" );
        }
    }

    /// <summary>
    /// itemToBuy comes from the button wiring. A string that matches no case skips the switch and
    /// still opens the confirmation. It only produces the "does not exist" warning in
    /// ConfirmationPopupCallback after a yes.
    /// </summary>
    public void OnBuyItemClicked( string itemToBuy ) {

        if ( GameConfig.Instance ) {

            m_strItemToBuy = itemToBuy;

            switch ( m_strItemToBuy ) {
                case "health": {

                        DFAnalyticsManager.CustomEvent("Button_Powerups_Health");

                        if ( GameConfig.Instance.CurrentCoins < 250 ) {
                            ShowInsufficientFundsPanel();
                            // The early return skips the confirmation popup, but m_strItemToBuy
                            // already holds this item.
                            return;
                        }
                        break;
                    }

                case "investment": {

                        DFAnalyticsManager.CustomEvent("Button_Powerups_Investment");

                        if ( GameConfig.Instance.CurrentCoins < 500 ) {
                            ShowInsufficientFundsPanel();
                            return;
                        }
                        break;
                    }

                case "protection": {

                        DFAnalyticsManager.CustomEvent("Button_Powerups_Protection");

                        if ( GameConfig.Instance.CurrentCoins < 350 ) {
                            ShowInsufficientFundsPanel();
                            return;
                        }
                        break;
                    }
            }

            ShowConfirmationPopup();
        }
        else {

            Debug.LogWarning( "If you wanna buy, come from Main Menu and test this" );
        }
    }

    void ShowInsufficientFundsPanel() {

        DFAnalyticsManager.CustomEvent("Event_Powerups_InsufficientFunds");
        m_insufficientFundsConfirmation.ShowPopup();
    }

    /// <summary>
    /// Runs as the insufficient-funds popup's close callback. A yes answer sends the player to earn
    /// coins: when Mainmenu.Instance exists it does this through two menu actions, otherwise it
    /// plays a rewarded video ad tagged with the powerups source. A no answer only logs an
    /// analytics event.
    /// </summary>
    void HideInsufficientFundsPanel() {

        m_insufficientFundsConfirmation.HidePopup();

        if ( m_insufficientFundsConfirmation.IsYesClicked ) {

            DFAnalyticsManager.CustomEvent("Button_Powerups_InsufficientFunds_EarnFreeCoins");

            if ( Mainmenu.Instance ) {
                Mainmenu.Instance.SelectAction( "MainMenu" );
                Mainmenu.Instance.SelectAction( "EarnMoreCoins" );
            }
            else {
                RewardedAds.instance.ShowVideoAd( VideoAdSource.PowerUpsScreen );
            }
        }
        else {

            DFAnalyticsManager.CustomEvent("Button_Powerups_InsufficientFunds_Cancel");
        }
    }

    void ShowConfirmationPopup() {

        m_confirmationPopup.ShowPopup();
    }

    /// <summary>
    /// Runs as the confirmation popup's close callback. The popup is hidden first, so a failed
    /// purchase can open the insufficient-funds panel without the confirmation still showing. A no
    /// answer does nothing further.
    /// </summary>
    void ConfirmationPopupCallback() {

        m_confirmationPopup.HidePopup();

        bool bPurchase = m_confirmationPopup.IsYesClicked;

        if ( bPurchase ) {

            DFAnalyticsManager.CustomEvent( "Event_Powerups_Purchased" );

            switch ( m_strItemToBuy ) {

                case "health": {

                        // The coin check in OnBuyItemClicked is only a pre-check, and OnBuyItem
                        // decides the real outcome. Any result other than "success" is logged and
                        // treated as a lack of funds.
                        string strResult = GameConfig.Instance.OnBuyItem( GameConfig.BuyItem.Health );

                        if ( strResult == "success" ) {

                            UpdateTextFields();
                        }
                        else {

                            Debug.Log( "Cannot buy Health : " + strResult );
                            
                            ShowInsufficientFundsPanel();
                        }

                        break;
                    }

                case "investment": {

                        string strResult = GameConfig.Instance.OnBuyItem( GameConfig.BuyItem.Investment );

                        if ( strResult == "success" ) {

                            UpdateTextFields();
                        }
                        else {

                            Debug.Log( "Cannot buy Investment : " + strResult );

                            ShowInsufficientFundsPanel();
                        }

                        break;
                    }

                case "protection": {

                        string strResult = GameConfig.Instance.OnBuyItem( GameConfig.BuyItem.Protection );

                        if ( strResult == "success" ) {

                            UpdateTextFields();
                        }
                        else {

                            Debug.Log( "Cannot buy Protection : " + strResult );

                            ShowInsufficientFundsPanel();
                        }

                        break;
                    }
                default: {

                        Debug.LogWarning( "Item : " + m_strItemToBuy + " does not exist in the dictionary" );
                        break;
                    }
            }
        }
    }
}
