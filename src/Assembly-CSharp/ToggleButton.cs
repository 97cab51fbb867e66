/*
 * Base for on/off setting buttons: subclasses supply the stored value and what to do on change,
 * while this class tracks IsOn and tints its icon, grey when off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour 
{
    protected Image m_Icon;
    protected Text m_Text;

    public bool IsOn = true;
    public string TextON;
    public string TextOFF;

    private Color OnColor;

	// Use this for initialization
	void Awake () 
    {
        // Takes the first Image on this object or its children; its inspector colour becomes the
        // "on" colour.
        m_Icon = GetComponentInChildren<Image>(); 
        OnColor = m_Icon.color;
	}

    void Start()
    {
        IsOn = GetStartingValue();
        DisplayState(GetStartingValue());
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    protected void DisplayState(bool isOn)
    {
        if (isOn)
        {
            m_Icon.color = OnColor;
        }
        else
        {
            m_Icon.color = Color.grey;
        }
    }

    public void OnClick()
    {
        // Flipped first so Action and the display both receive the new state.
        IsOn = !IsOn;
        Action(IsOn);
        DisplayState(IsOn);
    }

    protected virtual bool GetStartingValue()
    {
        Debug.LogWarning("[ToggleButton] Make sure to override the Action function");
        return IsOn;
    }

    protected virtual void Action(bool isOn)
    {
        Debug.LogWarning("[ToggleButton] Make sure to override the Action function");
    }
}
