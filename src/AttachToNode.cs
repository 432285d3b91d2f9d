/*
 * Hangs this object relativePosFromNodeY below a node's DownHook in one of two ways. With
 * followNode set, it copies the hook's position every frame and draws a line up to it. Otherwise
 * it uses a physics hinge joined to the node's rigidbody. Dettach turns physics off, removes the
 * hinge and clears the links.
 */
using UnityEngine;

public class AttachToNode : MonoBehaviour
{

	public bool followNode;

	public Transform nodeToLinkTo;

	public Transform nodeHook;

	public bool attached;
	
	public float relativePosFromNodeY = -2;
	private float lineZPosition = -0.5f;

	public LineRenderer myLineRenderer;
	
	// Use this for initialization
	void Start ()
	{	
		
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// Runs only in follow mode. Both line ends use this object's z plus lineZPosition, so the
		// line sits on one plane apart from the object.
		if (attached && followNode) {
			transform.position = new Vector3 (nodeHook.position.x,
                    nodeHook.position.y + relativePosFromNodeY,
			                        nodeHook.position.z);
			myLineRenderer.SetPosition (0, new Vector3 (transform.position.x,
			                                         transform.position.y, transform.position.z + lineZPosition));
			myLineRenderer.SetPosition (1, new Vector3 (nodeHook.position.x, nodeHook.position.y, 
			                                         transform.position.z + lineZPosition));
		}
		
	}
	
	public void AttachTo (Transform node)
	{
		nodeToLinkTo = node;
        nodeHook = node.FindChild("DownHook");
		transform.position = new Vector3 (nodeHook.position.x,
            nodeHook.position.y + relativePosFromNodeY,
        nodeHook.position.z); 
		
		
		if (!followNode) {
			gameObject.rigidbody.isKinematic = false;
			gameObject.AddComponent (typeof(HingeJoint));
			
			HingeJoint myHing = (HingeJoint)GetComponent (typeof(HingeJoint));
			myHing.connectedBody = nodeToLinkTo.rigidbody;
			// The anchor is in local space. With the default of -2 it sits 2 units above this
			// object, which at unit scale is where the hook was placed above.
			myHing.anchor = new Vector3 (0, -relativePosFromNodeY, 0); 
		}
		
		attached = true;

	}
	
	public void Dettach ()
	{
		gameObject.rigidbody.isKinematic = true;
		HingeJoint myHing = (HingeJoint)GetComponent (typeof(HingeJoint));
		
		if (myHing != null) {
			Destroy (myHing);
			
		}
		
		nodeToLinkTo = null;
		nodeHook = null;
		
		attached = false;
	}
		
}
