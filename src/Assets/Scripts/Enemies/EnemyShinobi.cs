/*
 * An enemy that teleports instead of walking. FindPathTo returns just the destination, so
 * MoveToNextPathStep makes one jump per patrol step and hides its field of view while it jumps.
 * When the path is used up, ArrivedAtCurrentDestination runs the step's actions, advances or
 * removes the step and asks for the next path; then ForceFOVOff(false) lifts the forced FOV-off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class EnemyShinobi : Enemy
{
    /// <summary>
    /// No search is done: the path is a single parentless node at the target, e.g. target (3,0,8)
    /// yields [(3,0,8)].
    /// </summary>
    public override List<PathNode> FindPathTo(int x, int y, int z)
    {
        List<PathNode> nodes = new List<PathNode>();
        PathNode node = new PathNode(null, x,y,z);
        nodes.Add(node);
        return nodes;
    }

    public override void MoveToNextPathStep()
    {
        if (transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
        {
            Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier);
        }
        else if (m_MainPath != null && m_MainPath.Count > 0)
        {
            PathNode a = m_MainPath[0];

            Vector3 relativeCase = new Vector3((float)a.X - CurrentGridCase.x, (float)a.Y - CurrentGridCase.y, (float)a.Z - CurrentGridCase.z);
            
            // A zero offset means the enemy already stands on the target, so it skips the teleport
            // but still uses up the node.
            if (relativeCase != Vector3.zero) 
            {
                ForceFOVOff();
                TryTeleportToCaseRelative(relativeCase);
                
            }
            
            m_MainPath.RemoveAt(0);
            
            Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier);
        }
        else
        {
            ArrivedAtCurrentDestination();
            ForceFOVOff(false);
        }
    }
    
    public override void ArrivedAtCurrentDestination()
    {
        if (PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached != null && currentPathStepActionIndex < PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached.Count)
        {
            ApplyMovementDirection(PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached[currentPathStepActionIndex]);
            currentPathStepActionIndex++;

            // Unlike the movement delays, ActionDuration is not scaled by MovementMultiplier here.
            Invoke("ArrivedAtCurrentDestination", PatrolSteps[currentPathStepIndex].ActionDuration);
            return;
        }

		// Removal keeps the index the same, because the next step slides into its place.
		if (PatrolSteps[currentPathStepIndex].RemoveStepOnArrivel)
		{
			Destroy(PatrolSteps[currentPathStepIndex].gameObject);
			PatrolSteps.RemoveAt(currentPathStepIndex);
		}
		else
		{
			BecomeNormal();
			currentPathStepIndex++;
		}
		
        currentPathStepActionIndex = 0;

        if (currentPathStepIndex >= PatrolSteps.Count)
        {
            currentPathStepIndex = 0;
            
            if (ReversePathOnEnd) ReversePath();
        }
		TryFindPathToNextPatrolStep();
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
