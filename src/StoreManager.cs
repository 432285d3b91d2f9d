/*
 * Lays out stored leaves in a horizontal row of storeMaxWidth centered on this transform, with
 * equal gaps between them. Items enter at random indices, and every insert or removal re-tweens
 * all items to their new slots. FillStore builds the level's initial stock of leaves through
 * NodeFactory.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour {
	
	public bool buttonRefIsLowerLeft;
	
	private float animationDuration = 1;
	
	public List<Transform> itemList = new List<Transform>();
	public float storeMaxWidth = 15;
	public float objWidth = 1;
	public Vector3 awayPosition = new Vector3(0, -15, 0);
	
	/// <summary>
	/// Draws the row's extent in the editor when the store is selected.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(new Vector3(transform.position.x- storeMaxWidth/2, transform.position.y, transform.position.z), new Vector3(transform.position.x + storeMaxWidth/2, transform.position.y, transform.position.z));
	}
	
	public void FillStore(List<BalanceTreeNode> nodeList)
	{
		Transform nodeTransform;
		System.Random random = new System.Random();
		foreach(BalanceTreeNode node in nodeList)
		{
			if(node.IsWeight())
			{
				nodeTransform = GetNodeFactory().GetWeight(transform.position, transform.rotation);
			}
			else
			{
				nodeTransform = GetNodeFactory().GetBalloon(transform.position, transform.rotation);
			}
			
			LeafManager leafManager = (LeafManager)nodeTransform.GetComponent(typeof(LeafManager));
			leafManager.SetNode(node);
						
			// Random index up to Count shuffles items; the first item always goes to index 0.
			itemList.Insert(random.Next(itemList.Count + 1), nodeTransform);
			
			// The state is set directly instead of calling Store, which would insert the item a
			// second time.
			leafManager.state = LeafManager.LeafNodeState.Stored;
			
			// Starting far away makes the tween in RecalculatePositions fly each leaf into its
			// slot.
			nodeTransform.position = awayPosition;
		}
		RecalculatePositions();
	}
	
	public void Insert(Transform obj)
	{
		System.Random random = new System.Random();
		// The slot is random from 0 to Count inclusive, so the end of the row is also possible.
		InsertAt(random.Next(itemList.Count + 1), obj);
	}
	
	public void InsertAt(int position, Transform obj)
	{
		itemList.Insert(position, obj);
		RecalculatePositions();
	}
	
	public void Remove(Transform obj)
	{
		itemList.Remove(obj);
		RecalculatePositions();
	}
	
	private void RecalculatePositions()
	{
		// Splits the leftover width into n+1 equal gaps. Example: width 15, object width 1 and 4
		// items give gaps of 2.2, centers 3.2 apart, and x offsets from -4.8 to +4.8. When the
		// items are wider than the row, the gap goes negative and they overlap.
		float interval = (storeMaxWidth - itemList.Count * objWidth) / (itemList.Count+1);
		for(int i=0;i<itemList.Count;i++)
		{
			iTween.MoveTo(itemList[i].gameObject, iTween.Hash("position", new Vector3(transform.position.x - storeMaxWidth/2
			                                                                          - ((buttonRefIsLowerLeft) ? objWidth / 2 : 0) // Quand on prend le premier item de la liste, son centre sera à objWidth/2 (éval = convention) de la position du bouton
			                                                                          + objWidth/2 + interval + i%itemList.Count*(interval + objWidth),
			                                                                          transform.position.y, transform.position.z), "easeType", "easeOutBack", "time", animationDuration, "islocal", false));
		}
	}
	
	private NodeFactory GetNodeFactory()
	{
		// Not cached; each call searches the scene again.
		return (NodeFactory) FindObjectOfType(typeof(NodeFactory));
	}
}
