/*
 * Stores, for one tree node, the set of total weights it can take and the tilt state last computed
 * for it. The static helpers combine two children's sets: summed for a distance node, or shared
 * and doubled for a balance. When a weight is assigned going down, they split it back into
 * parallel value pairs.
 */
using System;

public class BalanceTreeNodeInfo
{
    /// <summary>
    /// Null until a SetCapacity method runs; IsCapacityEmpty and GetRandomValueFromCapacity
    /// dereference it, and GetCapacity returns the list itself rather than a copy.
    /// </summary>
    private System.Collections.ArrayList nodeCapacity;		// contains the list of the possible weights of this node
    private BalanceTreeNodeInfoBalanceState	nodeBalance = BalanceTreeNodeInfoBalanceState.Undefined;

    public BalanceTreeNodeInfo()
    {
    }


    public string CapacityToString()
    {           
        if(nodeCapacity == null)
        {
            return string.Empty;
        }
        string	s = string.Empty;
        foreach(int i in nodeCapacity)
        {
            s += ","+i.ToString();
        }	
        return	s;
    }

    public bool IsCapacityEmpty()
    {
        if(nodeCapacity.Count == 0)
        {
            return true;
        }
        return false;
    }

    public BalanceTreeNodeInfoBalanceState GetBalance()
    {
        return nodeBalance;
    }	

    public void SetBalance(BalanceTreeNodeInfoBalanceState bal)
    {
        nodeBalance = bal;
    }

    public System.Collections.ArrayList GetCapacity()
    {
        return nodeCapacity;
    }	


    public int GetRandomValueFromCapacity(System.Random rand)
    {
        int	randValue = rand.Next(nodeCapacity.Count);
        return	(int)nodeCapacity[randValue];
    }

    public void SetCapacityFromMinMax(int min, int max)
    {
        nodeCapacity = new System.Collections.ArrayList();	

        for(int i=min; i<=max; i++)
        {
            nodeCapacity.Add(i);
        }
    }

    public void SetCapacityFromCapacity(BalanceTreeNodeInfo n)
    {
        // Copied, so later changes to either list do not affect the other.
        nodeCapacity = new System.Collections.ArrayList(n.nodeCapacity);
    }

    // The capacity of this node will be the sum of the two subnodes capacity
    public void SetCapacityFromAddingCapacities(BalanceTreeNodeInfo n1, BalanceTreeNodeInfo n2)
    {			
        nodeCapacity = new System.Collections.ArrayList();
		int sum;

        foreach(int x in n1.nodeCapacity)
        {
            foreach(int y in n2.nodeCapacity)
            {
                sum = x+y;
                // Sums below 1 and repeats are dropped; for example, {1,2,3} plus {-3,-2,-1} gives
                // {1,2}.
                if(sum >= 1)
                {
                    if(nodeCapacity.IndexOf(sum) < 0)
                        nodeCapacity.Add(sum);
                }
            }
        }
    }	
	
    // The capacity of this node will be twice each value both subnodes can take
    public void SetCapacityFromBalancingCapacities(BalanceTreeNodeInfo n1, BalanceTreeNodeInfo n2)
    {			
        nodeCapacity = new System.Collections.ArrayList();	
		
        foreach(int x in n1.nodeCapacity)
        {
            // For example, {1,2,3} and {2,3,4} give {4,6}; with no shared value, the set stays
            // empty.
            if(n2.nodeCapacity.IndexOf(x) >= 0)
            {
                nodeCapacity.Add(2*x);
            }
        }
    }	

    /// <summary>
    /// Needs at least one pair that sums to totalWeight; with none, Next(0) returns 0 and indexing
    /// the empty list throws.
    /// </summary>
    public static void RandomAssignValuesFromWeightAndCapacities(int totalWeight, BalanceTreeNodeInfo n1, BalanceTreeNodeInfo n2, out int w1, out int w2, System.Random rand)
    {
        System.Collections.ArrayList n1Poss, n2Poss;

        w1 = w2 = 0;

        BalanceTreeNodeInfo.GetValuePossibilitiesFromWeightAndCapacities(totalWeight, n1, n2, out n1Poss, out n2Poss);

        int	randValue = rand.Next(n1Poss.Count);
        w1 = (int)n1Poss[randValue];
        w2 = (int)n2Poss[randValue];
    }

    public static void GetValuePossibilitiesFromWeightAndCapacities(int totalWeight, BalanceTreeNodeInfo n1, BalanceTreeNodeInfo n2, out System.Collections.ArrayList w1Poss, out System.Collections.ArrayList w2Poss)
    {
        w1Poss = new System.Collections.ArrayList();
        w2Poss = new System.Collections.ArrayList();

        foreach(int x in n1.nodeCapacity)
        {
            foreach(int y in n2.nodeCapacity)
            {
                // Every ordered pair is kept, so both lists grow together and index i of each
                // forms one split.
                if(x + y == totalWeight)
                {
                    w1Poss.Add(x);
                    w2Poss.Add(y);
                }
            }
        }
    }
}
