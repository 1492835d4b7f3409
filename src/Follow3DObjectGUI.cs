/*
 * Keeps this UI element over a 3D target by projecting the target's world position to the screen
 * and mapping that point into the canvas each frame.
 */
using UnityEngine;

public class Follow3DObjectGUI : MonoBehaviour
{
    public Transform targetTransform;
    public Canvas myCanvas;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void LateUpdate()
    {
        Vector2 WorldObject_ScreenPosition, Local_UI_Screen;
        WorldObject_ScreenPosition = Camera.main.WorldToScreenPoint(targetTransform.position);
        // For an overlay canvas myCanvas.worldCamera is null, which the utility treats as screen
        // space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, WorldObject_ScreenPosition, myCanvas.worldCamera, out Local_UI_Screen);
        transform.position = myCanvas.transform.TransformPoint(Local_UI_Screen);

    }
}
