/*
 * Displays the player's money and refreshes it on each MONEY event. The widget pops to 1.2 scale,
 * takes UserCollection's current amount at the peak, then scales back to 1. Only the widget
 * flagged mainWidget becomes the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyWidget:MonoBehaviour{
	public static MoneyWidget Instance;
	Vector3 m_WorldPosition;
	public Vector3 WorldPosition{
		get{ 
			// Computed once on first read and cached, so later layout or movement changes are not
			// reflected.
			if(wp_cached == false){
				m_WorldPosition = this.GetComponent<RectTransform> ().TransformPoint (this.GetComponent<RectTransform>().rect.center);
				wp_cached = true;
			}
			return m_WorldPosition;
		}
	}
	bool wp_cached;


	public Text m_MoneyCount;

    public bool mainWidget;

    void Awake () {
        if (mainWidget) {
            Instance = this;
        }
    }

	// Use this for initialization
	void Start () {
		EventManager.Instance.Listen (EventType.MONEY, OnMoneyUpdateEvent);
		UpdateWidget ();
	}

	public void OnMoneyUpdateEvent (TrackingEvent evt) {
		UpdateWidget ();
	}

	public void UpdateWidget () {
		LeanTween.scale (this.gameObject, new Vector3 (1.2f, 1.2f, 1.2f), 0.1f).setOnComplete (delegate(object w) {
			m_MoneyCount.text = UserCollection.Instance.CurrentMoney.ToString ();
			LeanTween.scale (this.gameObject, new Vector3 (1f, 1f, 1f), 0.1f);
		});
	}
}
