/*
 * Player character on the grid, built on MovableObject, with a static Instance that Awake sets.
 * Each frame it reads mobile controls, unless the special ability is targeting. Moves pass through
 * ApplyMovementRelative, which fires a move event, grants score for new forward depth and then
 * runs the base move. The interaction overrides decide what happens when the destination holds an
 * enemy or a breakable. Detected either spends one smoke-bomb second chance, rolled against the
 * long-run bonus, or ends the game. Costume methods swap models and lock or unlock running and
 * dashing.
 */
using System;
using UnityEngine.Networking;
using UnityEngine;

public class PlayerControl : MovableObject
{

    #region Static 
    /// <summary>
    /// A static that holds the grid case from the last CacheCurrentGridCase call. CheckAddScore
    /// measures forward progress from it.
    /// </summary>
    public static Vector3 CachedGridCase;

    public static PlayerControl Instance;
    public SpecialAbility m_SpecialAbility;

    public GameObject m_Detected;

    public AudioClip m_KillingEnemySound;

    /// <summary>
    /// Set after the first detection whichever way it ends, so at most one second chance is
    /// granted.
    /// </summary>
    private bool alreadyAvoided = false;

    public GameObject m_EnemyCostumeGO;

    #endregion

    public TE_PlayerMovesEvent playerMovesEvent;

    public delegate void PlayerMovedEvent();

    /// <summary>
    /// The static event outlives the player object, so Awake clears it and drops subscribers
    /// registered before this instance woke.
    /// </summary>
    public static event PlayerMovedEvent OnPlayerMovement;

    #region Unity callbacks

    void Awake()
    {



        AdjustDeadZones();

        OnPlayerMovement = null;

        CacheCurrentGridCase();

        Instance = this;
        m_SelfGameObject = gameObject;

        m_Body.SetActive(true);

        if (TubaGO != null)
        {
            TubaGO.SetActive(false);
        }
    }

    void Start()
    {

        // Only y changes: the player is placed at the height of its starting grid case.
        transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase), transform.position.z);

        SetupAdvancedEvents();

        if (!GameConstants.MULTIPLAYER_DEBUG)
        {
            PanelCharacterSelect.Instance.UseLastCostume();
        }

        StartIdle();
        UpdateMovementSpeedFromLongRunBonus();

    }
    public override void OnStartLocalPlayer()
    {

    }

    public float switchCameraRotation = 50;
    /// <summary>
    /// The furthest z already scored. Score is only given for moves that go beyond it.
    /// </summary>
    int maxZ = 3;

    /// <summary>
    /// The duration shrinks linearly with the speed bonus. A bonus of 0 gives 0.2, a bonus of 20
    /// gives 0.002 × 80 = 0.16, and a bonus of 100 gives 0.
    /// </summary>
    public void UpdateMovementSpeedFromLongRunBonus()
    {
        float remappedSpeedBonus = 100 - LongRunManager.Instance.GetCurrentRewardFromType(LongRunBonusType.SPEED_BOOST);

        MovementAnimationDuration = 0.002f * remappedSpeedBonus;
        Debug.Log("UPDATING MOVEMENT DURATION to :" + MovementAnimationDuration);
    }

    public void CacheCurrentGridCase()
    {
        CachedGridCase = CurrentGridCase;
    }

    protected void SetupAdvancedEvents()
    {
        playerMovesEvent = new TE_PlayerMovesEvent();
    }



    /// <summary>
    /// When multiplayer debug is on, only the local player handles input. While the ability is
    /// targeting, movement input is ignored completely.
    /// </summary>
    void Update()
    {

        if (GameConstants.MULTIPLAYER_DEBUG)
        {
            if (!isLocalPlayer)
            {
                return;
            }
        }

        if (m_SpecialAbility.Targeting)
        {
            return;
        }
        MobileControls();
    }

    /// <summary>
    /// Clears dashing, refreshes the cached case, then notifies every subscriber.
    /// </summary>
    public override void SendMovementEvent()
    {
        dashing = false;

        CacheCurrentGridCase();

        if (OnPlayerMovement != null)
        {
            OnPlayerMovement();
        }
    }

    /// <summary>
    /// Notifies subscribers without touching the cached case or the dashing flag.
    /// </summary>
    public void SpoofMovementEvent(Vector3 spoofGridCase)
    {
        if (OnPlayerMovement != null)
        {
            OnPlayerMovement();
        }
    }

    /// <summary>
    /// Example: with CachedGridCase.z at 3 and maxZ at 3, a step of z=1 gives 4, adds 1 point and
    /// raises maxZ to 4. Stepping back and forward again to 4 scores nothing.
    /// </summary>
    public void CheckAddScore(int z)
    {
        if ((int)CachedGridCase.z + z > maxZ)
        {
            GameManager.Instance.AddScore(z);
            maxZ = (int)CachedGridCase.z + z;
        }
    }
    /// <summary>
    /// The move event and the score check run before the base move, so CheckAddScore still sees the
    /// case cached before this step.
    /// </summary>
    public override void ApplyMovementRelative(int x, int y, int z, CaseType destinationCaseType)
    {

        playerMovesEvent.Init(new Vector3(x, y, z), destinationCaseType);
        EventManager.Instance.FireEvent(playerMovesEvent);

        CheckAddScore(z);

        base.ApplyMovementRelative(x, y, z, destinationCaseType);


    }

    /// <summary>
    /// An empty destination is a plain move. An enemy is moved onto only if TryKill succeeds;
    /// otherwise the move is cancelled. A breakable is broken and the destination is treated as
    /// free. Any other actor type is just walked into.
    /// </summary>
    public override void ApplyInteractionRelative(Interactable interactWith, int x, int y, int z, CaseType destinationCaseType)
    {

        if (interactWith == null)
        {
            ApplyMovementRelative(x, y, z, destinationCaseType);
            return;
        }

        switch (interactWith.ActorType)
        {
            case ActorType.PLAYER:
                Debug.LogError("BUMPING ANOTHER PLAYER TODO");
                break;
            case ActorType.ENEMY:

                Enemy enemy = interactWith.GetComponent<Enemy>();

                bool killed = enemy.TryKill();


                if (killed)
                {
                    // Captured before moving, so the kill event reports the case type the player
                    // attacked from.
                    CaseType preMoveType = currentCaseType;
                    ApplyMovementRelative(x, y, z, destinationCaseType);



                   EventManager.Instance.FireEvent(new TE_EnemyKilledEvent(enemy.m_EnemyType, enemy.currentCaseType,
                                                         preMoveType, IsHidden(),dashing));
                }
                else
                {
                    CancelMovement(x, y, z);
                }


                break;


            case ActorType.BREAKABLE:

                interactWith.GetComponent<Breakable>().Break();
                destinationCaseType = CaseType.FREE;
                ApplyMovementRelative(x, y, z, destinationCaseType);
                FXManager.Instance.PlayEnemyKillParticles(interactWith.transform.position);

                TimeManager.Instance.StartSlowMoEffect();


                break;


            default:


                ApplyMovementRelative(x, y, z, destinationCaseType);
                break;
        }
    }

    /// <summary>
    /// Teleport counterpart of ApplyInteractionRelative. An enemy kill here adds screen shake, a
    /// sound and extra particles, but fires no kill event. The default case does nothing, so other
    /// actor types block the teleport.
    /// </summary>
    public override void ApplyInteractionTeleportRelative(Interactable interactWith, int x, int y, int z, CaseType destinationCaseType)
    {
        if (interactWith == null)
        {
            ApplyTeleportRelative(x, y, z, destinationCaseType);
            return;
        }


        switch (interactWith.ActorType)
        {
            case ActorType.PLAYER:
                Debug.LogError("BUMPING ANOTHER PLAYER TODO");
                break;
            case ActorType.ENEMY:

                bool killed = interactWith.GetComponent<Enemy>().TryKill();

                if (killed)
                {
                    ApplyTeleportRelative(x, y, z, destinationCaseType);

                    FXManager.Instance.HeavyScreenShake();
                    SoundManager.Instance.Play(m_KillingEnemySound);
                    FXManager.Instance.PlayEnemyKillParticles(interactWith.transform.position);
                    FXManager.Instance.PlayFalParticlesAt(interactWith.transform.position);

                    TimeManager.Instance.StartSlowMoEffect();

                }
                else
                {
                    CancelMovement(x, y, z);
                }


                break;
            case ActorType.BREAKABLE:

                interactWith.GetComponent<Breakable>().Break();
                ApplyTeleportRelative(x, y, z, destinationCaseType);
                FXManager.Instance.PlayEnemyKillParticles(interactWith.transform.position);
                TimeManager.Instance.StartSlowMoEffect();


                break;


            default:

                break;
        }
    }


    #endregion

    public void SetHidingState(bool hidden)
    {
        if (hidden)
        {
            Debug.Log("PLAYER IS HIDDEN");
        }
        else
        {
            Debug.Log("Player is now visible");
        }
    }

    /// <summary>
    /// Any one of the bush, water or camouflage states counts as hidden.
    /// </summary>
    public bool IsHidden()
    {
        return (BushState == MovableState.HIDDEN || WaterState == MovableState.HIDDEN || CamouflageState == MovableState.HIDDEN);
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the roll is 1–99. With a SECOND_CHANCE
    /// reward of 20, rolls 1–20 succeed, which is 20 out of 99. The reward value is truncated to an
    /// int first.
    /// </summary>
    public virtual void Detected()
    {

        if (GameManager.Instance.GameIsOver)
        {
            return;
        }


        int random = UnityEngine.Random.Range(1, 100);
        int percent = (int)LongRunManager.Instance.GetCurrentRewardFromType(LongRunBonusType.SECOND_CHANCE);

        Debug.Log("Smoke screen : " + random + " with treshold " + percent);

        // The smoke bomb is a new standalone GameObject carrying a 5-unit PU_Camo power-up, which
        // is triggered at once.
        if (!alreadyAvoided && random <= percent)
        {
            TimeManager.Instance.StartSlowMoEffect();


            SoundManager.Instance.Play(SoundManager.Instance.SecondChanceSound);
            GameObject gameObject = new GameObject();
            var PowerUp = gameObject.AddComponent<PU_Camo>();
            PowerUp.Duration = 5;
            PowerUp.TriggerPowerUp();

            FXManager.Instance.PlayFeedbackText("SMOKE BOMB!");
            FXManager.Instance.PlaySmoleParticles(transform.position);

            alreadyAvoided = true;

        }
        else
        {
            // The queued move is cleared and the current one cancelled, so the player stops where
            // it was caught while the game-over sequence runs.
            m_NextMovement = Vector3.zero;


            FXManager.Instance.MakeCageFall();
            GameManager.Instance.GameOver();

            CancelMovement(0, 0, 0, true);

            EventManager.Instance.FireEvent(EventType.DETECTED);
            alreadyAvoided = true;
        }


    }




    /// <summary>
    /// Free, hiding-spot, water, breakable and water-hiding-spot cases can be entered; both
    /// obstacle types cannot. An unlisted case type logs an error and is treated as blocked.
    /// </summary>
    public override bool IsCaseCompatible(CaseType _caseType)
    {
        bool isCompatible = false;

        switch (_caseType)
        {
            case CaseType.OBSTACLE:
                isCompatible = false;
                break;
            case CaseType.LOW_OBSTACLE:
                isCompatible = false;
                break;
            case CaseType.FREE:
                isCompatible = true;
                break;
            case CaseType.HIDING_SPOT:
                isCompatible = true;
                break;
            case CaseType.WATER:
                isCompatible = true;
                break;
            case CaseType.BREAKABLE:
                return true;
            case CaseType.WATER_HIDING_SPOT:
                return true;
            default:
                Debug.LogError("No casetype recognized");
                isCompatible = false;
                break;
        }



        return isCompatible;
    }

    public void TriggerSpecialAbility()
    {
        m_SpecialAbility.TriggerAbility();
    }

    public void CancelSpecialAbility()
    {
        m_SpecialAbility.CancelAbility();
    }

    public void ShowBody()
    {
        m_Body.SetActive(true);
    }

    public void HideBody()
    {
        m_Body.SetActive(false);
    }

    /// <summary>
    /// Hides the player through camouflage and blocks running and dashing while the enemy model
    /// replaces the normal costume. StopEnemyCostume undoes each of these steps.
    /// </summary>
    public void StartEnemyCostume()
    {
        Instance.CamouflageState = MovableState.HIDDEN;
        FXManager.Instance.PlayCamoParticles(transform.position);
        Instance.PreventRunning();
        Instance.PreventDashing();
        m_Costume.gameObject.SetActive(false);
        m_EnemyCostumeGO.SetActive(true);
    }

    public void StopEnemyCostume()
    {
        Instance.CamouflageState = MovableState.NORMAL;
        Instance.AllowRunning();
        Instance.AllowDashing();
        m_Costume.gameObject.SetActive(true);
        m_EnemyCostumeGO.SetActive(false);

    }

    /// <summary>
    /// Parenting under m_Body makes HideBody and ShowBody toggle the alternative body too, because
    /// deactivating a parent deactivates its children.
    /// </summary>
    public void SetupAlternativeBody(GameObject altBodyGO)
    {
        altBodyGO.transform.parent = m_Body.transform;
    }

    public void RemoveAlternativeBody(GameObject altBodyGO, Transform abilityRoot)
    {
        altBodyGO.transform.parent = abilityRoot;
    }

    public void SetMovementMultiplier(float value)
    {
        m_MovementMultiplier = value;
    }


    #region UNET

    void UNetVersion()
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

    #endregion // UNET


}
