/*
 * Drives a costume's look. On Start it caches every MeshRenderer under the object, gives each the
 * main material and pushes the scarf color to the scarf particles. ApplyMaterialToBodyRenderers
 * later swaps materials on that cached list, so the cache has to be filled first. A color scheme's
 * unlock state is checked by id: index 0 comes with the costume, and any other index needs
 * GetColorSchemePrefix plus that index.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterCostume : Unlockable
{
    private const string ColorSchemeIdSuffix = "_colorScheme_";
    public bool CostumeIsNew;
    public bool BlockIAP;
    public string GetURL;
	public Material m_MainMaterial;
	public Color m_ScarfColor;
	public GameObject m_Head;
	public GameObject m_Arm_L;
	public GameObject m_Arm_R;
	public GameObject m_Body;
    public ParticleSystem m_scarfParticles;
    [HideInInspector]
	public List<Material> m_AvailableColorSchemes = new List<Material>();

	protected List<Renderer> m_RenderersUsingMaterial = new List<Renderer>();

	protected void Start()
	{
		GetRenderersAndApplyMainMaterial();

	}

	public void GetRenderersAndApplyMainMaterial()
	{
		// Cleared first so calling this again doesn't add renderers to the list twice.
		m_RenderersUsingMaterial.Clear();
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
		for(int i = 0; i < renderers.Length; ++i)
		{
			m_RenderersUsingMaterial.Add(renderers[i]);
			renderers[i].material = m_MainMaterial;
		}
		SetScarfColor(m_ScarfColor);
	}

	public bool IsColorSchemeUnlocked(int i)
	{
		if (i > m_AvailableColorSchemes.Count)
		{
			Debug.LogError(name + " Unknown colorscheme index : " + i);
			return false;
		}

        // If the costume is unlocked
		if (UserCollection.Instance.IsItemUnlocked(ItemRealId))
		{
            // Default colorscheme
            if (i == 0)
            {
                return true;
            }

            // Costume specific colorscheme
            if (UserCollection.Instance.IsItemUnlocked(GetColorSchemePrefix() + i))
			{
				// Reached only for an unlocked costume whose scheme id is unlocked too; e.g. index
				// 2 checks ItemRealId followed by "_colorScheme_2".
				return true;
			}
		}
		// A scheme on a locked costume ends here as false, even if the scheme's own id is
		// unlocked.
		return false;
	}

    public void ApplyMaterialToBodyRenderers(Material m)
    {
        foreach (var item in m_RenderersUsingMaterial)
        {
            // The Exception renderer keeps its current material; when Exception is null, every
            // cached renderer is changed.
            if (this.Exception == null||  this.Exception != item)
            item.material = m;
        }
    }


    public Renderer Exception;
	public void SetScarfColor(Color scarfColor)
	{
		m_ScarfColor = scarfColor;

		if (m_scarfParticles != null)
		{
			m_scarfParticles.startColor = scarfColor;
		}
	}
	
	public string GetColorSchemePrefix()
	{
		return ItemRealId + ColorSchemeIdSuffix;
	}
}
