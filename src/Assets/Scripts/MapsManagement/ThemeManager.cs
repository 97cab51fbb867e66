/*
 * Holds one scene-wide instance that owns each theme's sun, background material, particle system
 * and background object in parallel lists indexed by theme number. ShowThemeInstantly switches to
 * one theme at once by dimming every sun, making every background transparent and stopping every
 * particle system, then restoring only the chosen index. ThemeTransition reads the same lists to
 * blend between two themes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThemeManager : MonoBehaviour
{

    public static ThemeManager Instance;

    public List<Light> m_Suns = new List<Light>();
    public List<float> m_SunsLightIntensity = new List<float>();
    public List<Material> m_BackgroundMaterials = new List<Material>();
    public List<ParticleSystem> m_ParticleSystems = new List<ParticleSystem>();
    public List<GameObject> m_BackgroundGO = new List<GameObject>();
    private ParticleSystem.EmissionModule _pem;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    public void ShowThemeInstantly(int i)
    {
        foreach (Light l in m_Suns)
        {
            l.intensity = 0f;
        }
        // Index i must be valid in the suns, intensities, materials and particle lists alike.
        m_Suns[i].gameObject.SetActive(true);
        m_Suns[i].intensity = m_SunsLightIntensity[i];

        foreach (Material l in m_BackgroundMaterials)
        {
            l.color = new Color(1, 1, 1, 0);
        }
        m_BackgroundMaterials[i].color = Color.white;

        foreach (ParticleSystem p in m_ParticleSystems)
        {
            p.Stop();
            // EmissionModule is a handle, so enabling it through this copy still changes the
            // particle system.
            _pem = p.emission;
            _pem.enabled = false;
        }
        _pem = m_ParticleSystems[i].emission;
        _pem.enabled = true;
        m_ParticleSystems[i].Play();
    }

    public void ShowThemeInstantly(MapThemes m)
    {
        switch (m)
        {
            case MapThemes.NORMAL:
                ShowThemeInstantly(0);
                break;
            case MapThemes.NIGHT:
                ShowThemeInstantly(1);
                break;
            case MapThemes.SNOW:
                ShowThemeInstantly(2);
                break;
            case MapThemes.MYSTIC:
                ShowThemeInstantly(3);
                break;
            default:
                break;
        }
    }

}
