using UnityEngine;

/// <summary>
/// Keeps a shadow under the target on the ground, shrinking and fading it as the target rises.
/// </summary>
public class BlobShadow : MonoBehaviour
{
    public Transform targetTranform;
    float xOriginalScale;
    float zOriginalScale;
    float yTargetOriginalPos;
    float originalAlpha;
    float scalingFactor = 1;
    // Use this for initialization
    void Start()
    {
        xOriginalScale = transform.localScale.x;
        zOriginalScale = transform.localScale.z;

        // Height at Start is the reference where the shadow has its original size and alpha.
        yTargetOriginalPos = targetTranform.position.y;
        originalAlpha = gameObject.GetComponent<MeshRenderer>().material.color.a;

    }

    // Update is called once per frame
    void Update()
    {
        float xPos = targetTranform.position.x;
        float zPos = targetTranform.position.z;

        transform.position = new Vector3(xPos, transform.position.y, zPos);

        float yPos = targetTranform.position.y;
        float xScale;
        float zScale;

        // Shadow scale and alpha divide by one plus the rise above the height at Start: one unit
        // above it the shadow is half size and half alpha; at or below it, the original.
        float scaleFactor = (yPos > yTargetOriginalPos ? 1 + yPos - yTargetOriginalPos : 1) * scalingFactor;
        xScale = xOriginalScale / scaleFactor;
        zScale = zOriginalScale / scaleFactor;

        transform.localScale = new Vector3(xScale, transform.localScale.y, zScale);

        float alpha = originalAlpha / scaleFactor;

        // Reading .material makes a per-renderer copy of the material, so the alpha change affects
        // this shadow only.
        Color originalColor = gameObject.GetComponent<MeshRenderer>().material.color;
        gameObject.GetComponent<MeshRenderer>().material.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);

    }
}
