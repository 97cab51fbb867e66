/*
 * Shows a popup number that follows a game object, and animates it with LeanTween. A positive
 * value grows the popup in from zero scale the first time. Later changes pulse it to 1.25 and swap
 * the text at the peak. A negative value, or zero without displayZero, shrinks the popup away and
 * deactivates it. CurrentlyDisplayedInt remembers the last value so repeats are ignored, and ltid
 * holds the running tween so the next call can cancel it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpTimer : MonoBehaviour {

    public static PowerUpTimer Instance;
    public UIFollowGameObject m_FollowGOScript;
    private GameObject m_SelfGameObject;
    public Text m_Text;


    /// <summary>
    /// Any negative value here means the popup is hidden. A negative previous value selects the
    /// grow-in animation instead of the pulse.
    /// </summary>
    private int CurrentlyDisplayedInt = -1;
    private int ltid = -1;

    private void Awake()
    {
        Instance = this;
        m_SelfGameObject = gameObject;
    }

    // Use this for initialization
    void Start () {
        // The popup starts hidden and not following until the first DisplayTime call.
        m_FollowGOScript.FollowGameObject = false;
        m_SelfGameObject.SetActive(false);
    }

    public void DisplayTime(int n)
    {
        DisplayTime(n, false);
    }

    public void DisplayTime(int n, bool displayZero)
    {
        // Repeated values return before any tween is touched, so DisplayTime(3) twice animates
        // only once.
        if(n == CurrentlyDisplayedInt)
        {
            return;
        }

        if (ltid != -1)
        {
            // Stops the previous scale tween so it does not compete with the new animation.
            LeanTween.cancel(ltid);
        }
        if(n == 0)
        {
            if (displayZero)
            {
                if(CurrentlyDisplayedInt < 0)
                {
                    m_FollowGOScript.FollowGameObject = true;
                    m_SelfGameObject.SetActive(true);
                    m_SelfGameObject.transform.localScale = Vector3.zero;
                    m_Text.text = n.ToString();
                    ltid = LeanTween.scale(m_SelfGameObject, Vector3.one, 0.25f).id;
                }
                else
                {
                    // Pulse: the popup scales up for 0.125 s, the text changes at the peak, then
                    // it scales back to 1 in another 0.125 s. ltid is reassigned inside the
                    // callback so a later cancel hits the second tween.
                    ltid = LeanTween.scale(m_SelfGameObject, new Vector3(1.25f, 1.25f, 1.25f), 0.125f).setOnComplete(obj =>
                    {
                        m_Text.text = n.ToString();
                        ltid = LeanTween.scale(m_SelfGameObject, Vector3.one, 0.125f).id;
                    }).id;
                }
            }
            else
            {
                ltid = LeanTween.scale(m_SelfGameObject, Vector3.zero, 0.25f).setOnComplete(obj =>
                {
                    m_FollowGOScript.FollowGameObject = false;
                    m_SelfGameObject.SetActive(false);
                }).id;
            }
        }
        else if(n < 0)
        {
            ltid = LeanTween.scale(m_SelfGameObject, Vector3.zero, 0.25f).setOnComplete(obj =>
            {
                m_FollowGOScript.FollowGameObject = false;
                m_SelfGameObject.SetActive(false);
            }).id;
        }
        else
        {
            // Example: previous -1 and n=5 pops in from zero showing "5"; previous 5 and n=4
            // pulses to "4".
            m_SelfGameObject.SetActive(true);
            m_FollowGOScript.FollowGameObject = true;

            if (CurrentlyDisplayedInt < 0)
            {
                m_FollowGOScript.FollowGameObject = true;
                m_SelfGameObject.SetActive(true);
                m_SelfGameObject.transform.localScale = Vector3.zero;
                m_Text.text = n.ToString();
                ltid = LeanTween.scale(m_SelfGameObject, Vector3.one, 0.25f).id;
            }
            else
            {
                ltid = LeanTween.scale(m_SelfGameObject, new Vector3(1.25f, 1.25f, 1.25f), 0.125f).setOnComplete(obj =>
                {
                    m_Text.text = n.ToString();
                    ltid = LeanTween.scale(m_SelfGameObject, Vector3.one, 0.125f).id;
                }).id;
            }
        }
        // The value is stored while its tween may still be playing, so the next comparison uses
        // the requested value, not the text on screen.
        CurrentlyDisplayedInt = n;
    }
}
