/*
 * Holds public arrays of several types for editing in the Inspector, with no behaviour of its own.
 */
using UnityEngine;

public class ListTester : MonoBehaviour
{

	public int[] integers;
	public Vector3[] vectors;
	public ShopItem[] colorPoints;
	public Transform[] objects;

}
