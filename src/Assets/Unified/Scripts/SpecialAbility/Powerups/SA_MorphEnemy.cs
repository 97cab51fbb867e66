/*
 * Disguises the player as an enemy for morphDuration seconds of scaled time. StartMorphing swaps
 * in alternativeBody, hides the default costume, sets CamouflageState to HIDDEN and blocks running
 * and dashing. StopMorphing undoes each of these steps. Here the Chronometer is started in
 * TriggerAbility, before StartMorphing runs.
 */
using UnityEngine;

public class SA_MorphEnemy : InstantAbility
{
    private Chronometer chrono;
    public float morphDuration;
    public Transform abilityBodyRoot;
    public GameObject alternativeBody;
    public GameObject m_SelfGameObject;

    public override void TriggerAbility()
    {
        chrono = gameObject.AddComponent<Chronometer>();
        chrono.Init(morphDuration, ChronometerMode.SCALED, StopMorphing);
        chrono.StartChrono();
        StartMorphing();
    }

    public void StartMorphing()
    {
        Debug.Log("Enemy costume Mode ON");

        PlayerControl.Instance.SetupAlternativeBody(alternativeBody);
        m_SelfGameObject.SetActive(true);
        HideDefaultCostume();

        PlayerControl.Instance.CamouflageState = MovableState.HIDDEN;
        PlayerControl.Instance.PreventRunning();
        PlayerControl.Instance.PreventDashing();
    }

    public void StopMorphing()
    {
        Debug.Log("Enemy costume Mode OFF");

        PlayerControl.Instance.RemoveAlternativeBody(alternativeBody, abilityBodyRoot);
        m_SelfGameObject.SetActive(false);
        ShowDefaultCostume();

        PlayerControl.Instance.CamouflageState = MovableState.NORMAL;
        PlayerControl.Instance.AllowRunning();
        PlayerControl.Instance.AllowDashing();
        if (chrono != null)
        {
            chrono.StopChrono();
            // The component is destroyed but the field keeps its reference. CancelAbility nulls
            // the field before calling StopMorphing, so that path skips this block.
            Destroy(chrono);
        }
    }

    private void HideDefaultCostume()
    {
        PlayerControl.Instance.m_Costume.gameObject.SetActive(false);
    }

    private void ShowDefaultCostume()
    {
        PlayerControl.Instance.m_Costume.gameObject.SetActive(true);
    }

    /// <summary>
    /// Cancelling always runs StopMorphing, which restores body, costume and movement even if the
    /// timer already ended.
    /// </summary>
    public override void CancelAbility()
    {
        if (chrono != null)
        {
            Destroy(chrono);
            chrono = null;
        }
        StopMorphing();
    }
}
