/*
 * Displays a keys counter as "earned/total" text and animates it. One animation is a scale pop
 * that refreshes the count from UserCollection. The other is a short horizontal shake with a
 * sound. The widget's world-space centre is computed once, on first read, and then cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeysWidget : MonoBehaviour
{
    #region Singleton

    public static KeysWidget Instance;

    #endregion

	#region Public Interface

	public float ShakeDuration = 0.05f;
    #endregion

    private Vector3 m_WorldPosition;
    private bool wp_cached = false;

    public Vector3 WorldPosition
    {
        get
        {
            // The centre is computed on first access only, so a later move or resize of the
            // RectTransform does not change the returned value.
            if (!wp_cached)
            {
                m_WorldPosition = transform.GetComponent<RectTransform>().TransformPoint(GetComponent<RectTransform>().rect.center);
                wp_cached = true;
            }

            return m_WorldPosition;
        }
    }

    public Text m_KeysCount;

	#region Private Interface
    private int tweenshake=0;
	#endregion

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    public void DisplayKeysCount(int n, int total)
    {
        m_KeysCount.text = n + "/" + total;
    }

    public void UpdateWidget(TrackingEvent evt)
    {
        LeanTween.scale(gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.1f).setOnComplete(
            (object w) =>
            {
                m_KeysCount.text = UserCollection.Instance.CurrentKeys.ToString();
                LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.1f);
            });
    }

	public void Shake(){
		SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);
        // The stored tween id stops a second shake from starting while one is still running; the
        // shake moves 5 units right and ping-pongs for 3 loops.
        if (!LeanTween.isTweening(tweenshake))
        {
            tweenshake=LeanTween.moveLocalX(this.gameObject, this.transform.localPosition.x + 5f, ShakeDuration).setLoopPingPong(3).id;
        }
	}
 
}
