/*
 * Runs a targeted ability's aiming phase: triggering it can hide the player body, shows the child
 * "AVAILABLE CASES" grid with a scale-up tween, marks each aim case as usable or not by height,
 * and turns on slow motion. While aiming, a released mouse click made with no UI element selected
 * is raycast into the world. The hit collider's grid cell is passed to ValidateTargetAbility,
 * which subclasses override to act. Disabling undoes the slow motion, tween and body hiding and
 * deactivates this object.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class TargetAbility : SpecialAbility
{
    #region Member Variables
    protected bool AimingInProgress;
    public Vector2 AimingCursorOffset;
    public Vector2 Amplitude;
    private GameObject m_AimCases;
    [HeaderAttribute("4x 1/2n(n+1)")]
    public List<AimCase> AimCases = new List<AimCase>();
    public bool HideBodyDuringAiming = true;

    // Height Settings
    public float MaxHeightDifference = 5;
    #endregion
    #region Overrides

    public override AbilityType AbilityType{ get { return AbilityType.TARGET; } }

    public override bool Targeting
    {
        get
        {
            return AimingInProgress;
        }
    }

    #endregion

    #region Functions
    public override void TriggerAbility()
    {
        if (HideBodyDuringAiming)
            PlayerControl.Instance.HideBody();
        // The object is activated before aiming so that Update runs and polls for the target
        // click.
        this.gameObject.SetActive(true);
        EnableAimingMode();
    }

    public void EnableAimingMode()
    {
        // A second call while aiming acts as a toggle and closes aiming instead.
        if (AimingInProgress)
        {
            DisableAimingMode();
            return;
        }
        m_AimCases.transform.localScale = Vector3.one;
        // Compatibility is judged against the height of the player's cached grid cell, within
        // MaxHeightDifference.
        float m_CurrentHeight = MapManager.Instance.GetCaseHeight(PlayerControl.CachedGridCase);
        foreach (var a in AimCases)
        {
            a.CheckIfCaseCompatible(m_CurrentHeight, MaxHeightDifference);
        }

        AimingInProgress = true;
        TimeManager.Instance.EnableSlowMo();
        // User Feedback
        m_AimCases.SetActive(true);
        m_AimCases.transform.localScale = Vector3.zero;
        LeanTween.scale(m_AimCases, Vector3.one, 0.2f);
    }

    public void DisableAimingMode()
    {
        AimingInProgress = false;
        TimeManager.Instance.DisableSlowMo();
        // User Feedback
        LeanTween.scale(m_AimCases, Vector3.zero, 0.2f).setOnComplete(x =>
        {
            m_AimCases.SetActive(false);
        });

        if (HideBodyDuringAiming)
            PlayerControl.Instance.ShowBody();
        this.gameObject.SetActive(false);
    }

    public void CancelAbility()
    {
        DisableAimingMode();
    }

    public virtual void ValidateTargetAbility(int x, int y, int z)
    {
        Debug.LogError("You Must override this");
    }
    #endregion

    #region Events
    private void Awake()
    {
        m_AimCases = transform.Find("AVAILABLE CASES").gameObject;
    }

    private void Update()
    {
        if (m_AimCases.activeSelf && Input.GetMouseButtonUp(0))
        {
            if (EventSystem.current.currentSelectedGameObject != null)
                return;
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The return value is ignored; with no hit within 500 units, hit keeps its default and
            // its collider is null, so nothing is validated.
            Physics.Raycast(ray, out hit, 500);
            if (hit.collider != null)
            {
                Debug.Log("Touched : " + hit.collider.name);
                Vector3 m_GridPosition = GridElement.GetGridCaseFromRealWorldPosition(hit.collider.transform.position);
                ValidateTargetAbility((int)m_GridPosition.x, (int)m_GridPosition.y, (int)m_GridPosition.z);
            }
        }
    }
    #endregion
}
