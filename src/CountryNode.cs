/*
 * Marks a map node as empty, enemy or player, with a name, a level from 0 to 5 and a group; on
 * Awake, any node not set to None shows its CountrySprite in CountryImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountryNode : MonoBehaviour {
	public enum Type {
		None,
		Enemy,
		Player
	}
	public Type EnemyType;
	public string EnemyName;

	[Range(0,5)]
	public float Level;

	public enum Groups {
		GroupA,GroupB
	}
	public Groups Group;

	public Image CountryImage;
	public Sprite CountrySprite;

	void Awake () {
		if(EnemyType!=Type.None){
			CountryImage.sprite = CountrySprite;
		}
	}
	
	void Start () {
	}
	
}
