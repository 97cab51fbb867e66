/*
 * Forces both colors fully opaque on Awake, whatever alpha the inspector held.
 */
using UnityEngine;

public class CharacterColor : Unlockable {

	public Material material;
	public Color color;
	public Color specialColor;

	void Awake () {
		this.color.a = 1f;
		this.specialColor.a = 1f;
	}

}
