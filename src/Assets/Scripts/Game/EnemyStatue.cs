/*
 * An enemy that walks its patrol route one grid case at a time, taking one step each time the
 * player moves. Start subscribes it to player, clone, bomb, sound and pause events, sets up a 3D
 * move sound, finds missing scene references, snaps it to its case height, plans the first path
 * and starts idling; OnDestroy removes every one of those subscriptions. MoveToNextPathStep takes
 * nodes from m_MainPath, and when the path runs out it moves on to the next patrol step and plans
 * a new path. ApplyMovementRelative animates each step as two tweens.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyStatue : Enemy
{
    void Start()
    {
        // The field of view is refreshed when either the player or a clone moves, but the statue
        // only walks when the player moves.
        PlayerClone.OnCloneMovement += UpdateFOV;
        PlayerControl.OnPlayerMovement += UpdateFOV;
        PlayerControl.OnPlayerMovement += MoveToNextPathStep;

        // si on a pas assigné le body alors on le find
        m_AudioSource = gameObject.AddComponent<AudioSource>();
        m_AudioSource.playOnAwake   = false;
        m_AudioSource.clip          = SoundManager.Instance.Statue_Move;
        // A spatial blend of 1 makes the move sound fully 3D, so it fades with distance from the
        // listener.
        m_AudioSource.spatialBlend  = 1;

        if (m_Body == null)
        {
            m_Body = transform.Find("BODY").gameObject;
        }

        //si on n'a pas assigné le FOV alors on le find
        if (m_FieldOfDetection == null)
        {
            m_FieldOfDetection = this.GetComponentInChildren<DetectionField>();
        }

        //la partie particule
        if (GroundWalkingParticleSystem == null && transform.Find("BODY/walking ground particles") != null)
        {
            GroundWalkingParticleSystem = transform.Find("BODY/walking ground particles").GetComponent<ParticleSystem>();
        }

        CurrentStep = -1;
        CleanDefaultPath();

        // This keeps the wait between steps from being shorter than the movement animation.
        if (TimeBetweenPathSteps < MovementAnimationDuration)
            TimeBetweenPathSteps = MovementAnimationDuration;

        // Only the height is snapped, to the height MapManager gives for the current case; x and z
        // are kept.
        transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase), transform.position.z);

        Bomb.OnDetonation += OnBombDetonation;
        GridSound.OnSoundPlay += OnSoundPlayed;

        TryFindPathToNextPatrolStep();
        UpdateFOV(true);

        if (m_SuspiciousGO != null)
            m_SuspiciousGO.transform.localScale = Vector3.zero;
        if (m_AlertedGO != null)
            m_AlertedGO.transform.localScale = Vector3.zero;

        StartIdle();

        EventManager.Instance.Listen(EventType.PAUSE_GAME, onPauseGame);
        EventManager.Instance.Listen(EventType.RESUME_GAME, onResumeGame);
    }

    void OnDestroy()
    {
        // These are static events, so a destroyed statue would keep receiving calls if it stayed
        // subscribed.
        Bomb.OnDetonation -= OnBombDetonation;
        GridSound.OnSoundPlay -= OnSoundPlayed;
        PlayerClone.OnCloneMovement -= UpdateFOV;
        PlayerControl.OnPlayerMovement -= UpdateFOV;
        PlayerControl.OnPlayerMovement -= MoveToNextPathStep;
        EventManager.Instance.Forget(EventType.PAUSE_GAME, onPauseGame);
        EventManager.Instance.Forget(EventType.RESUME_GAME, onResumeGame);
    }

    public override void TryFindPathToNextPatrolStep()
    {
        if (IsAlive == false)
            return;

        if (PatrolSteps.Count == 0)
            return;

        // If no path is found, m_MainPath is null, and the next player move skips ahead to the
        // following patrol step.
        m_MainPath = FindPathTo(PatrolSteps[currentPathStepIndex].CurrentGridCase);
        if (m_MainPath != null)
            return;

        Debug.LogError(name + "No path found to path step index : " + currentPathStepIndex);
    }

    public override void MoveToNextPathStep()
    {
        // Statues too far beyond the player do not move. For example, with the player at z 10 and
        // a depth of 8, a statue at grid z 19 stays put and one at z 18 moves.
        if (transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + (MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES))
            return;

        // If the previous step is still animating, this player move is dropped, not queued.
        if (LeanTween.isTweening(m_SelfGameObject))
        {
            return;
        }

        if (m_MainPath != null && m_MainPath.Count > 0)
        {
            if (UserConfig.SoundFX)
            {
                m_AudioSource.Play();
            }

            PathNode step = m_MainPath[0];
            // The direction is the next node minus the current case. For example, node (3,0,5)
            // from case (2,0,5) gives (1,0,0).
            Vector3 direction = new Vector3(step.X - CurrentGridCase.x, step.Y - CurrentGridCase.y, step.Z - CurrentGridCase.z);

            TryMoveToCaseRelative(direction);
            // The node is removed whether or not the move succeeded.
            m_MainPath.RemoveAt(0);
        }
        else
        {
            // The index wraps around, so with 3 patrol steps, index 2 becomes 0. This call only
            // plans the new path; the statue does not move.
            currentPathStepIndex++;
            if (currentPathStepIndex > PatrolSteps.Count - 1)
                currentPathStepIndex = 0;
            TryFindPathToNextPatrolStep();
        }
    }

    public override void IdleAnim()
    {
    }

    public override void ApplyMovementRelative(int x, int y, int z, CaseType destinationCaseType)
    {
        Vector3 tmpDestinationCase = CurrentGridCase + new Vector3(x, y, z);
        m_NextMovement = Vector3.zero;

        float caseHeight = MapManager.Instance.GetCaseHeight(tmpDestinationCase);

        Vector3 realPosition = GridElement.GetRealWorldPositionFromGridCase(tmpDestinationCase);
        realPosition.y = caseHeight;

        // The duration grows with the number of cases fallen, with a minimum of 1. For example,
        // dropping from y 3 to a case of height 1 with a case scale of 1 gives 2, which doubles
        // the time. Moving up also gives 1.
        float fallHeight = Mathf.Max(1, (transform.position.y - caseHeight) / GridElement.CaseScale.y);

        inMotion = true;

        // The first 80% of the time moves the statue to the target. The second tween moves to the
        // position the statue already has by then, so it acts as a pause before QueuedMovement
        // runs.
        LeanTween.move(m_SelfGameObject, realPosition, MovementAnimationDuration * MovementMultiplier * fallHeight * 0.8f)
            .setOnComplete((object part2) =>
            {
                LeanTween.move(m_SelfGameObject, transform.position, MovementAnimationDuration * MovementMultiplier * fallHeight * 0.2f).setOnComplete(QueuedMovement);
            });
    }

    public override int RotateTowards(bool slowly, int x, int y, int z)
    {
        // Returns -1 without turning.
        return -1;
    }

    private void UNetVersion()
    {
    }
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return base.OnSerialize(writer, forceAll);
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
