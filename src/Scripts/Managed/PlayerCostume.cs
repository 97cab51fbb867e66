/*
 * Holds references to the player model's parts and applies one material to every listed body
 * renderer.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCostume : MonoBehaviour
{

    #region Unity callbacks

    public GameObject m_Head;
    public GameObject m_Arm_L;
    public GameObject m_Arm_R;

    public GameObject m_Body;

    public List<Renderer> m_BodyRenderers = new List<Renderer>();

    void Start()
    {

    }

    void Update()
    {

    }


    public void ApplyMaterialToBodyRenderers(Material m)
    {

        foreach (Renderer r in m_BodyRenderers)
        {
            r.material = m;
        }

    }

    #endregion
}
