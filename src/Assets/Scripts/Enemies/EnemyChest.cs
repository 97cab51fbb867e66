/*
 * A chest-shaped enemy that stays shut, peeking from an ajar lid, until the player comes within
 * six cases; then it swings its lid open and shows a swaying head with its field of view on.
 * UpdateLidAndFOV runs on each player movement and chooses between OpenLid and CloseLid. Both
 * methods chain LeanTween callbacks and share headLT, the id of the single looping head or eye
 * tween, so each can cancel the other's loop. DeathAnimation opens the lid if needed, shows a dead
 * body and detaches the listeners.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyChest : Enemy {
    public GameObject m_Open_Head;
    public GameObject m_Ajar_Head;
    public GameObject m_AjarEyesGO;
    public GameObject m_ChestLidGO;
    public GameObject m_DeadBodyGO;

    /// <summary>
    /// Rotation of the open head, captured in Start. Each opening resets the head to it before the
    /// sway starts, so the sway does not drift.
    /// </summary>
    private Vector3 defaultEulerAngles;

    /// <summary>
    /// Set at the start of OpenLid and CloseLid, before their tweens finish, so repeated movement
    /// events do not restart an animation already under way.
    /// </summary>
    private bool LidOpen;
    
    /// <summary>
    /// LeanTween id of the current head sway or eye blink; it stays -1 until the first one starts.
    /// </summary>
    private int headLT = -1;

    // Use this for initialization
    void Start () {
        PlayerClone.OnCloneMovement         += UpdateFOV;
        // Only the player's movement drives the lid; clone movement just refreshes the FOV.
        PlayerControl.OnPlayerMovement      += UpdateLidAndFOV;
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.playOnAwake = false;
        m_AudioSource.clip = SoundManager.Instance.Basic_Move;
        m_AudioSource.spatialBlend = 1;
        
        if (m_Body == null) m_Body = transform.Find("BODY").gameObject;
        
        if (m_FieldOfDetection == null) m_FieldOfDetection = GetComponentInChildren<DetectionField>();
        
        if (GroundWalkingParticleSystem == null && transform.Find("BODY/walking ground particles") != null) GroundWalkingParticleSystem = transform.Find("BODY/walking ground particles").GetComponent<ParticleSystem>();
        
        CurrentStep = -1;
        
        CleanDefaultPath();

        if (TimeBetweenPathSteps < MovementAnimationDuration)
        {
            TimeBetweenPathSteps = MovementAnimationDuration;
        }

        transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase), transform.position.z);
        
        Bomb.OnDetonation += OnBombDetonation;
        GridSound.OnSoundPlay += OnSoundPlayed;
        
        TryFindPathToNextPatrolStep();
        UpdateFOV(true);
        
        if (m_SuspiciousGO != null) m_SuspiciousGO.transform.localScale = Vector3.zero;
        if (m_AlertedGO != null) m_AlertedGO.transform.localScale = Vector3.zero;

        // Starts closed: the lid settles ajar, the FOV is hidden, and idle begins once the tweens
        // finish.
        CloseLid();
        
        EventManager.Instance.Listen(EventType.PAUSE_GAME, onPauseGame);
        EventManager.Instance.Listen(EventType.RESUME_GAME, onResumeGame);
        
        defaultEulerAngles = m_Open_Head.transform.localEulerAngles;
    }
    
    private void OnDestroy()
    {
        // Unsubscribes from the static events so they no longer call into this component after it
        // is destroyed.
        PlayerClone.OnCloneMovement         -= UpdateFOV;
        PlayerControl.OnPlayerMovement      -= UpdateLidAndFOV;
        
        Bomb.OnDetonation -= OnBombDetonation;
        GridSound.OnSoundPlay -= OnSoundPlayed;

        CancelInvoke("MoveToNextPathStep");
        CancelInvoke("UpdateFOV");
        CancelInvoke("ArrivedAtCurrentDestination");
        
        EventManager.Instance.Forget(EventType.PAUSE_GAME, onPauseGame);
        EventManager.Instance.Forget(EventType.RESUME_GAME, onResumeGame);
    }

    public void UpdateLidAndFOV()
    {
        // The test is strictly below 6: at distance 5 the lid opens (or stays open) and the FOV
        // updates, while at 6 or more the lid closes.
        if (GridElement.DistanceFromGridCase(PlayerControl.CachedGridCase, CurrentGridCase) < 6)
        {
            if (!LidOpen) OpenLid();
            UpdateFOV();
        }
        else
        {
            if (LidOpen) CloseLid();
        }
    }

    public override void IdleAnim()
    {
        // Blink: the eyes reset to full height, squash to 0 in 0.1 s, and ping-pong back once.
        if (headLT != -1) LeanTween.cancel(headLT);
        
        m_AjarEyesGO.transform.localScale = new Vector3(m_AjarEyesGO.transform.localScale.x, 1, m_AjarEyesGO.transform.localScale.z);
        
        headLT = LeanTween.scaleY(m_AjarEyesGO, 0, 0.1f).setLoopPingPong(1).id;
    }

    void Update () {
        // Debug-build shortcuts: O opens the lid and C closes it.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.O))
        {
            OpenLid();
        }
        
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.C))
        {
           CloseLid();
        }
    }

    public void OpenLid()
    {
        LidOpen = true;
        // The lid first snaps shut in 0.1 s, so every opening starts from the same closed pose
        // before the head appears.
        LeanTween.rotateLocal(m_ChestLidGO, new Vector3(0,0,0), 0.1f).setEase(LeanTweenType.easeOutBack).setOnComplete(w =>
        {
            m_Ajar_Head.SetActive(false);
            m_Open_Head.SetActive(true);

            // The head grows from zero height over 0.5 s while the lid swings to -60 degrees. The
            // FOV is turned back on only once the lid is fully open.
            m_Open_Head.transform.localScale = new Vector3(1, 0.0f, 1);

            LeanTween.scaleY(m_Open_Head, 1, 0.5f);
            LeanTween.rotateLocal(m_ChestLidGO, new Vector3(-60,0,0), 0.3f).setEase(LeanTweenType.easeOutBack).setOnComplete(t =>
            {
                ForceFOVOff(false);
                UpdateFOV();
            });
            
            if (headLT != -1) LeanTween.cancel(headLT);
            
            CancelIdle();
            
            m_Open_Head.transform.localEulerAngles = defaultEulerAngles;
            
            // Endless ping-pong sway to -10 degrees around local Y.
            headLT = LeanTween.rotateLocal(m_Open_Head, new Vector3(0,-10,0), 0.5f).setLoopPingPong(-1).setEase(LeanTweenType.easeOutBack).id;
        });
    }

    public void CloseLid()
    {
        LidOpen = false;
        LeanTween.scaleY(m_Open_Head, 0, 0.2f);
        // The order matters: shrink the head while closing, swap to the ajar head, cancel its
        // sway, force the FOV off and hide it, then lift the lid to -20 degrees and start idling.
        LeanTween.rotateLocal(m_ChestLidGO, new Vector3(0,0,0), 0.2f).setEase(LeanTweenType.easeOutBack).setOnComplete(w =>
        {
            m_Ajar_Head.SetActive(true);
            m_Open_Head.SetActive(false);
            
            if (headLT != -1) LeanTween.cancel(headLT);

            ForceFOVOff();
            HideFOV();
            
            LeanTween.rotateLocal(m_ChestLidGO, new Vector3(-20,0,0), 0.3f).setEase(LeanTweenType.easeOutBack).setOnComplete(e =>
            {
                StartIdle();
            });
        });
    }



    protected override void DeathAnimation()
    {
        LeanTween.cancel(m_Open_Head);
        LeanTween.cancel(m_ChestLidGO);
        ForceFOVOff();
        
        // A shut chest first opens, in the same sequence as OpenLid, so the dead body can appear;
        // an open chest shows the body at once.
        if (!LidOpen)
        {
            LeanTween.rotateLocal(m_ChestLidGO, new Vector3(0,0,0), 0.1f).setEase(LeanTweenType.easeOutBack).setOnComplete(w =>
            {
                m_Ajar_Head.SetActive(false);
                m_Open_Head.SetActive(false);
                
                m_DeadBodyGO.SetActive(true);
                m_DeadBodyGO.transform.localScale = Vector3.zero;
                LeanTween.scale(m_DeadBodyGO, Vector3.one, 0.5f);
                
                m_Open_Head.transform.localScale = new Vector3(1, 0.0f, 1);
    
                LeanTween.scaleY(m_Open_Head, 1, 0.5f);
                LeanTween.rotateLocal(m_ChestLidGO, new Vector3(-60,0,0), 0.3f).setEase(LeanTweenType.easeOutBack).setOnComplete(t =>
                {
                    UpdateFOV();
                });
                
                if (headLT != -1) LeanTween.cancel(headLT);
                
                CancelIdle();
                
                m_Open_Head.transform.localEulerAngles = defaultEulerAngles;
                
                headLT = LeanTween.rotateLocal(m_Open_Head, new Vector3(0,-10,0), 0.5f).setLoopPingPong(-1).setEase(LeanTweenType.easeOutBack).id;
            });
        }
        else
        {
            m_Open_Head.SetActive(false);
                
            m_DeadBodyGO.SetActive(true);
            m_DeadBodyGO.transform.localScale = Vector3.zero;
            LeanTween.scale(m_DeadBodyGO, Vector3.one, 0.5f);
        }
        
        // Detaches from movement and bomb events and cancels scheduled calls, so nothing moves or
        // re-enables the FOV after death.
        PlayerClone.OnCloneMovement         -= UpdateFOV;
        PlayerControl.OnPlayerMovement      -= UpdateLidAndFOV;
        
        Bomb.OnDetonation -= OnBombDetonation;

        CancelInvoke("MoveToNextPathStep");
        CancelInvoke("UpdateFOV");
        CancelInvoke("ArrivedAtCurrentDestination");
        
        // Moves the dead body out from under this transform to the chest's own parent.
        m_DeadBodyGO.transform.parent = transform.parent;

        FXManager.Instance.PlayEnemyKillParticles(transform.position);
        FXManager.Instance.HeavyScreenShake();
        SoundManager.Instance.Play(PlayerControl.Instance.m_KillingEnemySound);
    }



    private void UNetVersion()
    {

    }
    #region Network code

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
