/*
 * Shows a toast that fades in, holds and fades out, through one instance kept across scene loads;
 * later copies destroy themselves in Awake. ShowMessage resets the image and text alpha to 0 and
 * starts the fade-in, which Update advances by 0.02 per frame, taking about 50 frames. At full
 * alpha, if the game is not paused, HideMessage waits 3 unscaled seconds before the fade-out; with
 * Time.timeScale at 0, the fade-out begins at once. The fade-out runs at the same per-frame rate
 * and deactivates the toast when alpha reaches 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DFToastMessage : MonoBehaviour {
    private static DFToastMessage _instance;

    [SerializeField] GameObject m_toastMessageObj;
    [SerializeField] Text m_toastText;

	bool m_bIncreaseAlpha;
	bool m_bDecreaseAlpha;

	private float m_fHideTime = 3f;
	private float m_fAlphaStep = .02f;

	Color m_imgColor;
	Color m_textColor;

	Image m_toastImage;

    public static DFToastMessage Instance{
        get{
            return _instance;
        }
    }

	void Awake () {
        if(_instance==null){
            _instance = this;
        }else if (_instance != this){
			Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);

		m_toastImage = m_toastMessageObj.GetComponentInChildren<Image>();
		m_toastMessageObj.SetActive(false);
	}
	
	void Update () {
		
		if (m_bIncreaseAlpha) {
			// Repeated float steps may land just under 1, so one extra step can overshoot, and the
			// clamp below then pins both alphas to exactly 1.
			if (m_imgColor.a < 1f) {
				m_imgColor.a += m_fAlphaStep;
				m_textColor.a += m_fAlphaStep;
			}else{
				m_imgColor.a = 1f;
				m_textColor.a = 1f;
				m_bIncreaseAlpha = false;
				if(Time.timeScale>0f){
					StopAllCoroutines();
					StartCoroutine(HideMessage());
				}else{
					m_bDecreaseAlpha = true;
					m_bIncreaseAlpha = false;
				}

			}
			m_toastImage.color = m_imgColor;
			m_toastText.color = m_textColor;
		}


		if (m_bDecreaseAlpha) {
			if (m_imgColor.a > 0) {
				m_imgColor.a -= m_fAlphaStep;
				m_textColor.a -= m_fAlphaStep;
			}else{
				m_imgColor.a = 0f;
				m_textColor.a = 0f;
				m_bDecreaseAlpha = false;
				m_toastMessageObj.SetActive(false);
				StopAllCoroutines();
			}
			m_toastImage.color = m_imgColor;
			m_toastText.color = m_textColor;
		}
	}

	public void ShowMessage(string a_strMessage){
		m_toastMessageObj.SetActive(true);
		m_toastText.text = a_strMessage;

		m_imgColor = m_toastImage.color;
		m_imgColor.a =0f;
		m_toastImage.color = m_imgColor;

		m_textColor = m_toastText.color;
		m_textColor.a =0f;
		m_toastText.color = m_textColor;

		m_bIncreaseAlpha = true;
		m_bDecreaseAlpha = false;
		// A hold timer still pending from the previous toast would fade this one out early.
		StopAllCoroutines();

	}

	IEnumerator HideMessage(){
		yield return new WaitForSecondsRealtime(m_fHideTime);
		m_bDecreaseAlpha = true;
		m_bIncreaseAlpha = false;
	}

}
