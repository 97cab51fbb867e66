/*
 * Horizontal ScrollRect carousel that tracks which element is centered and snaps to element
 * positions. Start pushes the center and scale settings to each CarouselElement. OnValueChanged
 * maps the normalized scroll x to HighlightedElementIndex and fires ValueChanged when it changes.
 * TrySnap chooses a snap once the drag has slowed, and the snap methods tween
 * horizontalNormalizedPosition through setScroll. SetCarouselState shows or collapses the
 * elements.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


public class Carousel:MonoBehaviour{
    public List<CarouselElement> m_ElementsInCarousel = new List<CarouselElement>();

    public float HighlightedScale = 1f;
    public float NormalScale = 0.5f;
    public float MaxDistance = 10f;


    public ScrollRect m_ScrollRect;

    public float SnapDuration = 0.5f;

    public float MinimumVelocityBeforeSnapping;

    public Transform m_CarouselCenter;

    public bool SnapToClosest;

    public Text m_ElementName;

    public Action ValueChanged;

    protected bool snappable;

    public int HighlightedElementIndex;

    public int lastHighlightedElementIndex;

    /// <summary>
    /// Id of the running snap tween; each snap cancels it first so that only one tween moves the
    /// scroll.
    /// </summary>
    int SnapLTid;



    /// <summary>
    /// Copies the shared settings into every element so that all of them scale against the same
    /// center and range.
    /// </summary>
    void Start(){
        foreach (CarouselElement element in m_ElementsInCarousel) {
            element.m_CarouselCenter = m_CarouselCenter;
            element.MaxDistance = MaxDistance;
            element.NormalScale = NormalScale;
            element.HighlightedScale = HighlightedScale;
        }

    }

    public void OnValueChanged(Vector2 nv){
        // Rounds to the nearest element: with 5 elements, nv.x = 0.6 gives 0.6*4+0.5 = 2.9, which
        // is index 2. Clamp01 keeps overscroll inside 0 to Count-1.
        HighlightedElementIndex = (int)(Mathf.Clamp01 (nv.x) * (m_ElementsInCarousel.Count - 1) + 0.5f);
        // The name, click sound and ValueChanged fire only when the index changes, not on every
        // scroll tick.
        if (HighlightedElementIndex != lastHighlightedElementIndex) {
            lastHighlightedElementIndex = HighlightedElementIndex;
            if (m_ElementName != null) {
                m_ElementName.text = m_ElementsInCarousel [HighlightedElementIndex].Name;
            }

            SoundManager.Instance.Play (SoundManager.Instance.CarouselClickSound);


            if (ValueChanged != null) {
                ValueChanged ();
            }
        }
    }



    /// <summary>
    /// Enabling reactivates the elements and tweens them to normal or highlighted scale over 0.25
    /// s. Disabling shrinks every element except the highlighted one to zero.
    /// </summary>
    public void SetCarouselState(bool enabled){
        if (enabled) {
            for (int i = 0; i < m_ElementsInCarousel.Count; i++) {
                m_ElementsInCarousel [i].gameObject.SetActive (true);
                if (i != HighlightedElementIndex) {
                    LeanTween.scale (m_ElementsInCarousel [i].gameObject, new Vector3 (NormalScale, NormalScale, NormalScale), 0.25f);
                } else {
                    // Element scripts are re-enabled only after this tween ends, so their
                    // per-frame scaling does not overwrite the tweened scale.
                    LeanTween.scale (m_ElementsInCarousel [i].gameObject, new Vector3 (HighlightedScale, HighlightedScale, HighlightedScale), 0.25f).setOnComplete (
                        delegate(System.Object x) {
                            foreach (CarouselElement element in m_ElementsInCarousel) {
                                element.enabled = true;
                            }
                        }
                    );
                }
            }
        } else {
            for (int i = 0; i < m_ElementsInCarousel.Count; i++) {
                // Disabled first so that CarouselElement.Update stops overwriting the scale the
                // tween sets.
                m_ElementsInCarousel [i].enabled = false;
                if (i != HighlightedElementIndex) {
                    LeanTween.scale (m_ElementsInCarousel [i].gameObject, Vector3.zero, 0.25f);
                }
            }
        }
    }

	public void TrySnap(){
        snappable = true;
		float velX = m_ScrollRect.velocity.x;
		// Acts only once the horizontal speed falls below MinimumVelocityBeforeSnapping; faster
		// scrolling is left to the ScrollRect.
		if (Mathf.Abs (velX) < MinimumVelocityBeforeSnapping) {
            SoundManager.Instance.Play(SoundManager.Instance.CarouselClickSound);
			snappable = false;
			if (SnapToClosest) {
				SnapToClosestValue ();
			} else if (velX <= 0) {
				SnapToNext ();
			} else {
				SnapToPrevious ();
			}
		}
        
    }

	/// <summary>
	/// Tweens to the nearer neighbouring element position. With 5 elements the increment is 0.25,
	/// so pos 0.6 gives x 2, posX 0.5 and next 0.75; since 0.1 &lt; 0.15, it snaps to 0.5.
	/// </summary>
	public void SnapToClosestValue(){
		LeanTween.cancel(SnapLTid);
		// Zeroing the velocity keeps ScrollRect inertia from moving the content against the tween.
		m_ScrollRect.velocity = Vector2.zero;
		var pos = m_ScrollRect.horizontalNormalizedPosition;
		var increment = 1f / (m_ElementsInCarousel.Count - 1f);
		var x = (int)(pos / increment);
		var posX = x * increment;
		var next = (x + 1) * increment;

		if (pos - posX < next - pos) {
			SnapLTid = LeanTween.value (this.gameObject, setScroll, pos, posX, SnapDuration).id;
		} else {
			SnapLTid = LeanTween.value (this.gameObject, setScroll, pos, next, SnapDuration).id;
		}

	}

	/// <summary>
	/// Floors to the element at or below pos, so pos 0.6 with increment 0.25 tweens to 0.5, and pos
	/// 0.5 stays at 0.5.
	/// </summary>
	public void SnapToPrevious(){
		LeanTween.cancel(SnapLTid);
		m_ScrollRect.velocity = Vector2.zero;
		var pos = m_ScrollRect.horizontalNormalizedPosition;
		var increment = 1f / (m_ElementsInCarousel.Count - 1f);
		var x = (int)(pos / increment);
		var posX = x * increment;
        SnapLTid = LeanTween.value (this.gameObject, setScroll, pos, posX, SnapDuration).id;
	}

	/// <summary>
	/// Targets the position one step above the floored one, so pos 0.6 or 0.5 with increment 0.25
	/// tweens to 0.75.
	/// </summary>
	public void SnapToNext(){
        LeanTween.cancel(SnapLTid);
        m_ScrollRect.velocity = Vector2.zero;
        var pos = m_ScrollRect.horizontalNormalizedPosition;
        var increment = 1f / (m_ElementsInCarousel.Count - 1f);
        var x = (int)(pos / increment);
        var next = (x + 1) * increment;
        
        SnapLTid = LeanTween.value(this.gameObject, setScroll, pos, next, SnapDuration).id;
    }



    public void setScroll (float a){
        m_ScrollRect.horizontalNormalizedPosition = a;
    }


   

    /// <summary>
    /// Valid only while HighlightedElementIndex is within the list.
    /// </summary>
    public CarouselElement GetCurrentSelectedElement () {
        return m_ElementsInCarousel [HighlightedElementIndex];
    }

    public int GetNuberOfEmlements () {
        return m_ElementsInCarousel.Count;
    }

}
