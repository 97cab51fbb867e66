/*
 * Grid element that, when Detonate is called, hides its mesh, plays its explosion effect and
 * sound, emits a grid noise at its cell, and broadcasts that cell and BlastRadius through a static
 * event.
 */
using UnityEngine;
using UnityEngine.Networking;


public class Bomb : GridElement
{

    public delegate void BombDetonation(int x, int y, int z, int distance);
    /// <summary>
    /// Static, so subscribers hear every bomb; ClearEventListeners drops all of them at once.
    /// </summary>
    public static event BombDetonation OnDetonation;
    public static void ClearEventListeners()
    {
        OnDetonation = null;
    }

    public ParticleSystem m_ExplosionFX;
    public GameObject m_BombMesh;
    public AudioClip m_ExplosionSound;

    public SoundLoudness BombLoudness; //Sets the sound the bomb make.
    public int BlastRadius; //BlastRandius
    public void Detonate()
    {
        m_BombMesh.SetActive(false); // Hide mesh
        m_ExplosionFX.Play(); //Play FX
        SoundManager.Instance.Play(m_ExplosionSound); //Play sound
        // Grid coordinates are truncated to int for both the noise and the event.
        Vector3 grid = CurrentGridCase;
        GridSound.MakeSound(BombLoudness, (int)grid.x, (int)grid.y, (int)grid.z);
        // The event is null when nothing has subscribed; the check avoids a
        // NullReferenceException.
        if (OnDetonation != null)
            OnDetonation((int)grid.x, (int)grid.y, (int)grid.z, BlastRadius);
    }

    #region UNetVersion
    private void UNetVersion() { }
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		return base.OnSerialize(writer, forceAll);
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
	#endregion
}
