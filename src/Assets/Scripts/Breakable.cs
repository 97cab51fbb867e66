/*
 * Interactable that Break turns off. Outside the tutorial it starts a game session, then frees its
 * grid cell and breaks any linked breakables without further chaining. It plays a detached
 * particle effect and finally hides itself.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

public class Breakable : Interactable
{
    public ParticleSystem m_BreakingEffect;
    public AudioClip m_BreakingSound;
    protected bool m_IsBroken = false;

    public List<Breakable> m_CollateralDamage = new List<Breakable>();

    //Completly break that item
    public void Break()
    {
        if (!GameConstants.InTutorial)
        {
            GameManager.Instance.StartSession();
        }
        // Only this top-level call breaks collateral. Each linked item is broken with false, so
        // chains stop after one level and cannot loop back.
        Break(true);
        // The BREAK event fires once per Break() call, not once per collateral item.
        EventManager.Instance.FireEvent(EventType.BREAK);
    }

    public void Break(bool withCollateral)
    {
        m_IsBroken = true;
        // The object leaves the moving-object list and its cell is freed before it is hidden, so
        // the map no longer treats that cell as occupied.
        MapManager.Instance.CurrentActiveMovingObjects.Remove(this);
        MapManager.Instance.FreeCase(this.CurrentGridCase);
        if (withCollateral)
        {
            foreach (Breakable b in m_CollateralDamage)
            {
                b.Break(false);
            }
        }
        PlayEffect(); //Play effect if any
        this.gameObject.SetActive(false);
    }

    //Play the effect w/ the sound
    protected void PlayEffect()
    {
        if (m_BreakingEffect != null)
        {
            // Unparenting lets the effect keep playing after this object is deactivated at the end
            // of Break.
            m_BreakingEffect.transform.parent = null;
            m_BreakingEffect.Play();
            if (m_BreakingSound != null)
            {
                SoundManager.Instance.Play(m_BreakingSound);
            }
            // The detached effect object is scheduled for destruction three seconds later.
            Invoke("DestroyEffectGO", 3);
        }
    }

    protected void DestroyEffectGO()
    {
        Destroy(m_BreakingEffect.gameObject);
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
