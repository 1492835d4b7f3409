/*
 * Shows four text values in one UI row, all set together by UpdateItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinDetailsItem : MonoBehaviour 
{
    [SerializeField]
    private Text m_txtKey;

    [SerializeField]
    private Text m_txtCount;

    [SerializeField]
    private Text m_txtCoinsPerUnit;

    [SerializeField]
    private Text m_txtTotal;

    /// <summary>
    /// Values arrive already formatted as strings and are copied straight into their labels without
    /// parsing or checks.
    /// </summary>
    public void UpdateItem(string key, string count, string coinsPerUnit, string total)
    {
        this.m_txtKey.text = key;
        this.m_txtCount.text = count;
        this.m_txtCoinsPerUnit.text = coinsPerUnit;
        this.m_txtTotal.text = total;
    }
}
