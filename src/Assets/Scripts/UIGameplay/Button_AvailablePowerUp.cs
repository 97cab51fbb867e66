/*
 * Drives the on-screen button for the one power-up that PowerUpManager holds: it shows that
 * power-up's icon, scales the button in when one is available and down to zero when none is, and
 * spends it when pressed. Awake publishes the component as the static Instance. Start syncs the
 * display and subscribes UpdateButtonState to the static PowerUpManager.OnPowerUpChange event, and
 * OnDestroy removes it so the event keeps no reference to a destroyed button. After a successful
 * use, a ping-pong pulse runs, and its completion refreshes the state again. Shake plays a sound
 * and wiggles the button sideways without stacking wiggles.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Button_AvailablePowerUp : MonoBehaviour {
    
    public static Button_AvailablePowerUp Instance;

    public List<Sprite> PowerUpIcons = new List<Sprite>();
    public AudioClip ShakeSound;
    public AudioClip PowerUpSound;

    public Image m_DisplayedPowerUpIcon;

    private Vector3 m_WorldPosition;
    private bool wp_cached;
    /// <summary>
    /// World-space centre of the RectTransform, computed on the first read and then cached, so
    /// later layout changes are not reflected.
    /// </summary>
    public Vector3 WorldPosition {
        get{
            if (!wp_cached){
                var tc = GetComponent<RectTransform>().rect.center;
                m_WorldPosition = GetComponent<RectTransform>().TransformPoint(tc);
                wp_cached = true;
            }
            return m_WorldPosition;
        }
    }

    void Awake(){
        Instance = this;
    }

	// Use this for initialization
	void Start () {
        UpdateButtonState();
        PowerUpManager.OnPowerUpChange += UpdateButtonState;
	}

    void OnDestroy(){
        PowerUpManager.OnPowerUpChange -= UpdateButtonState;
    }
    
    int tweenshake = 0;
    public float ShakeDuration = 0.05f;
    public void Action(){
        bool ok = PowerUpManager.Instance.TryUseAvailablePowerUp();
        if (ok){
            LeanTween.scale(gameObject, 
                new Vector3(1.2f, 1.2f, 1.2f), 0.1f)
                .setLoopPingPong(1)
                .setOnComplete((object w) =>
                {
                    UpdateButtonState();
                });
            SoundManager.Instance.Play(PowerUpSound);
        }
    }
    int lt = -1;
    public void UpdateButtonState(){
        PowerUp p = PowerUpManager.Instance.AvailablePowerUp;
        if (m_DisplayedPowerUpIcon == null){
            m_DisplayedPowerUpIcon = transform.Find("Power Up Icon").GetComponent<Image>();
            Debug.LogError("Using Hack for Power Up Button..");
        }
        // Cancelling the previous scale tween stops an earlier show or hide from finishing after
        // this one and overriding the new scale.
        if (lt != -1) LeanTween.cancel(lt);
        if (p != null){
            // PowerUpIcons must be ordered by PowerUpType value, because the enum's integer value
            // indexes the list.
            m_DisplayedPowerUpIcon.sprite = PowerUpIcons[(int)p.Type];
            lt = LeanTween.scale(gameObject, Vector3.one, 0.25f)
                .setOnComplete((object w) =>
                {
                    LeanTween.scale(gameObject, 
                        new Vector3(1.2f, 1.2f, 1.2f), 0.1f)
                        .setLoopPingPong(1);
                })
                .id;
        } else {
            lt = LeanTween.scale(gameObject, Vector3.zero, 0.25f).id;
        }
    }
    public void Shake(){
        SoundManager.Instance.Play(ShakeSound);
        if (!LeanTween.isTweening(tweenshake)){
            tweenshake = LeanTween.moveLocalX(gameObject, 
                transform.localPosition.x - 5f, ShakeDuration)
                .setLoopPingPong(3).id;
        }
    }
}
