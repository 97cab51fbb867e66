/*
 * A patrolling enemy that travels with its detection field off, stands up to watch when it pauses
 * or arrives, and falls asleep on a fixed timer. Start begins the patrol and sets up a repeating
 * GoToSleep. Each nap schedules WakeUp NapDuration later, and the two methods turn the FOV off and
 * back on around a head-nodding animation. MoveToNextPathStep uses up m_MainPath,
 * ArrivedAtCurrentDestination advances steps, and TryFindPathToNextPatrolStep builds the next
 * path.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyNarcoleptic : Enemy {
    public GameObject bodyRolled;
    public GameObject bodyStanding;

    public GameObject m_Head;
    public ParticleSystem m_SleepingParticles;

    /// <summary>
    /// True from the end of the nodding-off tween until the wake-up shakes finish.
    /// </summary>
    public bool Sleeping;
    
    /// <summary>
    /// LeanTween id of the looping sleep nod or the wake-up shake, cancelled by WakeUp.
    /// </summary>
    private int ltid = -1;

    /// <summary>
    /// With both values at 5, the first nap starts at 5 s and a new nap every 10 s. Each nap lasts
    /// 5 s, leaving about 5 s awake between naps.
    /// </summary>
    public float TimeBetweenNaps = 5;
    public float NapDuration = 5;

    public override void TryFindPathToNextPatrolStep()
    {
        if (PatrolSteps.Count == 0) return;
        
        DisableDetectionField();
        
        m_MainPath = FindPathTo(PatrolSteps[currentPathStepIndex].CurrentGridCase);
        
        if (m_MainPath != null) 
        {
            MoveToNextPathStep();
            // Turns the field off again after MoveToNextPathStep returns, which overrides the
            // stand-up it may have made on its 20% pause.
            DisableDetectionField();
        }
        else
        {
            Debug.LogError(name + "No path found to path step index : " + currentPathStepIndex);
        }
    }


    public override void ArrivedAtCurrentDestination()
    {
        EnableDetectionField();

        // Runs one pending action per call and re-invokes itself after the scaled ActionDuration,
        // before the step is finished.
        if (PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached != null && currentPathStepActionIndex < PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached.Count)
        {
            ApplyMovementDirection(PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached[currentPathStepActionIndex]);
            currentPathStepActionIndex++;

            Invoke("ArrivedAtCurrentDestination", PatrolSteps[currentPathStepIndex].ActionDuration * MovementMultiplier);
            return;
        }


        MovablePathStep pathStep = PatrolSteps[currentPathStepIndex];
        
		// Removing the step shifts the list, so the index already points at the next step.
		if (PatrolSteps[currentPathStepIndex].RemoveStepOnArrivel)
		{
			PatrolSteps.RemoveAt(currentPathStepIndex);
			
            Destroy(pathStep.gameObject);
            EnableDetectionField();
		}
		else
		{
			BecomeNormal();
			currentPathStepIndex++;
		}
        
        currentPathStepActionIndex = 0;
        
        // Wraps to the first step, reversing the order first when ReversePathOnEnd is set.
        if (currentPathStepIndex >= PatrolSteps.Count)
        {
            currentPathStepIndex = 0;
            
            if (ReversePathOnEnd) ReversePath();
        }
        
        TryFindPathToNextPatrolStep();
    }

    public override void MoveToNextPathStep()
    {
        // More than MAXIMUM_DEPTH_OF_FIELD_CASES rows past the player's cached row, the enemy only
        // waits and retries. The delay here is TimeBetweenPathSteps times MovementMultiplier,
        // without adding MovementAnimationDuration.
        if (transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
        {
            Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier);
        }
        else
        {
            // Values 0 to 19 out of 0 to 99 give a 20% chance per step to stand and watch instead
            // of moving.
            if (UnityEngine.Random.Range(0,100) < 20)
            {
                EnableDetectionField();
                Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier);
                
                return;
            }
            
            DisableDetectionField();
        
            if (m_MainPath != null && m_MainPath.Count > 0)
            {
                PathNode a = m_MainPath[0];

                // Offset to the next node; e.g. (5,0,2) seen from (5,0,1) gives (0,0,1).
                Vector3 relativeCase = new Vector3((float)a.X - CurrentGridCase.x, (float)a.Y - CurrentGridCase.y, (float)a.Z - CurrentGridCase.z);

                TryMoveToCaseRelative(relativeCase);
                m_MainPath.RemoveAt(0);
                Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier);
            }
            else
            {
                ArrivedAtCurrentDestination();
            }
        }
        
    }
    
    public override void InsertTemporaryPatrolStep(int x, int y, int z)
    {
        // Inserted at the current index, so the new step becomes the next target and the
        // interrupted step follows it.
        GameObject pathGo = (GameObject)Instantiate(Resources.Load("Armadillo Step"), 
            GridElement.GetRealWorldPositionFromGridCase(x,y,z), 
            Quaternion.identity);
        
        MovablePathStep pathStep = pathGo.GetComponent<MovablePathStep>();
        
        if (pathStep != null)
        {
            // Stops the pending step so that only the chain restarted below stays queued.
            CancelInvoke("MoveToNextPathStep");
            PatrolSteps.Insert(currentPathStepIndex, pathStep);
            
            TryFindPathToNextPatrolStep();
            
            EnableDetectionField();
        }
    }
    
    void EnableDetectionField()
    {
        // bodyStanding and bodyRolled are not looked up in Start, so they must be assigned before
        // the first call.
        m_FieldOfDetection.enabled = true;
        m_FieldOfDetection.gameObject.SetActive(true);
        UpdateFOV();
        
        bodyStanding.SetActive(true);
        bodyRolled.SetActive(false);
    }
    
    void DisableDetectionField()
    {
        m_FieldOfDetection.gameObject.SetActive(false);
        m_FieldOfDetection.enabled = false;
        m_FieldOfDetection.Disable();
        
        bodyStanding.SetActive(false);
        bodyRolled.SetActive(true);
    }
    
	void Start ()
    {
        PlayerClone.OnCloneMovement         += UpdateFOV;
        PlayerControl.OnPlayerMovement      += UpdateFOV;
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

        StartIdle();
        
        EventManager.Instance.Listen(EventType.PAUSE_GAME, onPauseGame);
        EventManager.Instance.Listen(EventType.RESUME_GAME, onResumeGame);
        
        // The first call comes after TimeBetweenNaps, then one every TimeBetweenNaps +
        // NapDuration.
        InvokeRepeating("GoToSleep", TimeBetweenNaps, TimeBetweenNaps+NapDuration);
    }

    public void GoToSleep()
    {
        CancelIdle();
        m_SleepingParticles.Play();
        
        // The head tilts 35 degrees over 0.5 s. Only then is the FOV forced off and hidden and the
        // slow 2 s nod loop started.
        LeanTween.rotateLocal(m_Head, new Vector3(35,0,0), 0.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(w => 
        {
            ForceFOVOff();
            HideFOV();
            Sleeping = true;
            
            ltid = LeanTween.rotateLocal(m_Head, new Vector3(30,0,0), 2).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong(-1).id;
        });
        
        // WakeUp is timed from the start of the nap, not from the end of the tilt.
        Invoke("WakeUp", NapDuration);
    }

    public void WakeUp()
    {
        // Ends the nod loop and the sleep particles, raises the head and shakes it twice; only
        // then are idle and the FOV restored.
        if (ltid != -1) LeanTween.cancel(ltid);
        
        m_SleepingParticles.Clear();
        m_SleepingParticles.Stop();
        
        LeanTween.rotateLocal(m_Head, new Vector3(0,0,0), 0.3f).setEase(LeanTweenType.easeOutQuart).setOnComplete(w => 
        {
            ltid = LeanTween.rotateLocal(m_Head, new Vector3(0,10,0), 0.1f).setLoopPingPong(2).setOnComplete(t => 
            {
                StartIdle();
                Sleeping = false;
                ForceFOVOff(false);
                UpdateFOV();
            }).id;
        });
    }
    
    
    public override bool TryKill(bool forceKill)
    {
        bool result = base.TryKill(forceKill);
        
        if (result)
        {
            CancelInvoke("WakeUp");
            CancelInvoke("GoToSleep");
        }
        
        return result;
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
