/*
 * Scales an element every frame by its horizontal distance from the carousel center and can also
 * raise it by the same ratio. Carousel fills the hidden fields in Start.
 */
using UnityEngine;

using UnityEngine.UI;

public class CarouselElement:MonoBehaviour{
	[HideInInspector]
	public Transform m_CarouselCenter;
	[HideInInspector]
	public float MaxDistance = 10f;

	[HideInInspector]
	public float HighlightedScale = 1f;

	[HideInInspector]
	public float NormalScale = 0.5f;

    public string Name;

    public bool UpdateLocalY;
    public float HighlightedY = -1.8f;

    protected bool currentHighlightState;





    void Update(){
        // Linear falloff clamped at MaxDistance: with scales 1 and 0.5 and MaxDistance 10, an
        // element 4 units away gets 1 - 0.4*0.5 = 0.8, and 10 or more units gives 0.5.
        float s = HighlightedScale - (Mathf.Min (Mathf.Abs (this.transform.position.x - m_CarouselCenter.position.x) / MaxDistance, 1f) * (HighlightedScale - NormalScale));
		this.transform.localScale = new Vector3 (s, s, s);
        if (UpdateLocalY) {
            // The same 0 to 1 ratio is added to HighlightedY, so the centered element sits at
            // HighlightedY and distant ones up to one unit higher.
            float newY = Mathf.Min(Mathf.Abs(this.transform.position.x - m_CarouselCenter.position.x) / MaxDistance, 1f) * 1f + HighlightedY;
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, newY, this.transform.localPosition.z);
        }
    }
}
