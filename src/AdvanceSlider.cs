/*
 * Shows a pending gain on top of a UI slider: a secondary image placed at the end of the original
 * fill grows to a width proportional to the increase, and a glow image over it can pulse its
 * alpha. SetOriginalSliderValue must run first, since it fixes the width per slider unit.
 * IncreaseSecondaryArea then sets the target width and the flags that Update reads each frame to
 * grow the bar and drive the pulse. IncreaseSecondarySliderToMax saves the current preview value,
 * so ResetToPrevious can shrink both images to zero and grow them back to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvanceSlider : MonoBehaviour
{
    public Slider originalSlider;
    public Image SecondaryImage;
    public Image OriginalImage;
    public Image GlowImage;
    private float widthPerStep;
    /// <summary>
    /// Width added per second while the secondary bar grows.
    /// </summary>
    private float lerpStep = 100f;

    private bool startLerp;
    private float maxWidthToIncrease;
    private float widthAmt;
    private RectTransform secondaryImageRectTransform;

    /// <summary>
    /// Glow alpha swings between 0.2 and 0.7 at glowStep per second; glowDown starts true, so the
    /// first pulse fades.
    /// </summary>
    private float glowFactor = 1f;
    private float glowStep = 5f;
    private bool bShouldGlow;
    private bool bStartGlowing;
    private bool glowUp;
    private bool glowDown = true;
    private float advanceSliderValue;
    private float previousAdvanceSliderValue;

    void Start()
    {
        startLerp = false;
        bShouldGlow = false;
        bStartGlowing = false;

        secondaryImageRectTransform = SecondaryImage.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        //move only in x axis and its width if length is key not height
        if (startLerp)
        {
            // The check runs before the add, so the last step can leave widthAmt up to one frame's
            // growth above maxWidthToIncrease.
            if (widthAmt <= maxWidthToIncrease)
            {
                widthAmt = widthAmt + lerpStep * Time.deltaTime;
                secondaryImageRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthAmt);

                if (bShouldGlow)
                {
                    GlowImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthAmt);
                    // The glow pulse starts with the first grow step.
                    bStartGlowing = true;
                }
            }
            else
            {
                startLerp = false;
            }
        }

        // Once started, the pulse runs every frame until a later IncreaseSecondaryArea clears
        // bStartGlowing.
        if (bStartGlowing)
        {
            if (glowDown)
            {
                glowFactor = glowFactor - glowStep * Time.deltaTime;

                // On the frame the direction flips, the glowUp block below also runs, so the fade
                // turns around without pausing for a frame.
                if (glowFactor <= 0.2f)
                {
                    glowDown = false;
                    glowUp = true;
                }
            }

            if (glowUp)
            {
                glowFactor = glowFactor + glowStep * Time.deltaTime;
                if (glowFactor >= 0.7)
                {
                    glowDown = true;
                    glowUp = false;
                }
            }

            GlowImage.color = new Color(GlowImage.color.r, GlowImage.color.g, GlowImage.color.b, glowFactor);
        }
    }

    public void SetOriginalSliderValue(float value)
    {
        originalSlider.value = value;
        // 160 width units are shared across the slider range; with maxValue 10, each unit of
        // increase is 16 wide. Until this runs, widthPerStep is 0 and every increase gets zero
        // width.
        widthPerStep = 160f / originalSlider.maxValue;
        advanceSliderValue = originalSlider.value;
    }

    public void IncreaseSecondaryArea(float increaseBy, bool shouldLerp, bool shouldGlow)
    {
        // advanceSliderValue accumulates across calls, while the width set below reflects only
        // this increaseBy.
        advanceSliderValue = advanceSliderValue + increaseBy;
        RectTransform originalImageRectTransform = OriginalImage.gameObject.GetComponent<RectTransform>();
        float originalImageWidth = originalImageRectTransform.rect.width;
        Vector2 secondaryPos = secondaryImageRectTransform.anchoredPosition;
        // The secondary bar is placed at x = original image width minus 10, so it sits against the
        // current fill.
        secondaryImageRectTransform.anchoredPosition = new Vector2(originalImageWidth - 10, secondaryPos.y);

        // For example, increaseBy 3 with widthPerStep 16 gives a target width of 48.
        maxWidthToIncrease = increaseBy * widthPerStep;

        if (shouldLerp)
        {
            widthAmt = 0f;
            startLerp = true;
        }
        else
        {
            widthAmt = maxWidthToIncrease;
            secondaryImageRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthAmt);
        }

        bShouldGlow = shouldGlow;
        // Only a glowing increase pulses, and an increase without glow hides the glow of an
        // earlier one. Without the lerp the glow takes the full width and pulses at once.
        bStartGlowing = bShouldGlow && !shouldLerp;
        GlowImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, bShouldGlow ? widthAmt : 0f);

        if (bShouldGlow)
        {
            Vector2 glowPos = GlowImage.GetComponent<RectTransform>().anchoredPosition;

            GlowImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(originalImageWidth - 10, glowPos.y);
        }
    }

    public void IncreaseSecondarySliderToMax()
    {
        previousAdvanceSliderValue = advanceSliderValue;
        // The gap from the current value to maxValue, so the preview fills the rest of the bar;
        // the previous value is saved first so ResetToPrevious can return to it.
        float differnceInValue = originalSlider.maxValue - originalSlider.value;
        IncreaseSecondaryArea(differnceInValue, true, true);
    }

    public void ResetToPrevious()
    {
        widthAmt = 0;
        secondaryImageRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthAmt);
        GlowImage.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthAmt);

        // Resetting to the slider value first makes the re-grow add exactly the saved gap. If
        // previousAdvanceSliderValue was never set it is 0, so the increase is negative, the
        // target width is negative, and the lerp stops on its first frame.
        advanceSliderValue = originalSlider.value;
        IncreaseSecondaryArea(previousAdvanceSliderValue - originalSlider.value, true, true);
    }

}
