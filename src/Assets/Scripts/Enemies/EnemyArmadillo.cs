/*
 * A patrolling enemy that rolls between grid cases with its detection field off, and stands up
 * with the field on whenever it pauses or reaches a patrol step. Start finds the body parts and
 * the detection field, then begins the patrol. MoveToNextPathStep uses up m_MainPath one node at a
 * time and reschedules itself with Invoke. When the path is empty it hands over to
 * ArrivedAtCurrentDestination, which runs the step's actions, advances or removes the step, and
 * calls TryFindPathToNextPatrolStep to build the next path.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;


public class EnemyArmadillo : Enemy {
    /// <summary>
    /// Shown while rolling, that is while the detection field is off. If left unassigned, Start
    /// looks it up by name under BODY.
    /// </summary>
    public GameObject bodyRolled;
    public GameObject bodyStanding;
    public float minStopTime = 1f;
    public float maxStopTime = 10f;
    
	void Start () 
    {
        PlayerClone.OnCloneMovement         += UpdateFOV;
        PlayerControl.OnPlayerMovement      += UpdateFOV;
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.playOnAwake = false;
        m_AudioSource.clip = SoundManager.Instance.Basic_Move;
        m_AudioSource.spatialBlend = 1;
        
        // The body, its two poses and the detection field must be found before
        // TryFindPathToNextPatrolStep below, because that method calls DisableDetectionField,
        // which uses all of them.
        if (m_Body == null) m_Body = transform.Find("BODY").gameObject;
        if (bodyRolled == null)     bodyRolled = m_Body.transform.Find("BODY Rolled").gameObject;
        if (bodyStanding == null)   bodyStanding = m_Body.transform.Find("BODY Standing").gameObject;
        
        if (m_FieldOfDetection == null) m_FieldOfDetection = GetComponentInChildren<DetectionField>();
        
        if (GroundWalkingParticleSystem == null && transform.Find("BODY/walking ground particles") != null) GroundWalkingParticleSystem = transform.Find("BODY/walking ground particles").GetComponent<ParticleSystem>();
        
        CurrentStep = -1;
        
        CleanDefaultPath();

        // Makes the pause between steps at least one movement animation long; e.g. 0.2 s with a
        // 0.5 s animation becomes 0.5 s.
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
    }
    
    public override void IdleAnim()
    {

    }


    public override void TryFindPathToNextPatrolStep()
    {
        // With no patrol steps the enemy stays where it is and no step chain is started.
        if (PatrolSteps.Count == 0) return;
        
        DisableDetectionField();
        
        m_MainPath = FindPathTo(PatrolSteps[currentPathStepIndex].CurrentGridCase);
        
        // When no path exists, only an error is logged and no step is scheduled from here.
        if (m_MainPath != null) 
        {
            MoveToNextPathStep();
        }
        else
        {
            Debug.LogError(name + "No path found to path step index : " + currentPathStepIndex);
        }
    }


    public override void ArrivedAtCurrentDestination()
    {
        EnableDetectionField();

        // Each arrival runs at most one pending action of the step, then re-invokes itself after
        // ActionDuration scaled by MovementMultiplier. For example, a step with two actions is
        // entered three times: action 0, then action 1, then the step is finished.
        if (PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached != null && currentPathStepActionIndex < PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached.Count)
        {
            ApplyMovementDirection(PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached[currentPathStepActionIndex]);
            currentPathStepActionIndex++;

            Invoke("ArrivedAtCurrentDestination", PatrolSteps[currentPathStepIndex].ActionDuration * MovementMultiplier);
            return;
        }


        MovablePathStep pathStep = PatrolSteps[currentPathStepIndex];
        
		// Removing a step shifts the list, so currentPathStepIndex already points at the following
		// step and is not incremented.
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
        
        // Past the last step the patrol wraps to index 0, reversing the list first when
        // ReversePathOnEnd is set.
        if (currentPathStepIndex >= PatrolSteps.Count)
        {
            currentPathStepIndex = 0;
            
            if (ReversePathOnEnd) ReversePath();
        }
        
        TryFindPathToNextPatrolStep();
    }
    
    
    void Update () {
        // Space forces an immediate step; MoveToNextPathStep cancels the pending one, so the calls
        // do not stack.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            MoveToNextPathStep();
        }
    }

    public override void MoveToNextPathStep()
    {
        // Clears any pending scheduled call, so calls from Invoke, the Space key or
        // InsertTemporaryPatrolStep do not pile up into parallel chains.
        CancelInvoke("MoveToNextPathStep");
        
        // Converts world z to a grid row. While the enemy is more than
        // MAXIMUM_DEPTH_OF_FIELD_CASES rows beyond the player's cached case, it only waits and
        // retries; e.g. with the player on row 10 and a limit of 8, an enemy on row 19 keeps
        // waiting.
        if (transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
        {
            Invoke("MoveToNextPathStep", MovementAnimationDuration + TimeBetweenPathSteps * MovementMultiplier);
        }
        else
        {
            // Random.Range with integer bounds returns 0 to 99, so 20 of the 100 values make the
            // enemy stand and watch for one interval instead of moving.
            if (UnityEngine.Random.Range(0,100) < 20)
            {
                EnableDetectionField();
                Invoke("MoveToNextPathStep", MovementAnimationDuration + TimeBetweenPathSteps * MovementMultiplier);
                
                return;
            }
            
            DisableDetectionField();
        
            if (m_MainPath != null && m_MainPath.Count > 0)
            {
                PathNode a = m_MainPath[0];

                // Offset from the current case to the next node; e.g. node (4,0,7) seen from case
                // (3,0,7) gives (1,0,0).
                Vector3 relativeCase = new Vector3((float)a.X - CurrentGridCase.x, (float)a.Y - CurrentGridCase.y, (float)a.Z - CurrentGridCase.z);
                
                // Stops any tween still running on this object before the new move starts.
                LeanTween.cancel(m_SelfGameObject);

                TryMoveToCaseRelative(relativeCase);
                m_MainPath.RemoveAt(0);
                Invoke("MoveToNextPathStep", MovementAnimationDuration + TimeBetweenPathSteps * MovementMultiplier);
            }
            else
            {
                ArrivedAtCurrentDestination();
            }
        }
        
    }
    
    public override void InsertTemporaryPatrolStep(int x, int y, int z)
    {
        // Spawns a step prefab at the world position of the given case. It is inserted at the
        // current index so it becomes the next target, and the step that was current moves one
        // place later and is resumed afterwards.
        GameObject pathGo = (GameObject)Instantiate(Resources.Load("Armadillo Step"), 
            GridElement.GetRealWorldPositionFromGridCase(x,y,z), 
            Quaternion.identity);
        
        MovablePathStep pathStep = pathGo.GetComponent<MovablePathStep>();
        
        if (pathStep != null)
        {
            // Drops the pending step so that TryFindPathToNextPatrolStep starts a single new chain
            // towards the inserted step.
            CancelInvoke("MoveToNextPathStep");
            PatrolSteps.Insert(currentPathStepIndex, pathStep);
            
            TryFindPathToNextPatrolStep();
            
            EnableDetectionField();
        }
    }
    
    void EnableDetectionField()
    {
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
    
    public override bool TryKill(bool forceKill)
    {
        bool result = base.TryKill(forceKill);
        
        // On a successful kill the FOV is forced off and the step chain stops; a failed attempt
        // changes nothing here.
        if (result)
        {
            ForceFOVOff();
            CancelInvoke("MoveToNextPathStep");
        }
        
        return result;
    }


    public override void PlayMovementAnimation(int x, int y, int z, CaseType destinationCaseType, bool running, bool dashing)
    {
        // Rolls the body one full turn about local X, finishing at 80% of
        // MovementAnimationDuration.
        LeanTween.rotateAroundLocal(m_Body, new Vector3(1,0,0), 360, MovementAnimationDuration * 0.8f);
    }


    protected override void DeathAnimation()
    {
        // Stops the roll, then tips the body onto its side and drops it to local height 0 within
        // 0.25 s.
        LeanTween.cancel(m_Body);
        LeanTween.rotateAroundLocal(m_Body, new Vector3(0,0,1), -90, 0.25f);
        LeanTween.moveLocalY(m_Body, 0, 0.25f).setEase(LeanTweenType.easeInExpo);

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
