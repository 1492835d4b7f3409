using UnityEngine;

/// <summary>
/// Keeps the shadow under the target and shrinks and fades it as the target rises above its
/// starting height.
/// </summary>
public class MGBlobShadow : MonoBehaviour
{
	private float scalingFactor = 1.0f;

	[SerializeField]
	private Transform targetTranform;

	private float xOriginalScale;
	private float zOriginalScale;
	private float yTargetOriginalPos; 
	private float originalAlpha;

	public bool hideAtStart;

	// Use this for initialization
	void Start ()
	{
		this.gameObject.SetActive (true);
		if (hideAtStart == true) {
			this.gameObject.SetActive (false);
		} else {
			this.gameObject.SetActive (true);
		}
		xOriginalScale = this.transform.localScale.x;
		zOriginalScale = this.transform.localScale.z;
		// The target's starting height is the reference; at that height the shadow keeps its
		// original scale and alpha.
		yTargetOriginalPos = targetTranform.position.y;
		originalAlpha = this.gameObject.GetComponent<MeshRenderer> ().material.color.a;

	
	
	}
	
	// Update is called once per frame
	void Update ()
	{

		var xTargetPos = targetTranform.position.x;
		var zTargetPos = targetTranform.position.z;

		this.transform.position = new Vector3 (xTargetPos, this.transform.position.y, zTargetPos);
		// The factor grows by scalingFactor for each unit the target rises above its starting
		// height: with a start of 1 and a current height of 2 it is 2, so scale and alpha halve.
		// At or below the starting height they stay as they were at Start.
		var heightAboveStart = targetTranform.position.y - yTargetOriginalPos;
		var scaledHeightFloat = 1 + (heightAboveStart > 0 ? heightAboveStart : 0) * scalingFactor; 
		float newScaleX = xOriginalScale / scaledHeightFloat;
		float newScaleZ = zOriginalScale / scaledHeightFloat;
		this.transform.localScale = new Vector3 (newScaleX,this.transform.localScale.y,newScaleZ);

		float newAlpha = originalAlpha / scaledHeightFloat;
		Color finalColor = this.gameObject.GetComponent<MeshRenderer> ().material.color;
		this.gameObject.GetComponent<MeshRenderer> ().material.color = new Color (finalColor.r,finalColor.g,finalColor.b,newAlpha);



	}
}
