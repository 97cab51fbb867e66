/*
 * Blends between two themes as the player crosses a band of 20 grid cells in Z that starts at this
 * object. Start takes both themes' sun, background material, particle system and background object
 * from ThemeManager, shows the end sun at zero intensity, and subscribes to the player's
 * about-to-move event. Each move that lands inside the band tweens both suns and backgrounds
 * toward the fraction of the band reached, over the move's duration, and swaps particle systems at
 * the halfway point.
 */
using UnityEngine;

public class ThemeTransition : MonoBehaviour
{

    #region properties
    public int ThemeStart;
    public int ThemeEnd;

    protected Light StartLight;
    protected Light EndLight;

    protected Material StartBackground;
    protected Material EndBackground;

    protected ParticleSystem StartPS;
    protected ParticleSystem EndPS;

    protected GameObject StartBackgroundGO;
    protected GameObject EndBackgroundGO;

    private float transitionStartZ;
    private float transitionEndZ;

    private ParticleSystem.EmissionModule _pem;

    #endregion

    #region LeanTweenIdentifier

    private int LT_lightCurrent;
    private int LT_lightNext;
    private int LT_backgroundCurrent;
    private int LT_backgroundNext;
    #endregion

    // Use this for initialization
    void Start()
    {
        StartLight = ThemeManager.Instance.m_Suns[ThemeStart];
        StartBackground = ThemeManager.Instance.m_BackgroundMaterials[ThemeStart];

        EndLight = ThemeManager.Instance.m_Suns[ThemeEnd];
        EndBackground = ThemeManager.Instance.m_BackgroundMaterials[ThemeEnd];

        StartPS = ThemeManager.Instance.m_ParticleSystems[ThemeStart];
        EndPS = ThemeManager.Instance.m_ParticleSystems[ThemeEnd];

        StartBackgroundGO = ThemeManager.Instance.m_BackgroundGO[ThemeStart];
        EndBackgroundGO = ThemeManager.Instance.m_BackgroundGO[ThemeEnd];

        transitionStartZ = transform.position.z;
        // With CaseScale.z of 1 and this object at z 100, the band runs from 100 to 120.
        transitionEndZ = transitionStartZ + (20f * GridElement.CaseScale.z);

        TransitionToTheme();
        // Runs the handler once with the player's current position and zero duration, so the blend
        // matches where the player already stands.
        PlayerControl_Instance_OnMovableAboutToMove(PlayerControl.Instance.transform.position, 0);
    }

    public void TransitionToTheme()
    {
        EndLight.intensity = 0;
        EndLight.gameObject.SetActive(true);

        EndBackgroundGO.SetActive(true);
        PlayerControl.Instance.OnMovableAboutToMove += PlayerControl_Instance_OnMovableAboutToMove;
        
    }

    void OnDestroy()
    {
        PlayerControl.Instance.OnMovableAboutToMove -= PlayerControl_Instance_OnMovableAboutToMove;
    }

    private void PlayerControl_Instance_OnMovableAboutToMove(Vector3 destinationRealWorld, float duration)
    {
        // Destinations outside the band are ignored, leaving the blend where the last in-band move
        // put it.
        if (destinationRealWorld.z < transitionStartZ ||
            destinationRealWorld.z > transitionEndZ)
            return;

        // Example: a destination at z 105 in a 100 to 120 band gives alpha 0.25, tweening the
        // start background to alpha 0.75, the start sun to 0.9375, the end sun to 0.3125 and the
        // end background to alpha 0.25.
        float alpha = (destinationRealWorld.z - transitionStartZ) / (transitionEndZ - transitionStartZ);
        alpha = Mathf.Clamp01(alpha);

        // Running tweens are cancelled first so that a quick new move does not leave two tweens
        // writing the same light or material.
        LeanTween.cancel(LT_lightCurrent);
        LeanTween.cancel(LT_lightNext);
        LeanTween.cancel(LT_backgroundCurrent);
        LeanTween.cancel(LT_backgroundNext);

        LT_backgroundCurrent = LeanTween.value(this.gameObject, updateCurrentMaterial,
            StartBackground.color, new Color(1, 1, 1, 1 - alpha), duration).id;
        LT_lightCurrent = LeanTween.value(this.gameObject, updateCurrentLight,
            StartLight.intensity, 1.25f - (alpha * 1.25f), duration).id;

        LT_backgroundNext = LeanTween.value(this.gameObject, updateNextMaterial,
            EndBackground.color, new Color(1, 1, 1, alpha), duration).id;
        LT_lightNext = LeanTween.value(this.gameObject, updateNextLight,
            EndLight.intensity, 1.25f * alpha, duration).id;

        if (alpha >= 0.5f)
        {
            _pem = StartPS.emission;
            _pem.enabled = false;
            _pem = EndPS.emission;
            _pem.enabled = true;
            EndPS.Play();
        }
        else
        {
            _pem = StartPS.emission;
            _pem.enabled = true;
            StartPS.Play();
            _pem = EndPS.emission;
            _pem.enabled = false;
        }
    }
    /// <summary>
    /// These callbacks write the tweened values into the shared lights and materials that
    /// ThemeManager also holds.
    /// </summary>
    public void updateCurrentLight(float i)
    {
        StartLight.intensity = i;
    }
    public void updateNextLight(float i)
    {
        EndLight.intensity = i;
    }
    public void updateCurrentMaterial(Color i)
    {
        StartBackground.color = i;
    }
    public void updateNextMaterial(Color i)
    {
        EndBackground.color = i;
    }
}
