/*
 * A node of a grid path search that stores its coordinates, parent link and costs. Each step costs
 * 10 more than its parent, and the heuristic is 10 per case of x and z distance to the
 * destination. CostToReach adds the two, and following Parent links rebuilds the path from the
 * start.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathNode
{
    public PathNode Parent;
    public int X,Y,Z;

    public int CostToReach;
    public int G_MovementCost;
    public int H_HeuristicCost;

    public PathNode Destination;

    public PathNode(PathNode _parent, int _x, int _y, int _z) : this(_parent, _x, _y, _z, null)
    {
    }

    public PathNode(PathNode _parent, int _x, int _y, int _z, PathNode _destination)
    {
        Parent = _parent;
        X = _x;
        Y = _y;
        Z = _z;
        Destination = _destination;
		if (_parent != null)
		{
			// The root node starts at 10, so a node three steps from it has a movement cost of 40.
			G_MovementCost = _parent.G_MovementCost + 10;
		}
		else
		{
			G_MovementCost = 10;
		}
		if (_destination != null)
		{
			H_HeuristicCost = GetHeuristicCost(_destination);
		}
		else
		{
			H_HeuristicCost = 0;
		}
        CostToReach = G_MovementCost + H_HeuristicCost;
    }

    /// <summary>
    /// Equality looks only at coordinates, so two nodes reached by different routes compare equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        PathNode n = obj as PathNode;
        if (n == null)
            return false;
        return (X == n.X) && (Y == n.Y) && (Z == n.Z);
    }


    public int GetHeuristicCost(PathNode destination)
    {
        // Y is ignored: from (0,0,0) to (3,5,-2) gives 5 cases, for a cost of 50.
        int minDist = Mathf.Abs(X - destination.X) + Mathf.Abs(Z - destination.Z);
        return minDist * 10;
    }


    public void PrintFullPath()
    {
        List<PathNode> nodeslist = GetFullPathFromNode();

        for (int i = 0; i < nodeslist.Count;i++ )
        {
            Debug.Log("Step 1 : " + nodeslist[i].X + " "+nodeslist[i].Y+" "+nodeslist[i].Z);
        }
    }

    /// <summary>
    /// Recursively prepends the ancestors, so the list runs from the root to this node.
    /// </summary>
    public List<PathNode> GetFullPathFromNode()
    {
        List<PathNode> nodes = new List<PathNode>();

        nodes.Insert(0,this);
        if (Parent != null)
        {
            nodes.InsertRange(0,Parent.GetFullPathFromNode());
        }

        return nodes;
    }

    public override string ToString()
    {
        return X + " " + Y + " " + Z;
    }
}
