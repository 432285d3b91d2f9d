/*
 * Models a puzzle of nested balances as a binary tree whose levels alternate: even depths hold
 * balance nodes with two distance children, and odd depths hold distance nodes whose children are
 * leaves or further balances. Leaves are weights (non-negative values) or balloons (negative
 * values). BuildRandomBalanceTree creates the shape, places weights and balloons by numbering
 * distance nodes in preorder, fills every node's capacity bottom up, then solves top down by
 * splitting a chosen root weight. CalculateAllBalance stores a tilt state in each balance node's
 * nodeInfo, which IsAllBalanced and GetBalance read. Level parity is derived from depth on each
 * walk, and the public wrappers start at level 0, so they assume they are called on the root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class BalanceTreeNode
{
	/// <summary>
	/// Balance nodes dereference both children without null checks, while distance nodes handle
	/// either child being null.
	/// </summary>
	public BalanceTreeNode	leftNode;
	public BalanceTreeNode	rightNode;
	/// <summary>
	/// Non-null only on leaves; IsLeaf tests the presence of this data, not the lack of children.
	/// </summary>
	public BalanceTreeNodeData	nodeData;
	
	/// <summary>
	/// Holds the node's capacity (its possible total weights) and, for balance nodes, the tilt
	/// state; the capacity stays null until CalculateCapacity runs.
	/// </summary>
	public BalanceTreeNodeInfo	nodeInfo;

	private static LogProperties logP = new LogProperties("BalanceTreeNode", false, false, true);

	public BalanceTreeNode() : this(null)
	{		
	}
	
	public BalanceTreeNode(BalanceTreeNodeData val)
	{
		leftNode = null;
		rightNode = null;
		nodeData = val;
		
		nodeInfo = new BalanceTreeNodeInfo();
	}
    

	/// <summary>
	/// A childless distance node is not a leaf, because it carries no data.
	/// </summary>
	public bool IsLeaf()
	{
		return	(nodeData != null);
	}
	
	/// <summary>
	/// IsFixed, IsHidden and GetWeight read nodeData directly, so they are only valid on leaves.
	/// </summary>
	public bool IsFixed()
	{
		return	nodeData.isFixed;
	}
	
	public bool IsHidden()
	{
		return	nodeData.isHidden;
	}
	
	/// <summary>
	/// The balloon and weight tests return false on inner nodes, so CanAttachLeafNode can call them
	/// on any child.
	/// </summary>
	public bool IsBalloon()
	{
		return IsLeaf() && nodeData.IsBalloon();
	}
	
	public bool IsWeight()
	{
		return IsLeaf() && nodeData.IsWeight();
	}
	
	public int GetWeight()
	{
		return nodeData.GetWeight();
	}
	
	public BalanceTreeNode GetLeftNode()
	{
		return leftNode;
	}
		
	public BalanceTreeNode GetRightNode()
	{
		return rightNode;
	}
	
	
	public BalanceTreeNodeData GetData()
	{
		return nodeData;
	}
	
	public override string ToString()
	{
		if(IsLeaf() == false)
		{
			return string.Empty;
		}
		else
		{
			return nodeData.ToString();
		}
	}
	
	
	/// <summary>
	/// Writes the same form that FromStringRecurse reads: leaves as their data string and inner
	/// nodes as "(left,right)", with a missing child left blank. For example, a balance over a
	/// distance node holding weight 3 and an empty distance node gives "((3,),(,))".
	/// </summary>
	public string ToStringRecurse()
	{
		StringBuilder	sb = new StringBuilder();
		
		if(IsLeaf())
		{
			return ToString();
		}
		
		sb.Append("(");
		if(leftNode != null)
		{
			sb.Append(leftNode.ToStringRecurse());
		}
		
		sb.Append(",");
		if(rightNode != null)
		{
			sb.Append(rightNode.ToStringRecurse());
		}
		sb.Append(")");					
		
		return sb.ToString();
	}
	

	/// <summary>
	/// Only a direct child, matched by reference, is cut loose; a node that is not attached is
	/// logged as an error and left in place.
	/// </summary>
	public void DetachLeafNode(BalanceTreeNode childNode)
	{
		if(ReferenceEquals(leftNode, childNode))
		{
			leftNode = null;
		}
		else if(ReferenceEquals(rightNode, childNode))
		{
			rightNode = null;
		}
		else
		{
			Log.Error(logP, "Error cannot detach this node, since it is not attached to us !");
		} 
	}
	
	
	/// <summary>
	/// Returns true only when CanAttachLeafNode refuses the child. It returns false when the child
	/// is already attached, and also when the attach is allowed, in which case the left slot is
	/// filled first.
	/// </summary>
	public bool AttachLeafNode(BalanceTreeNode	childNode)
	{
		if(ReferenceEquals(leftNode, childNode) || ReferenceEquals(rightNode, childNode))
		{
			return	false;
		}
		
		if(CanAttachLeafNode(childNode))
		{
			if(leftNode == null)
			{
				leftNode = childNode;
			}
			else if(rightNode == null)
			{
				rightNode = childNode;
			}
			return	false;
		}
		
		return	true;
	}
	
	
	
	/// <summary>
	/// With both slots free anything fits, and with both taken nothing does. With one slot taken, a
	/// balloon may join anything except another balloon, and any other node may join only a balloon
	/// leaf.
	/// </summary>
	public bool CanAttachLeafNode(BalanceTreeNode childNode)
	{
		if(leftNode == null && rightNode == null)
		{
			return true;
		}
		if(leftNode != null && rightNode != null)
		{
			return	false;
		}

		if(childNode.IsBalloon())
		{
			if((rightNode==null?leftNode:rightNode).IsBalloon()){
				return false;
			}
			return true;
		}
		
		if( !(rightNode==null?leftNode:rightNode).IsLeaf() || (rightNode==null?leftNode:rightNode).IsWeight()){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Detaches every leaf that is not fixed, at any depth, and returns them with the left side's
	/// nodes before the right side's; fixed leaves stay, and inner nodes are searched further.
	/// </summary>
	public List<BalanceTreeNode>	RemoveFreeNodesRecurse()
	{
		List<BalanceTreeNode>	nodesFound = new List<BalanceTreeNode>();
		
		if(leftNode != null)
		{
			if(leftNode.IsLeaf() == true && leftNode.IsFixed() == false)
			{
				nodesFound.Add(leftNode);
				leftNode = null;
			}
			else
			{
				nodesFound.AddRange(leftNode.RemoveFreeNodesRecurse());
			}
		}
		
		if(rightNode != null)
		{
			if(rightNode.IsLeaf() == true && rightNode.IsFixed() == false)
			{
				nodesFound.Add(rightNode);
				rightNode = null;
			}
			else
			{
				nodesFound.AddRange(rightNode.RemoveFreeNodesRecurse());
			}
		}
		
		return	nodesFound;
	}
	
	
	
	/// <summary>
	/// Needs CalculateCapacity first, because the capacity is null before then. For example, a root
	/// capacity of {4,8} with no split choices below gives 2 + 0 + 0 = 2.
	/// </summary>
	public int SolutionCount()
	{
		int	result = 0;
		
		if(nodeInfo.IsCapacityEmpty() == true)
		{
			return 0;
		}

		// Each possible root weight is an alternative
		ArrayList rootCapacity = nodeInfo.GetCapacity();
		result += rootCapacity.Count;
		
		// We have different sub possibilities so process further ...
		foreach(int w in rootCapacity)
		{	
			Log.Debug(logP, "Calculating Sub-Solution with rootNode weight to "+w);
			result += SolutionCountRecurse(w, 0);
		}
		
		return result;
	}
	
	/// <summary>
	/// Returns the extra alternatives below this node: leaves add nothing; each two-child distance
	/// node adds one per extra way to split its weight; the alternatives of two sides multiply.
	/// </summary>
	private int SolutionCountRecurse(int weight, int level)
	{
		int	result = 0;
		
		int	curlevel = level + 1;
		
		if(IsLeaf() == true)
		{
			result = 0;
		}
		else if(level % 2 == 0)  // mass balance nodes have even level
		{
			// A balanced scale gives each side half; e.g. weight 8 sends 4 to both arms. The ways of
			// the two arms combine, so their counts multiply.
			result = (leftNode.SolutionCountRecurse(weight/2, curlevel) + 1) * (rightNode.SolutionCountRecurse(weight/2, curlevel) + 1) - 1;
		}
		else  // distance nodes have odd level
		{
			// A distance node with one child passes the whole weight down unchanged.
			if(leftNode == null)
			{
				result += rightNode.SolutionCountRecurse(weight, curlevel);
			}
			
			else if(rightNode == null)
			{
				result += leftNode.SolutionCountRecurse(weight, curlevel);
			}
			
			
			else // we have two non null subnodes ...
			{
				ArrayList		leftList;
				ArrayList		rightList;
			
				// The two lists are parallel, and entry i on each side is one split of weight. For
				// example, weight 5 with left capacity {1,2,3} and right {2,3,4} gives (1,4),
				// (2,3) and (3,2), which is two splits beyond the first.
				BalanceTreeNodeInfo.GetValuePossibilitiesFromWeightAndCapacities(weight, leftNode.nodeInfo, rightNode.nodeInfo, out leftList, out rightList);
				result += leftList.Count-1;
				
				for(int idx=0; idx<leftList.Count; idx++)
				{
					// Within one split, the alternatives of the two sides multiply, as they do at
					// balance nodes.
					result += (leftNode.SolutionCountRecurse( (int)leftList[idx], curlevel ) + 1) * (rightNode.SolutionCountRecurse( (int)rightList[idx], curlevel ) + 1) - 1;
				}
				
				
			}
		}		
		
		Log.Debug(logP, "#"+result+" alternative solutions for node  #level="+level+" Node ; weight="+weight);
		return result;
	}
	
	public BalanceTreeNodeInfoBalanceState GetBalance()
	{
		return nodeInfo.GetBalance();
	}	
	
	
	/// <summary>
	/// Reads the states that CalculateAllBalance stored, so the result is only current after that
	/// has run; it is true when every balance node is Balanced.
	/// </summary>
	public bool IsAllBalanced()
	{
		return	IsAllBalancedRecurse(0);
	}

	private bool IsAllBalancedRecurse(int level)
	{
		int	curlevel = level + 1;
		
		if(IsLeaf() == true)
		{
			return	true;
		}
		

		if(level % 2 == 0)  // mass balance nodes have even level and CANNOT have balloon
		{
			if(leftNode.IsAllBalancedRecurse(curlevel) == true && 
			   rightNode.IsAllBalancedRecurse(curlevel) == true && 
			   nodeInfo.GetBalance() == BalanceTreeNodeInfoBalanceState.Balanced
			   )
			{
				return	true;
			}
			else
			{
				return	false;
			}
		}
		else  // distance nodes have odd level	// one subnode can be balloon
		{
			
			// An empty distance node counts as balanced.
			if(leftNode == null && rightNode == null)
			{
				return true;
			}
						
			if(leftNode == null)
			{
				return rightNode.IsAllBalancedRecurse(curlevel);
			}
			
			if(rightNode == null)
			{
				return leftNode.IsAllBalancedRecurse(curlevel);
			}

			return (rightNode.IsAllBalancedRecurse(curlevel) == true && leftNode.IsAllBalancedRecurse(curlevel) == true)?true:false;
		}

	}
		

	/// <summary>
	/// Recomputes the tilt of every balance node from the current leaf weights, bottom up.
	/// </summary>
	public void CalculateAllBalance()
	{
		CalculateAllBalanceRecurse(0);
	}
	
	private int CalculateAllBalanceRecurse(int level)
	{
		Log.Debug(logP, "Calculate balance #level="+level);
		
		int	curlevel = level + 1;
		
		// A leaf returns its own signed weight, so a balloon of -2 lifts its side by 2.
		if(IsLeaf() == true)
		{
			return 	nodeData.GetWeight();
		}
		

		if(level % 2 == 0)  // mass balance nodes have even level and CANNOT have balloon
		{
			int	leftResult = leftNode.CalculateAllBalanceRecurse(curlevel);
			int	rightResult = rightNode.CalculateAllBalanceRecurse(curlevel);
			// Sides that are equal but not positive, such as both -1, are marked Inconsistent
			// rather than Balanced. A left side of 6 against a right side of 4 gives Left, and 10
			// is passed up.
			if(leftResult == rightResult)
			{
				if(leftResult <= 0)
				{
					nodeInfo.SetBalance(BalanceTreeNodeInfoBalanceState.Inconsistent);
				}
				else
				{
					nodeInfo.SetBalance(BalanceTreeNodeInfoBalanceState.Balanced);
				}
			}
			else if(leftResult > rightResult)
			{
				nodeInfo.SetBalance(BalanceTreeNodeInfoBalanceState.Left);
			}
			else
			{
				nodeInfo.SetBalance(BalanceTreeNodeInfoBalanceState.Right);
			}
			return	leftResult + rightResult;
		}
		
		else  // distance nodes have odd level	// one subnode can be balloon
		{
			// An empty distance node weighs 0.
			if(leftNode == null && rightNode == null)
			{
				return 0;
			}
							
			if(leftNode == null)
			{
				return rightNode.CalculateAllBalanceRecurse(curlevel);
			}
			
			if(rightNode == null)
			{
				return leftNode.CalculateAllBalanceRecurse(curlevel);
			}

			return rightNode.CalculateAllBalanceRecurse(curlevel) + leftNode.CalculateAllBalanceRecurse(curlevel);
		}
		
		
	}
	
	/// <summary>
	/// Returns true when the root capacity is empty, meaning no solution exists, and false once
	/// weights are assigned. CalculateCapacity must run first, since IsCapacityEmpty reads a
	/// capacity that is null until then. The same seed gives the same weights.
	/// </summary>
	public bool Solve(int seed)
	{
		if(nodeInfo.IsCapacityEmpty() == true)
		{
			return true;
		}
		
		System.Random	rand = new System.Random( seed );
		// The root weight is drawn from the root capacity. Each step down keeps the weight inside
		// the child capacities, so every split below has at least one choice.
		SolveRecurse( nodeInfo.GetRandomValueFromCapacity(rand), rand, 0);
		
		return	false;
	}
	

	/// <summary>
	/// Overwrites each leaf's weight on the way down. Balance nodes pass half to each side, which
	/// is exact because a balance capacity holds only doubled values; for example, 8 gives 4 and 4.
	/// </summary>
	public void SolveRecurse(int weight, System.Random rand, int level)
	{
		Log.Debug(logP, "Solving #level="+level+" Node ; weight="+weight + " my capacity was ("+nodeInfo.CapacityToString()+")");
		int	curlevel = level + 1;
		
		if(IsLeaf() == true)
		{
			// Balloon capacities hold only -maxMass..-1, so a weight drawn through Solve never
			// trips this check on a balloon.
			if(nodeData.GetWeight() < 0 && weight >= 0) // a balloon cannot get a positive value
			{
				throw new ArgumentException("Error trying to assign a positive value to a balloon leaf !");
			}
			nodeData.SetWeight(weight);
		}
		else if(level % 2 == 0)  // mass balance nodes have even level
		{
			leftNode.SolveRecurse(weight/2, rand, curlevel);
			rightNode.SolveRecurse(weight/2, rand, curlevel);
		}
		else  // distance nodes have odd level
		{
			if(leftNode == null)
			{
				rightNode.SolveRecurse( weight, rand, curlevel);
			}
			
			else if(rightNode==null)
			{
				leftNode.SolveRecurse( weight, rand, curlevel);
			}
			
			
			else // we have two non null subnodes ...
			{
				int	leftWeight, rightWeight;
				
				// Picks one split of weight that both child capacities allow, uniformly by index.
				BalanceTreeNodeInfo.RandomAssignValuesFromWeightAndCapacities(weight, leftNode.nodeInfo, rightNode.nodeInfo, out leftWeight, out rightWeight, rand);
				leftNode.SolveRecurse(leftWeight, rand, curlevel);
				rightNode.SolveRecurse(rightWeight, rand, curlevel);
			}
		}
	}
	
	
    /// <summary>
    /// Must run after weights and balloons are placed, because each leaf's range is chosen from the
    /// sign of its current weight.
    /// </summary>
    public void CalculateCapacity(int maxMass)
    {
        CalculateNodeCapacityRecurse(maxMass, 0);
    }
    
    
	/// <summary>
	/// Fills capacities post-order, so both children are ready before their parent combines them.
	/// </summary>
	public void CalculateNodeCapacityRecurse(int maxMass, int level)
	{
		int	curlevel = level + 1;
		
		if(leftNode != null)
		{
			leftNode.CalculateNodeCapacityRecurse( maxMass, curlevel);
		}

		if(rightNode != null)
		{
			rightNode.CalculateNodeCapacityRecurse( maxMass, curlevel);
		}
		
		if(IsLeaf())
		{
			// For example, with maxMass 3 a balloon gets {-3,-2,-1} and a weight gets {1,2,3}; a
			// distance node holding one of each then gets the sums of at least 1, which is {1,2}.
			if(nodeData.GetWeight() < 0)
			{
				nodeInfo.SetCapacityFromMinMax( -1 * maxMass, -1);
			}
			else
			{
				nodeInfo.SetCapacityFromMinMax( 1, maxMass);				
			}
		}
		else if(level % 2 == 0)  // mass balance nodes have even level
		{
			// Only values that both sides can take survive, doubled. With no common value the set
			// is empty, and that emptiness passes up to the root, where Solve reports it.
			nodeInfo.SetCapacityFromBalancingCapacities(leftNode.nodeInfo, rightNode.nodeInfo);
		}
		else  // distance nodes have odd level
		{
			if(leftNode == null)
			{
				nodeInfo.SetCapacityFromCapacity(rightNode.nodeInfo);
			}
			
			else if(rightNode == null)
			{
				nodeInfo.SetCapacityFromCapacity(leftNode.nodeInfo);
			}
			
			
			else // we have two non null subnodes ...
			{
				nodeInfo.SetCapacityFromAddingCapacities(leftNode.nodeInfo, rightNode.nodeInfo);
			}
		}		
		Log.Debug(logP, "#level="+level+" Node capacity is ("+nodeInfo.CapacityToString()+")");
	}
    
    
	/// <summary>
	/// Counts balance nodes, which are inner nodes at even depth. CreateTreeTopology(n) builds a
	/// tree for which this returns n when n is at least 1.
	/// </summary>
	public int GetTopology()
	{
		return GetTopologyRecurse(0);
	}
	
	private int GetTopologyRecurse(int level)
	{
		
		int		nbBals = 0;
		int		rlevel = level + 1;
		
		if(IsLeaf())
		{
			nbBals = 0;
		}
		else if(level % 2 == 0)  // mass balance nodes have even level
		{
			nbBals++;
			nbBals += leftNode.GetTopologyRecurse(rlevel);
			nbBals += rightNode.GetTopologyRecurse(rlevel);
		}
		else  // distance nodes have odd level
		{
			// any node can be null
			if(leftNode != null)
			{
				nbBals += leftNode.GetTopologyRecurse(rlevel);
			}

			if(rightNode != null)
			{
				nbBals += rightNode.GetTopologyRecurse(rlevel);
			}
		}
		
		return	nbBals;
	}
	
	
	public static BalanceTreeNode	CreateTreeTopology(int nbBal)
	{
		return CreateBalancesRecurse(nbBal, 0);
	}
	
	
	/// <summary>
	/// Splits the remaining balances between the two distance children, with the left taking the
	/// smaller half. For example, nbBal 4 uses one here and sends 1 left and 2 right. A distance
	/// node with none left stays empty, and nbBal 0 still yields one balance.
	/// </summary>
	public static BalanceTreeNode	CreateBalancesRecurse(int nbBal, int level)
	{
		Log.Debug(logP, "CreateBalancesRecurse nbBal="+nbBal+", level="+level);
		BalanceTreeNode		nextBalTree = new BalanceTreeNode();
		
		if(level % 2 == 0)  // mass balance nodes have even level
		{
			nbBal -- ; 		// create on balance node for ourselves
			level ++ ;
			
			nextBalTree . leftNode = CreateBalancesRecurse(nbBal/2, level);
			nextBalTree . rightNode = CreateBalancesRecurse(nbBal - (nbBal/2), level);			
		}
		else  // distance nodes have odd level
		{
			if(nbBal > 0)
			{
				level ++ ;
				nextBalTree . leftNode = CreateBalancesRecurse(nbBal, level);
			} 
		}
		
		return	nextBalTree;
	}
	
	
	
	/// <summary>
	/// Gives every childless distance node a weight of 1 in its left slot, fixed when its index is
	/// in idxListFixed; a null list makes all of them free.
	/// </summary>
	public void setWeightNodes(ArrayList idxListFixed)
	{
		setWeightNodesRecurse(idxListFixed, 0, 0);
	}
	
	private int setWeightNodesRecurse(ArrayList idxListFixed, int lastIdx, int level)
	{
		// This method, getWeightIdxList and setBalloonNode number distance nodes the same way: in
		// preorder, from 1, counting every distance node whether empty or not. Leaves add nothing
		// to the count, so indexes stay valid after leaves are added; for CreateTreeTopology(1),
		// the two distance nodes are 1 and 2.
		if(level % 2 != 0)				// distance nodes have odd level
		{
			lastIdx++;
			
			if(leftNode == null && rightNode == null)
			{
				if(idxListFixed != null && idxListFixed.IndexOf(lastIdx)>=0)
				{
					Log.Debug(logP, "setWeightNodesRecurse Adding a fixed node at #"+lastIdx+" found ; level="+level);
					leftNode = new BalanceTreeNode( new BalanceTreeNodeData(1, true) );
				}
				else
				{
					Log.Debug(logP, "setWeightNodesRecurse Adding a NOT fixed node at #"+lastIdx+" found ; level="+level);
					leftNode = new BalanceTreeNode( new BalanceTreeNodeData(1, false) );
				}
			}
		}
		
		level ++;
		
		if(leftNode != null)
		{
			// The counter travels through return values, so numbering continues across subtrees.
			lastIdx = leftNode.setWeightNodesRecurse(idxListFixed, lastIdx, level);			
		}

		if(rightNode != null)
		{
			lastIdx = rightNode.setWeightNodesRecurse(idxListFixed, lastIdx, level);			
		}
		
		return lastIdx;
	}
	
	/// <summary>
	/// Lists the indexes of childless distance nodes, which are the slots that setWeightNodes would
	/// fill.
	/// </summary>
	public ArrayList getWeightIdxList()
	{
		ArrayList	weightIndexes = new ArrayList();
		
		getWeightIdxListRecurse(0, 0, ref weightIndexes);
		
		return	weightIndexes;
	}
	
	private int	getWeightIdxListRecurse(int lastIdx, int level, ref ArrayList weightIndexes)
	{
		if(level % 2 != 0)				// distance nodes have odd level
		{
			lastIdx++;
			
			if(leftNode == null && rightNode == null)
			{
				weightIndexes.Add(lastIdx);
			}

		}
		
		level ++;
		
		if(leftNode != null)
		{
			lastIdx = leftNode.getWeightIdxListRecurse(lastIdx, level, ref weightIndexes);			
		}

		if(rightNode != null)
		{
			lastIdx = rightNode.getWeightIdxListRecurse(lastIdx, level, ref weightIndexes);			
		}
		
		return lastIdx;
	}
	
	
	/// <summary>
	/// Adds a balloon of -1 to each distance node whose index is in idxList, in its first free
	/// slot. It throws if any distance node is still empty, so setWeightNodes must run first, and
	/// it also throws if a chosen node has no free slot.
	/// </summary>
	public void setBalloonNode(ArrayList idxList, bool isFixed)
	{
		setBalloonNodesRecurse(idxList, 0, 0, isFixed);
	}
	
	private int	setBalloonNodesRecurse(ArrayList idxList, int lastIdx, int level, bool isFixed)
	{
		if(level % 2 != 0)				// distance nodes have odd level
		{
			lastIdx++;
			
			Log.Debug(logP, "setBalloonNodesRecurse node #"+lastIdx+" found ; level="+level);
			if(leftNode == null && rightNode == null)
			{
				throw new ArgumentException("Error no weight on the node #"+lastIdx+" !");
			}
			
			if(idxList.IndexOf(lastIdx) >= 0)
			{
				Log.Debug(logP, "setBalloonNodesRecurse adding a balloon to node #"+lastIdx);
				// the Index is found in the list of balloon nodes ...
				if(leftNode==null) 
				{
					leftNode = new BalanceTreeNode( new BalanceTreeNodeData(-1, isFixed) );
				}
				else if(rightNode==null)
				{
					rightNode = new BalanceTreeNode( new BalanceTreeNodeData(-1, isFixed) );
				}
				else
				{
					throw new ArgumentException("Error when adding balloon to node #"+lastIdx+", no free subNodes !");
				}
			}
		}
		
		level ++;
		
		if(leftNode != null)
		{
			lastIdx = leftNode.setBalloonNodesRecurse(idxList, lastIdx, level, isFixed);			
		}

		if(rightNode != null)
		{
			lastIdx = rightNode.setBalloonNodesRecurse(idxList, lastIdx, level, isFixed);			
		}
		
		return lastIdx;
	}
	

	
	/// <summary>
	/// Returns null unless the text is wrapped in parentheses, and throws ArgumentException on
	/// malformed content.
	/// </summary>
	public static BalanceTreeNode	FromStringRecurse(string treeString)
	{
		if(treeString==null || treeString.Length <= 0 || treeString[0] != '(' || treeString[treeString.Length-1] != ')')
		{
			return	null;
		}
		
		treeString = treeString.Substring(1, treeString.Length-2);
		
		return	createNodesRecursively(treeString, 0);
	}
		


	/// <summary>
	/// Scans left to right: a nested "(...)" becomes an inner child, a run of digits with optional
	/// 'F' or '?' becomes a leaf, and the comma switches from the left slot to the right. For
	/// example, "(3,),(,F2)" gives a left distance node with leaf 3 and a right one with fixed leaf
	/// 2.
	/// </summary>
	private static BalanceTreeNode	createNodesRecursively(string nodeString, int level)
	{
		BalanceTreeNode	nextNode = null;
		string			newNode = null;
		
		Log.Debug(logP, "Creating node with string ["+nodeString+"]");
		
		if(nodeString == null || nodeString.Length <= 0)
		{
			return null;
		}
		
		nextNode = new BalanceTreeNode();
		
		int		idx = 0;
		string	curString = null;
		int		readSize = 0;
		bool 	isKnownString = false;
		
		while(idx<nodeString.Length)
		{
			curString = nodeString.Substring(idx, nodeString.Length-idx);
			
			if((readSize = isNewNodeString(curString, out newNode)) != 0)
			{
				Log.Debug(logP, "Found a node ["+newNode+"]");
				idx += readSize;
				if(isKnownString == false) 	// before the separator, so left node
				{
					nextNode.leftNode = createNodesRecursively(newNode, level+1);
				}
				else
				{
					nextNode.rightNode = createNodesRecursively(newNode, level+1);
				}
			}
			else if((readSize = isNodeSeparatorString(curString)) != 0 && isKnownString == false)
			{
				Log.Debug(logP, "Found a separator");
				isKnownString = true;
				idx+= readSize;
			}
			else if((readSize = isLeafString(curString, out newNode)) != 0)
			{
				Log.Debug(logP, "Found a leaf ["+newNode+"]");
				idx += readSize;
				if(isKnownString == false)     // before the separator, so left node
				{
					nextNode.leftNode = new BalanceTreeNode(new BalanceTreeNodeData(newNode));					
				}
				else
				{
					nextNode.rightNode = new BalanceTreeNode(new BalanceTreeNodeData(newNode));					
				}
			}
			else
			{
				throw new ArgumentException("Error when decoding string ["+nodeString+"]");
			}
			
		}
		
		if(isKnownString == false)
		{
			throw new ArgumentException("Error when decoding string ["+nodeString+"], separator not found");
		}
		
		// Balance nodes must have two inner children; distance nodes are not checked.
		if(level % 2 == 0)  // mass balance nodes have even level
		{
			if(nextNode.leftNode == null || nextNode.leftNode.IsLeaf() == true || 
			   nextNode.rightNode == null || nextNode.rightNode.IsLeaf() == true )
			{
				throw new ArgumentException("Error this tree is not a balance ["+nodeString+"], even level nodes shall not have leaf subNodes");
			}
		}
		
		return	nextNode;
	}
	
	/// <summary>
	/// Returns the length of a balanced "(...)" group at the start of inStr, including both
	/// parentheses, and puts its inner text in outStr; for example, "(3,),x" gives 4 and "3,". An
	/// unclosed group returns 0, and the caller then throws.
	/// </summary>
	private static int isNewNodeString(string inStr, out string outStr)
	{
		outStr = null;
		
		if(inStr[0] != '(')
		{
			return 0;
		}	

		int	idx;
		int	openBlock = 0;
		bool endFound = false;
		for(idx=0; idx < inStr.Length; idx++)
		{
			if(inStr[idx] == '(')
			{
				openBlock++;
			}
			if(inStr[idx] == ')')
			{
				openBlock--;
			}
			
			if(openBlock == 0)
			{
				endFound  = true;
				break;
			}
		}	
		
		if(endFound == false)
		{
			return 0;
		}
		
		outStr = inStr.Substring(1, idx-1);
		return idx+1;		
	}
	
	private static int isNodeSeparatorString(string inStr)
	{
		if(inStr[0] != ',')
		{
			return 0;
		}
		return 1;
	}
	
	/// <summary>
	/// Reads the longest run of digits, '-', 'F' and '?', and returns 0 when the text starts with
	/// anything else; BalanceTreeNodeData checks the value itself.
	/// </summary>
	private static int	isLeafString(string inStr, out string outStr)
	{
		outStr = null;
		
		int	idx;
		for(idx=0; idx < inStr.Length; idx++)
		{
			if(BalanceTreeNodeData.isNumericChar(inStr[idx]) == false && BalanceTreeNodeData.isLeafModifierChar(inStr[idx]) == false)
			{				
				break;
			}
		}
		
		outStr = inStr.Substring(0, idx);
		return	idx;
	}
	
	
	/// <summary>
	/// Draws fixCount+freeCount distinct indexes from 1..topo*2, which are the distance node
	/// numbers of a tree with topo balances. It then moves freeCount of them at random into
	/// freeList and leaves the rest as fixedList; for example, topo 2 with one of each draws two of
	/// 1..4 and splits them.
	/// </summary>
	public static void	getRandBalloonList(int fixCount, int freeCount, int topo, int seed, out ArrayList fixedList, out ArrayList freeList)
	{
		fixedList = getRandomIntList(fixCount+freeCount, 1, topo*2, seed);
		string	debugS = string.Empty;
		foreach(int b in fixedList){
			debugS+=","+b.ToString();
		}
		Log.Info(logP, "getRandBalloonList fixed list is :"+debugS);
		
		freeList = getRandomFromList(freeCount, ref fixedList, seed);
		debugS = string.Empty;
		foreach(int b in freeList){
			debugS+=","+b.ToString();
		}
		Log.Info(logP, "getRandBalloonList building free list is :"+debugS);
	}
	
	
	
	/// <summary>
	/// Returns count distinct values from min..max inclusive, in random order.
	/// </summary>
	public static ArrayList	getRandomIntList(int count, int min, int max, int seed)
	{
		ArrayList	intList = new ArrayList();
		for(int i=0; i<=(max-min);i++)
		{
			intList.Add(min + i);
		}
	
		return	getRandomFromList(count, ref intList, seed);
	}
	
	
	
	/// <summary>
	/// Draws without replacement and removes each pick from inList, so the caller's list shrinks.
	/// count must not exceed the list's size, because once the list is empty Next(0,0) gives 0 and
	/// indexing throws.
	/// </summary>
	public static ArrayList	getRandomFromList(int count, ref ArrayList inList, int seed)
	{
		int	randValue = 0;
		System.Random	rand = new System.Random( seed );
		ArrayList	intList = new ArrayList();
		
		for(int i=0; i<count; i++)
		{
			randValue = rand.Next(0, inList.Count);
			Log.Info(logP, "getRandomFromList : range is [0-"+(inList.Count-1)+"] rand value is "+randValue);
			intList.Add(inList[randValue]);
			inList.RemoveAt(randValue);
		}
		
		return	intList;
	}
	


	/// <summary>
	/// Order matters: topology, then weights, balloons, capacities and the solve, all driven by the
	/// same seed.
	/// </summary>
	public static BalanceTreeNode	BuildRandomBalanceTree(int topo, int nbFreeWeights, int nbFreeBalloons, int nbFixedBalloons, int maxMass, int seed)
	{
		BalanceTreeNode	newTree = BalanceTreeNode.CreateTreeTopology(topo);

		ArrayList	rankWeights = newTree.getWeightIdxList();
		// The drawn indexes are removed from rankWeights and discarded, and the indexes left
		// behind are the ones setWeightNodes makes fixed. For example, with 4 empty slots and
		// nbFreeWeights 1, three weights are fixed and one is free.
		BalanceTreeNode.getRandomFromList(nbFreeWeights, ref rankWeights, seed);
		newTree.setWeightNodes(rankWeights);

		ArrayList fixedBalls, freeBalls;
		BalanceTreeNode.getRandBalloonList(nbFixedBalloons, nbFreeBalloons, topo, seed, out fixedBalls, out freeBalls);
		// The free and fixed balloon lists are disjoint, so no node receives two balloons from
		// them.
		newTree.setBalloonNode(freeBalls, false);
		newTree.setBalloonNode(fixedBalls, true);

        newTree.CalculateCapacity(maxMass);

        newTree.Solve(seed);
		

		
		return	newTree;
	}

}
