/*
 * Scrolls a material's texture offset on the chosen axes by tweening a value from 0 to
 * MaxTextureOffset over AnimDuration seconds, repeating without end.
 */
using UnityEngine;

public class MaterialAnimation : MonoBehaviour {
  public Material AnimatedMaterial;
  public float MaxTextureOffset = 1;
  public float AnimDuration = 5.0f;
  public LeanTweenType EaseType;
  public bool X;
  public bool Y;

  private Vector2 offset;

	// Use this for initialization
	void Start () {
      // Starting from the material's current offset keeps any axis that is not animated at its
      // value; the shared material changes, so every renderer using it scrolls.
      offset = AnimatedMaterial.mainTextureOffset;
    LeanTween.value(gameObject, UpdateMaterialOffset, 0, MaxTextureOffset, AnimDuration).setRepeat(-1);
    }

  public void UpdateMaterialOffset(float t) {
	  if (X)
				offset.x = t;
		if (Y)
				offset.y = t;
      AnimatedMaterial.mainTextureOffset = offset;
    }


	// Update is called once per frame
	void Update () {
      
	}
}
