/*
 * Creates every leaf and balance under this object and remembers them, so it can answer for them
 * all. Through these lists it shows or hides drop targets on each balance's LeftNode and
 * RightNode, checks whether every leaf is attached, and freezes all leaves at the end of a level.
 * Leaf targets are instantiated without being tracked or parented.
 */
using UnityEngine;
using System.Collections.Generic;

public class NodeFactory : MonoBehaviour 
{
	private List<Transform> leafList = new List<Transform>();
	private List<Transform> balanceList = new List<Transform>();
	private LogProperties logP = new LogProperties("NodeFactory", false, false, true);
	
	// FIELDS
	public Transform[] balancePrefabs;
	public Transform balloonPrefab;
	public Transform weightPrefab;
	public Transform leafTarget;
	
	public Transform GetBalloon(Vector3 position, Quaternion rotation)
	{
		Transform leafTransform = (Transform)Instantiate(balloonPrefab, position, rotation);
		leafList.Add(leafTransform);
		leafTransform.transform.parent = transform;
		return leafTransform;
	}
	
	public Transform GetWeight(Vector3 position, Quaternion rotation)
	{
		Transform leafTransform = (Transform)Instantiate(weightPrefab, position, rotation);
		leafList.Add(leafTransform);
		leafTransform.transform.parent = transform;
		return leafTransform;
	}
	
	/// <summary>
	/// level indexes balancePrefabs directly, so it must be below the array's length.
	/// </summary>
	public Transform GetBalance(int level, Vector3 position, Quaternion rotation)
	{
		Transform balanceTransform = (Transform)Instantiate(balancePrefabs[level], position, rotation);
		balanceList.Add(balanceTransform);
		balanceTransform.transform.parent = transform;
		return balanceTransform;
	}
	
	public Transform GetLeafTarget(Vector3 position, Quaternion rotation)
	{
		return (Transform)Instantiate(leafTarget, position, rotation);
	}
	
	public void ShowLeafTargetsFor(BalanceTreeNode leafTreeNode)
	{
		Log.Debug(logP, "["+gameObject.name+"] : ShowLeafTargetsFor !");
		foreach(Transform balanceTransform in balanceList)
		{
			balanceTransform.FindChild("LeftNode").GetComponent<ArmNodeManager>().showLeafTargetFor(leafTreeNode);
			balanceTransform.FindChild("RightNode").GetComponent<ArmNodeManager>().showLeafTargetFor(leafTreeNode);
		}
	}
	
	public void HideAllLeafTargets()
	{
		Log.Debug(logP, "["+gameObject.name+"] : HideAllLeafTargets !");
		foreach(Transform balanceTransform in balanceList)
		{
			balanceTransform.FindChild("LeftNode").GetComponent<ArmNodeManager>().hideLeafTarget();
			balanceTransform.FindChild("RightNode").GetComponent<ArmNodeManager>().hideLeafTarget();
		}
	}
	
	/// <summary>
	/// With no leaves, the list is empty and this returns true.
	/// </summary>
	public bool IsAllLeavesAttached()
	{
		bool result = true;
		
		foreach(Transform leafTransform in leafList)
		{
			if(leafTransform.GetComponent<LeafManager>().GetState() != LeafManager.LeafNodeState.Attached)
			{
				result = false;
			}
		}
		
		return result;
	}
	
	public void SetAllLeavesUnmoveable()
	{
		foreach(Transform leafTransform in leafList)
		{
			leafTransform.GetComponent<LeafManager>().SetUnmoveable();
		}
	}
}
