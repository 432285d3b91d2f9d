/*
 * Controls one draggable leaf, a weight or a balloon, through the states Free, Attached and
 * Stored. While it is dragged, it eases toward the pointer and remembers the arm node it overlaps.
 * On release it either hangs from that node's hook with a hinge joint or goes back to the
 * StoreManager row. Attaching also tells the ArmNodeManager and asks LevelManager to check for a
 * win. Drag start and drag end also make NodeFactory show and hide the drop targets.
 */
using UnityEngine;

public class LeafManager : MonoBehaviour 
{
	private LogProperties logP = new LogProperties("LeafManager", false, false, true);
	
	/// <summary>
	/// Lerp factor per second; at 60 fps, 30 * 1/60 closes about half the remaining gap each frame.
	/// </summary>
	private float smoothMove = 30f;
	
	private BalanceTreeNode myBalanceTreeNode;
	public bool isMoveable = true;
	private Vector3 dragTarget;
	public Vector3 attachAnchor = new Vector3(0, -1.5f, 0);
	
	private Transform armNodeWeAreAttachedTo;
	private Transform armNodeHookWeAreAttachedTo;
	private Transform myHook;
	private LineRenderer myLine;
	private float lineZPosition = -3;
	
	public LeafNodeState state;
	
	public bool isWeight = true;
	
	public enum LeafNodeState
	{
		None,
		Free,
		Attached,
		Stored
	}
	
	private NodeFactory nodeFactory;
	private StoreManager storeManager;
	
	public GameObject armNodeColliding;
	
	void Start()
	{
		myHook = transform.FindChild("Hook");
		myLine = transform.FindChild("Line").GetComponent<LineRenderer>();
	}
	
	void Update () 
	{
		if(state == LeafNodeState.Free)
		{
			// Only Free leaves follow dragTarget; Stored ones are moved by the store's tweens.
			transform.position = Vector3.Lerp(transform.position, dragTarget, Time.deltaTime * smoothMove);
		}
		else if(state == LeafNodeState.Attached)
		{
			// The string from the leaf's hook to the arm hook is redrawn every frame at a fixed z,
			// because the joint lets both ends swing.
			myLine.gameObject.active = true;
			myLine.SetPosition(0, new Vector3(myHook.position.x, myHook.position.y, lineZPosition));
			myLine.SetPosition(1, new Vector3(armNodeHookWeAreAttachedTo.position.x, armNodeHookWeAreAttachedTo.position.y, lineZPosition));
		}
	}
	
	void OnTriggerEnter(Collider other)
    {

    }
	
    void OnTriggerStay(Collider other)
    {
		// Contacts are only recorded while the leaf is being dragged, so a hanging leaf does not
		// pick up other arms.
		if(state != LeafNodeState.Free)
		{
			return;
		}
		
        GameObject other2 = other.gameObject;
        if(other2.GetComponent(typeof(ArmNodeManager)) != null)
        {
			armNodeColliding = other2;
        }
    }
	
	void OnTriggerExit(Collider other)
    {
		GameObject other2 = other.gameObject;
        if(other2.GetComponent(typeof(ArmNodeManager)) != null)
        {
			armNodeColliding = null;
        }
    }
	
	// Sets the node, and its text
	public void SetNode(BalanceTreeNode n) 
	{
		myBalanceTreeNode = n;
		// Hidden nodes show "?" instead of their weight.
		if(myBalanceTreeNode.IsHidden())
		{
			SetText("?");
		}
		else
		{
			SetText(myBalanceTreeNode.GetWeight().ToString());
		}
	}
	
	// Returns true if other leaf was detached !
	public bool AttachTo(Transform parentNode) 
	{
		Log.Info(logP, "Attaching to node");
		// The leaf first leaves its current place, so it is never counted in both the store and an
		// arm.
		switch(state)
		{
			case LeafNodeState.Attached:
				Detach();
				break;
			case LeafNodeState.Stored:
				Unstore();
				break;
		}
		
		ArmNodeManager parentNodeManager = (ArmNodeManager)parentNode.GetComponent(typeof(ArmNodeManager));
			
		// When this returns true, the method exits before the joint is created and before state is
		// changed.
		if(parentNodeManager.AttachBalanceTreeNode(myBalanceTreeNode))
		{
			return true; // True : other leaf was detached
		}
		
		GenericManager<TimerManager>.Instance.CancelTimer(gameObject, "Store");
		armNodeWeAreAttachedTo = parentNode;
		
		// Weights hang below the arm from DownHook; balloons float above it from UpHook.
		if(isWeight)
		{
			armNodeHookWeAreAttachedTo = armNodeWeAreAttachedTo.FindChild("DownHook");
		}
		else
		{
			armNodeHookWeAreAttachedTo = armNodeWeAreAttachedTo.FindChild("UpHook");
		}
		
		// Places the leaf so its local attachAnchor point lands on the hook. With the default
		// (0,-1.5,0), the leaf's origin ends 1.5 units above the hook.
		transform.position = new Vector3(armNodeHookWeAreAttachedTo.position.x, 
		                                 armNodeHookWeAreAttachedTo.position.y - attachAnchor.y, 
		                                 armNodeHookWeAreAttachedTo.position.z);
		
		rigidbody.isKinematic = false;
		HingeJoint myHingeJoint = (HingeJoint)gameObject.AddComponent(typeof(HingeJoint));
		myHingeJoint.connectedBody = armNodeHookWeAreAttachedTo.rigidbody;
		myHingeJoint.anchor = attachAnchor;
		// A hinge around z lets the leaf swing only in the screen plane.
		myHingeJoint.axis = new Vector3(0, 0, 1);
		
		state = LeafNodeState.Attached;
		
		// Every successful attach may complete the level, so the win check runs here.
		GenericManager<LevelManager>.Instance.CheckLevelWon();
		return false; // False : no detachment
	}
	
	public void Free()
	{
		Log.Info(logP, "I am FREEing myself");
		
		// The None state falls through with no cleanup, like a fresh leaf.
		switch(state)
		{
			case LeafNodeState.Attached:
				Detach();
				break;
			case LeafNodeState.Stored:
				Unstore();
				break;
			case LeafNodeState.Free:
				return;
		}
		
		GenericManager<TimerManager>.Instance.CancelTimer(gameObject, "Store");
		
		// Resetting the target to the current position stops the leaf from lurching toward an old
		// drag point.
		dragTarget = transform.position;
		transform.rotation = Quaternion.identity;
		
		state = LeafNodeState.Free;
	}
	
	public void Store()
	{
		Log.Info(logP, "I am storing myself !");
		
		// A Free or None leaf needs no cleanup before it joins the store.
		switch(state)
		{
			case LeafNodeState.Attached:
				Detach();
				break;
			case LeafNodeState.Stored:
				return; // Nothing to do then
		}
		
		GenericManager<TimerManager>.Instance.CancelTimer(gameObject, "Store");
		// The store picks a random slot and re-tweens every item.
		GetStoreManager().Insert(transform);
		state = LeafNodeState.Stored;
	}
	
	public LeafNodeState GetState()
	{
		return state;
	}
	
	private StoreManager GetStoreManager()
	{
		if(storeManager == null)
		{
			// The lookup is cached; if no StoreManager exists, an error is logged and null is
			// returned, and callers use the result without checking.
			storeManager = (StoreManager)FindObjectOfType(typeof(StoreManager));
		}
		if(storeManager == null)
		{
			Log.Error(logP, "Cannot retrieve the store manager !");
		}
		return storeManager;
	}
	
	public void SetUnmoveable()
	{
		isMoveable = false;
	}
	
	///////////////
	// CALLBACKS //
	///////////////
	
	public void onDragOn()
	{
		Log.Debug(logP, "["+gameObject.name+"] : onDragOn received !");
		if(!isMoveable)
		{
			return;
		}
		
		/////////////////
		// NEW STATE

		if(state == LeafNodeState.Attached)
		{			
			Free();
		}
		else if(state == LeafNodeState.Stored)
		{
			// Stops the store's running move tween so it does not fight the drag.
			iTween.Stop(gameObject);
			Free();
		}
		else
		{
			GenericManager<TimerManager>.Instance.CancelTimer(gameObject, "Store");
		}
		
		/////////////////
		
		askToShowTargetForMe();
	}
	
	public void onDragMove(Vector3 targetPosition)
	{
		// Only x and y follow the pointer; the leaf keeps its own depth.
		targetPosition.z = transform.position.z;
		dragTarget = targetPosition;		
	}
	
	public void onDragOff()
	{
		Log.Info(logP, "["+gameObject.name+"] : onDragOff received !");
		
		// If the drop lands on an arm node, attaching is tried first. A leaf still Free
		// afterwards, with no arm or an early return from AttachTo, goes back to the store.
		if(armNodeColliding)
		{
			AttachTo(armNodeColliding.transform);
		}
		
		if(state == LeafNodeState.Free)
		{
			Store();
		}
		
		askToHideTarget();
	}
	
	private void SetText(string text)
	{
		Transform childNode = transform.Find("MassLabel");
		TextMesh msh = (TextMesh)childNode.GetComponent(typeof(TextMesh));
		msh.text = text;
	}
	
	/// <summary>
	/// Undoes the physical and logical attachment but leaves state unchanged; the callers set the
	/// new state themselves.
	/// </summary>
	private void Detach()
	{
		// Turning kinematic again stops physics from moving the leaf once the joint is gone.
		rigidbody.isKinematic = true;
		HingeJoint j = (HingeJoint)GetComponent(typeof(HingeJoint));
		if(j != null)
		{
			Destroy(j);
		}
		
		ArmNodeManager n = (ArmNodeManager)armNodeWeAreAttachedTo.GetComponent(typeof(ArmNodeManager));
		n.DetachBalanceTreeNode(myBalanceTreeNode);
		armNodeWeAreAttachedTo = null;
		armNodeHookWeAreAttachedTo = null;
		
		myLine.gameObject.active = false;
	}
	
	private void Unstore()
	{
		GetStoreManager().Remove(transform);
	}
		
	/////////////////////////////
	// OBSERVER COMMUNICATIONS //
	/////////////////////////////

	NodeFactory GetNodeFactory()
	{
		if(nodeFactory == null)
		{
			nodeFactory = (NodeFactory)FindObjectOfType(typeof(NodeFactory));
		}
		return nodeFactory;
	}
	
	void askToShowTargetForMe()
	{
		Log.Debug(logP, "["+gameObject.name+"] : askToShowTargetForMe !");
		GetNodeFactory().ShowLeafTargetsFor(myBalanceTreeNode);
	}
	
	void askToHideTarget()
	{
		Log.Debug(logP, "["+gameObject.name+"] : askToHideTarget !");
		GetNodeFactory().HideAllLeafTargets();
	}
}
