/*
 * Builds a carousel entry for a costume. Awake clones the linked gameplay costume under this
 * object at half scale and keeps the clone as uiCostume. It also gives the clone an id prefixed
 * with "ui", so the display copy's id differs from the gameplay costume's. A child named
 * "Character Lock", if present, becomes the overlay that UpdateLock shows while the linked costume
 * is locked. Start runs UpdateLock once.
 */
using UnityEngine;

public class CarouselCharacterCostume : MonoBehaviour 
{
	public CharacterCostume uiCostume{ get; private set;}
	public CarouselElement carouselElement{ get; private set;}

	[Header("Link Gameplay Costume Here")]
	public CharacterCostume linkedCostume;
    public bool creationMode;


    public GameObject LockedGo;

    private int tweenshake;

    private float ShakeDuration = 0.05f;

    public void Awake()
    {
        if (transform.Find("Character Lock") != null)
            LockedGo = gameObject.transform.Find("Character Lock").gameObject;

        if (carouselElement == null)
			carouselElement = GetComponent<CarouselElement>();
		
		if (uiCostume == null)
		{
			GameObject go = Instantiate(linkedCostume.gameObject);
            // Forced active so the clone shows even when the source object is inactive.
            go.SetActive(true);
			Transform t = go.transform;
			t.SetParent(transform);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one*0.5f;
			// Looked up after parenting so the clone just added is among the children searched.
			uiCostume = GetComponentInChildren<CharacterCostume>();
			
			if (uiCostume == null)
				Debug.LogWarning("[" + gameObject.name + "] Unable To Find CharacterCostume in children");
		}
		
		if (linkedCostume != null && uiCostume != null)
			uiCostume.ItemUniqueId = "ui" + linkedCostume.ItemRealId;
		else
			Debug.LogWarning(" [CarouselCharacterCostume] Linked costume is null");
    }

    private void Start()
    {
        UpdateLock();
    }

    public void UpdateLock()
    {
        if (LockedGo != null)
        {
            if (linkedCostume.IsUnlocked)
            {
                LockedGo.SetActive(false);
            }
            else
            {
                LockedGo.SetActive(true);
            }
        }
    }

    public void ShakeLock()
    {

        SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);
        // The sound plays on every call, but a new tween starts only after the previous shake
        // ends, so rapid taps don't stack offsets. Each shake moves the overlay to local x 0.01
        // over 0.05 s and ping-pongs three times.
        if (!LeanTween.isTweening(tweenshake))
           tweenshake= LeanTween.moveLocalX(LockedGo, 0.01f, ShakeDuration).setLoopPingPong(3).id;
    }

}
