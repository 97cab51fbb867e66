/*
 * Shows the current score in a label that pulses whenever a SCORE event arrives, and exposes its
 * own world-space centre. It subscribes in Start, unsubscribes in OnDestroy, and hides itself in
 * mission mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreWidget : MonoBehaviour
{
    public static ScoreWidget Instance;

    public Text m_ScoreCount;

    private Vector3 m_WorldPosition;

    bool wp_cached = false;
    public Vector3 WorldPosition
    {
        get
        {
            // Computed once on first read; later moves or resizes of the widget are not reflected.
            if (!wp_cached)
            {
                m_WorldPosition = this.GetComponent<RectTransform>().TransformPoint(this.GetComponent<RectTransform>().rect.center);
                wp_cached = true;
            }
            return m_WorldPosition;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        EventManager.Instance.Listen(EventType.SCORE, OnScoreUpdateEvent);

        UpdateWidget();

        if (MapManager.Instance.MISSION_MODE)
        {
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        EventManager.Instance.Forget(EventType.SCORE, OnScoreUpdateEvent);
    }

    public void OnScoreUpdateEvent(TrackingEvent evt)
    {
        UpdateWidget();
    }

    public void UpdateWidget()
    {
        // The text changes at the peak of the 0.1 s grow to 1.2x, then the widget shrinks back
        // over another 0.1 s.
        LeanTween.scale(gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.1f).setOnComplete((object w) => 
            {
                m_ScoreCount.text = GameManager.Instance.CurrentScore.ToString();

                LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.1f);
            });
    }
	
}
