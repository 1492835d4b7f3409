/*
 * Shows a victory screen with the current tournament's trophy and upper-cased name each time the
 * object is enabled, then starts a timed dismissal. After five real-time seconds, the background,
 * banner, trophy and text fade out over one second. Subscribers to CloseCallbackFunction are then
 * notified.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TournamentWonScreen : MonoBehaviour
{
    [SerializeField]
    private Image m_imgBG;
    [SerializeField]
    private Image m_imgCongrats;
    [SerializeField]
    private Image m_imgTrophy;
    [SerializeField]
    private Text m_txtTournamentName;
    [SerializeField]
    private List<Sprite> m_lstTrophies;

    public event Action CloseCallbackFunction;

    private void OnEnable()
    {
        // m_lstTrophies needs a sprite at every tournament ID the config can report, or this
        // indexing throws.
        m_imgTrophy.sprite = m_lstTrophies[GameConfig.Instance.CurrentTournamentID];
        m_txtTournamentName.text = "YOU HAVE WON \n\n" + GameConfig.Instance.CurrentTournamentName.ToUpper();

        StopCoroutine(HideTournamentWonScreen());
        StartCoroutine(HideTournamentWonScreen());
    }

    private IEnumerator HideTournamentWonScreen()
    {
        // Realtime waits and CrossFadeAlpha with ignoreTimeScale true keep the timing running even
        // when the time scale is zero.
        yield return new WaitForSecondsRealtime(5);

        float fadeTime = 1f;
        m_imgBG.CrossFadeAlpha(0, fadeTime, true);
        m_imgCongrats.CrossFadeAlpha(0, fadeTime, true);
        m_imgTrophy.CrossFadeAlpha(0, fadeTime, true);
        m_txtTournamentName.CrossFadeAlpha(0, fadeTime, true);

        yield return new WaitForSecondsRealtime(fadeTime);

        StopCoroutine(HideTournamentWonScreen());
        if (CloseCallbackFunction != null)
        {
            CloseCallbackFunction();
        }
    }
}
