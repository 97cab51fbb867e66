/*
 * A grid cursor the player drags to pick a case near a spawn point and confirms with a quick tap.
 * SpawnOnGrid shows it at a grid case, sets how far it may move and stores the callback. While
 * active, Update drives MobileControls, which moves the cursor by the drag distance clamped to
 * that range and snaps it to the grid. A release within timeForTap of the press calls
 * ValidateSelection, which hides the cursor and passes the snapped case coordinates to the
 * callback.
 */
using UnityEngine;
using System;

public class MovableCaseSelector : Snappable
{
    protected Action<int, int, int> callbackOnValidate;

    public Vector2 MaxDistanceFromStartingPoint = new Vector2(2, 2);

    GameObject m_SelfGameObject;

    bool isActive = false;

    protected Vector2 touchBeginPosition;
    protected Vector2 touchEndPosition;
    protected Vector2 movement;

    protected float dX;
    protected float dY;
    protected float absdX;
    protected float absdY;

    public float MobileDistanceForOneCase = 50;

    protected Vector2 offset;
    protected float touchBeginTime;

    protected int repeat = -1;

    public Vector3 initialPosition;

    protected Vector2 mapIncline = new Vector2(.5f, 0.8f).normalized;
    protected Vector2 mapIncline2 = new Vector2(-1, .2f).normalized;
    public float timeForTap = 0.25f;

    public void SpawnOnGrid(Vector3 t, Vector2 maxDistanceFromSpawn, Action<int, int, int> OnValidate)
    {
        // The int casts truncate each coordinate toward zero.
        SpawnOnGrid((int)t.x, (int)t.y, (int)t.z, maxDistanceFromSpawn, OnValidate);
    }

    public void SpawnOnGrid(int x, int y, int z, Vector2 maxDistanceFromSpawn, Action<int, int, int> OnValidate)
    {
        // Each spawn replaces the previous callback and movement range.
        m_SelfGameObject.SetActive(true);
        transform.position = GridElement.GetRealWorldPositionFromGridCase(x, y, z);
        MaxDistanceFromStartingPoint = maxDistanceFromSpawn;
        isActive = true;
        callbackOnValidate = OnValidate;
    }

    public void HideSelector()
    {
        m_SelfGameObject.SetActive(false);
        isActive = false;
    }

    public void ValidateSelection()
    {
        HideSelector();
        if (callbackOnValidate != null)
        {
            // Read after HideSelector, so this is the last snapped position.
            Vector3 pos = CurrentGridCase;

            callbackOnValidate.Invoke((int)pos.x, (int)pos.y, (int)pos.z);
        }
    }


    void Awake()
    {
        // Caches the GameObject before HideSelector uses it.
        m_SelfGameObject = gameObject;
        m_SelfGameObject.SetActive(false);
        HideSelector();
    }
    // Update is called once per frame
    void Update()
    {
        if (isActive)
            MobileControls();
    }


    public void MobileControls()
    {

        if (Input.GetMouseButton(0))
        {
            // The press frame records the anchor: the pointer position, the cursor's world
            // position and the start time. Later frames measure from it.
            if (Input.GetMouseButtonDown(0))
            {
                touchBeginPosition = Input.mousePosition;
                repeat = -1;

                initialPosition = transform.position;
                touchBeginTime = Time.realtimeSinceStartup;
            }
            else
            {

                touchEndPosition = Input.mousePosition;
                movement = touchEndPosition - touchBeginPosition;

                // dX and dY project the drag onto two inclined map axes, but they do not feed the
                // offset computed below.
                dX = Vector2.Dot(movement, mapIncline2);
                dY = Vector2.Dot(movement, mapIncline);

                absdX = Mathf.Abs(dX);
                absdY = Mathf.Abs(dY);

                // The offset is measured in cases. With MobileDistanceForOneCase 50 and a range of
                // 2, a 130-pixel drag to the right gives 2.6, which is clamped to 2. Screen x maps
                // to world x and screen y maps to world z.
                offset = new Vector2(Mathf.Clamp(movement.x / MobileDistanceForOneCase, -MaxDistanceFromStartingPoint.x, MaxDistanceFromStartingPoint.x),
                Mathf.Clamp(movement.y / MobileDistanceForOneCase, -MaxDistanceFromStartingPoint.y, MaxDistanceFromStartingPoint.y));

                transform.position = initialPosition + new Vector3(offset.x * GridElement.CaseScale.x, 0f, offset.y * GridElement.CaseScale.z);

                SnapToGrid();
            }
        }

        else if (Input.GetMouseButtonUp(0))
        {
            // Only a release within timeForTap of the press validates. A quick press and release
            // confirms even after a small move, while a longer hold releases without confirming.
            if (Time.realtimeSinceStartup < touchBeginTime + timeForTap)
            {
                ValidateSelection();
            }
        }
    }
    /// <summary>
    /// Only BASIC cases are accepted.
    /// </summary>
    bool IsCaseCompatible(CaseType t)
    {
        if (t == CaseType.BASIC)
            return true;

        return false;
    }

    private void UNetVersion()
    {

    }

    public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }

    public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
