/*
 * Exposes ShopItem and Vector3 values, single and in arrays, for editing in the inspector, and has
 * no behaviour.
 */
using UnityEngine;

public class ColorPointTester : MonoBehaviour {
	public ShopItem point;
	public ShopItem[] points;

	public Vector3 vector;
	public Vector3[] vectors;
}
