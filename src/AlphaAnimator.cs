/*
 * Pulses the alpha of the Image on this object between a minimum and a maximum, leaving its RGB
 * untouched. StartAnimation resets alpha to 1 and starts fading down, Update then moves alpha one
 * fixed step per frame and reverses at each bound, and StopAnimation freezes the Image fully
 * opaque.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AlphaAnimator : MonoBehaviour 
{    
    [SerializeField]
    private Image m_image;
    
    private bool m_bShouldAnimate = false;
    private bool m_bGoUp          = false;
    private bool m_bGoDown        = false;
    
    [SerializeField]
    private float m_fMinAlpha;
    
    [SerializeField]
    private float m_fMaxAlpha;
    
    private float m_fCurrentAlpha;
    
    [SerializeField]
    private float m_fAlphaStep;

    #region UnMono
    /// <summary>
    /// An Image is fetched and forced opaque only when none was assigned in the Inspector; an
    /// assigned Image keeps its colour until StartAnimation.
    /// </summary>
    private void Awake()
    {
        if(m_image==null)
        {
            m_image = GetComponent<Image>();

            m_bShouldAnimate = false;
            m_fCurrentAlpha = 1.0f;
            m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, m_fCurrentAlpha);
        }
    }
    
    /// <summary>
    /// The step is applied per frame, not scaled by time, so pulse speed follows frame rate. Alpha
    /// can pass each bound by up to one step before turning: with min 0.2 and step 0.3, a start at
    /// 1.0 gives 0.7, 0.4, about 0.1, then rises.
    /// </summary>
    private void Update()
    {
        if(m_bShouldAnimate)
        {
            if(m_bGoUp)
            {
                if(m_fCurrentAlpha<=m_fMaxAlpha)
                {
                    m_fCurrentAlpha += m_fAlphaStep;
                }
                else
                {
                    m_bGoDown = true;
                    m_bGoUp = false;
                }
            }
            
            // Not an else: on the frame the upward branch flips to down, this block also runs and
            // already lowers alpha.
            if(m_bGoDown)
            {
                if(m_fCurrentAlpha>=m_fMinAlpha)
                {
                    m_fCurrentAlpha -= m_fAlphaStep;
                }
                else
                {
                    m_bGoDown = false;
                    m_bGoUp = true;
                }
            }

            if(m_image!=null)
            {
                m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, m_fCurrentAlpha);
            }
        }
    }
    
    #endregion
    
    public void StartAnimation()
    {
        m_fCurrentAlpha = 1.0f;
        m_bShouldAnimate = true;
        m_bGoUp = false;
        m_bGoDown = true;

        if (m_image != null)
        {
            m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, m_fCurrentAlpha);
        }
        else
        {
            m_image = GetComponent<Image>();
            m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, m_fCurrentAlpha);    
        }
    }
    
    public void StopAnimation()
    {
        m_fCurrentAlpha = 1.0f;
        m_bShouldAnimate = false;
        m_bGoUp = false;
        m_bGoDown = false;

        if (m_image != null)
        {
            m_image.color = new Color(m_image.color.r, m_image.color.g, m_image.color.b, m_fCurrentAlpha);
        }
    }
}
