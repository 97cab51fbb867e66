/*
 * Grid-based detection area that turns with its owner. Awake points every listed case at this
 * root. TryShowSelfAndChildren snaps the current facing to one of four axis directions and moves
 * every case to the given grid position. Only after all cases have moved does it ask each one to
 * show itself for the given height. Disable and HideSelfAndChildren only call into FirstRow, and
 * their effect on the rest of the cases depends on DetectionFieldCase.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectionField : MonoBehaviour
{

    public bool DEBUG_ShowLog;

    public List<DetectionFieldCase> FirstRow = new List<DetectionFieldCase>();
    public List<DetectionFieldSpecialCase> SpecialCases = new List<DetectionFieldSpecialCase>();

    public Vector2 CurrentOrientation;

    // Use this for initialization
    void Awake()
    {
        // The orientation is set before the cases get their root, so they can read a valid facing
        // as soon as they start.
        UpdateCurrentOrientation();

        foreach (DetectionFieldCase d in FirstRow)
        {
            d.SetRoot(this);
        }

        foreach (DetectionFieldSpecialCase d in SpecialCases)
        {
            d.SetRoot(this);
        }


    }



    public void Disable()
    {
        foreach (DetectionFieldCase d in FirstRow)
        {
            d.DisableSelfAndHideChildren();
        }
    }

    public void HideSelfAndChildren()
    {
        foreach (DetectionFieldCase d in FirstRow)
        {
            d.HideSelfAndHideChildren();
        }
    }

    public void TryShowSelfAndChildren(float height, int x, int y, int z)
    {
        UpdateCurrentOrientation();


        // All positions are updated before any show call, so no case is shown at a stale location.
        // Special cases go first in both passes.
        foreach (DetectionFieldSpecialCase d in SpecialCases)
        {
            d.UpdateRealGridCase(x, y, z);
        }

        foreach (DetectionFieldCase d in FirstRow)
        {
            d.UpdateRealGridCase(x, y, z);
        }

        foreach (DetectionFieldSpecialCase d in SpecialCases)
        {
            d.TryShowSelfAndChildren(height);
        }

        foreach (DetectionFieldCase d in FirstRow)
        {
            d.TryShowSelfAndChildren(height);
        }

    }


    /// <summary>
    /// The y angle is split into 90-degree sectors centred on the axes. For example, 100° gives
    /// (1,0), 200° gives (0,-1), and 340° falls in the wrap-around sector and gives (0,1).
    /// </summary>
    protected void UpdateCurrentOrientation()
    {
        float yAngle = transform.eulerAngles.y;

        if (yAngle < 45 || yAngle >= 315)
        {
            CurrentOrientation = new Vector2(0, 1);
        }
        else if (yAngle < 135)
        {
            CurrentOrientation = new Vector2(1, 0);
        }
        else if (yAngle < 225)
        {
            CurrentOrientation = new Vector2(0, -1);
        }
        else
        {
            CurrentOrientation = new Vector2(-1, 0);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (DEBUG_ShowLog)
        {
            CurrentOrientation.ToString();
        }
    }
}
