/*
 * Shows the number returned by GetWidgetValue, which subclasses override, in this object's Text.
 * The value is formatted with ForcedFormat and followed by Suffix. Start refreshes once, or every
 * UpdateFrequency seconds after 0.05 seconds when UpdateFrequently is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Widget : MonoBehaviour {
    protected GameObject m_SelfGameObject;
    protected Text m_Text;
    public bool UpdateFrequently;
    public float UpdateFrequency = 0.5f;
    public string Suffix = string.Empty;
    public string ForcedFormat = string.Empty;

    #region Initialization
    void Awake () {
        m_SelfGameObject = gameObject;
        m_Text = GetComponent<Text>();
    }

    void Start ()
    {
        if(UpdateFrequently)
        {
            InvokeRepeating("UpdateValues", 0.05f, UpdateFrequency);
        }
        else
        {
            UpdateValues();
        }
    }

    void OnEnable () {
        
    }

    public virtual void UpdateValues () {
        // Getting the variables to put on the Widget
        m_Text.text = this.GetWidgetValue().ToString(this.ForcedFormat) + this.Suffix;
    }

    public virtual float GetWidgetValue () {
        Debug.LogError("[Widget] You forgot to override this.");
        return -1f;
    }
    #endregion
}
