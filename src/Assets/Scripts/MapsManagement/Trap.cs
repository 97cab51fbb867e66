/*
 * Base class for grid traps: each trap subscribes to the static player movement event in Start
 * and, on each move, compares the player's cached grid cell with its own on X and Z only. A match
 * while m_TrapActive is set calls ApplyTrapEffect, which subclasses override.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Trap : Snappable
{
    #region Member Variables
    public bool DEBUG_ShowLog = false;
    /// <summary>
    /// Subclasses clear this to stop further triggering.
    /// </summary>
    public bool m_TrapActive = true;
    public bool Breakable = false;
    /// <summary>
    /// Length that subclasses hand to ScoreTimer before their effect is undone.
    /// </summary>
    public int ScoreDuration = 5;

    protected GameObject m_SelfGameObject;
    protected MapManager m_MapManager;
    #endregion

    #region Functions

    // Use this for initialization
    private void Awake()
    {
        m_SelfGameObject = this.gameObject;
    }

    void Start()
    {
        m_MapManager = MapManager.Instance;
        // The event is static, so the handler must be removed in OnDestroy or the event keeps
        // calling into the destroyed trap.
        PlayerControl.OnPlayerMovement += TryDetectPlayer;
        if (m_MapManager == null)
        {
            Debug.LogError("well fuck");
        }
    }

    void OnDestroy()
    {
        PlayerControl.OnPlayerMovement -= TryDetectPlayer;
    }

    public virtual void TryDetectPlayer()
    {
        Vector3 CachedGridCase = PlayerControl.CachedGridCase;
        Vector3 m_Position = CurrentGridCase;

        if (DEBUG_ShowLog)
            Debug.Log(this.name +" Player has moved. Trying to detect on " + CurrentGridCase + " and player is " + PlayerControl.Instance.CurrentGridCase);
        // Height is not compared, so a player above or below the trap still triggers it.
        if ((int)CachedGridCase.x == (int)m_Position.x && (int)CachedGridCase.z == m_Position.z && m_TrapActive)
            ApplyTrapEffect();
    }

    public virtual void ApplyTrapEffect()
    {
        Debug.LogError("You must override this!");
    }
    #endregion




    #region O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O-O
    #region UNetVersion
    void UNetVersion()
    {

    }
    #endregion
    #region SERIALIZE/DESERIALIZE
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }
    // Called when a new entity enters scope (or when it configures for the first time)
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
    #endregion
    #endregion
}
