/*
 * Keeps a UI element over a world object by projecting its position to screen space and then into
 * PanelRect's local space, each frame while FollowGameObject is set.
 */
using UnityEngine;

public class UIFollowGameObject : MonoBehaviour 
{
    public static UIFollowGameObject Instance;

    public RectTransform PanelRect;
    public Transform TransformToFollow;

    public bool FollowGameObject = false;

    Vector3 screenPos;
    Vector2 res;

    public Camera OverrideMainCamera;

    void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update () 
    {
        if (FollowGameObject)
        {
            SetPosition();
        }
	}

    public void SetPosition()
    {
        // Uses OverrideMainCamera when assigned, otherwise Camera.main, for both conversion steps.
        if (OverrideMainCamera != null)
        {
            screenPos = OverrideMainCamera.WorldToScreenPoint(TransformToFollow.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(PanelRect, screenPos, OverrideMainCamera, out res);
        }
        else
        {
            screenPos = Camera.main.WorldToScreenPoint(TransformToFollow.position);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(PanelRect, screenPos, Camera.main, out res); 
        }

        // res is in PanelRect's local space, so it lines up when PanelRect is this object's
        // parent; z becomes 0.
        transform.localPosition = res;
    }
}
