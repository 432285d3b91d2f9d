using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns FingerGestures taps and drags into SendMessageUpwards calls on tagged objects in the
/// touchable layer; receivers must exist because RequireReceiver is used.
/// </summary>
public class TouchController : MonoBehaviour {
    
	LogProperties logP = new LogProperties("TouchController", false, false, true);
	
    //relevent information to transfer from FoundOnDragBegin() to OnDragMove()
    private struct DragInfo
    {
        public GameObject draggedObject;// found object being dragged
        public Vector3 dragObjHandleOffset;// distance between the point the object was touched and the transform's position
    }
    private DragInfo dragInfo;
	
	// define the layer on which pickable objects are
	// This simplify the pick function a lot
	private int touchableObjectslayerId = 9;
	// define the tag for the class of pickable object
	private string tapableObjectTag = "tapableObject";
	private string dragableObjectTag = "dragableObject";
	
	/// Register with FingerGestures on enable
	void OnEnable()
	{
		// Subscriptions are paired with removals in OnDisable so a disabled or destroyed
		// controller is not called on static events.
		FingerGestures.OnTap += OnTap;
		FingerGestures.OnDragBegin += OnDragBegin;
		FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnDragEnd += OnDragEnd;
	}
 
	/// Unregister on disable
	void OnDisable()
	{
		FingerGestures.OnTap -= OnTap;
		FingerGestures.OnDragBegin -= OnDragBegin;
		FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnDragEnd -= OnDragEnd;
	}
    
    void OnTap(Vector2 fingerPos)
	{
		List<RaycastHit> hits = pickTouchedObjectsWithTag(fingerPos, tapableObjectTag);
		if(hits.Count != 0)
		{
			Log.Debug(logP,"OnTap : "+hits.Count+" tapable objects touched !");
			// Only the first hit gets the message; RaycastAll gives no ordering, so overlapping
			// tapable objects may pick any one.
			hits[0].collider.gameObject.SendMessageUpwards("OnTap",SendMessageOptions.RequireReceiver);
		}
		else
		{
			Log.Debug(logP,"OnTap : NO tapable objects touched !");
		}
	}
	
	void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
		List<RaycastHit> hits = pickTouchedObjectsWithTag(startPos, dragableObjectTag);
		if(hits.Count != 0)
		{
			Log.Debug(logP,"OnDragBegin : "+hits.Count+" dragable objects touched !");
			dragInfo.draggedObject = hits[0].collider.gameObject;
			// Keeping the offset between the grab point and the pivot stops the object from
			// snapping its pivot under the finger.
			dragInfo.dragObjHandleOffset = dragInfo.draggedObject.transform.position - hits[0].point;
			dragInfo.draggedObject.SendMessageUpwards("onDragOn",SendMessageOptions.RequireReceiver);
			// Applies the first move at once so the object follows from the start of the drag.
			OnDragMove(fingerPos ,(fingerPos - startPos));
		}
		else
		{
			Log.Debug(logP,"OnDragBegin : NO dragable objects touched !");
		}
	}
    
	void OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		// A null dragged object means the drag began on nothing draggable; later moves and the end
		// are then ignored.
		if(dragInfo.draggedObject == null)
		{
			//no dragable object where moved in OnDragBegin
			return;
		}
        // FingerOffset is the offset of the finger from the point where the object was grabbed
		Vector3 fingerOffset = Camera.main.ScreenToWorldPoint(
				new Vector3(fingerPos.x, fingerPos.y, dragInfo.draggedObject.transform.position.z));
		dragInfo.draggedObject.SendMessageUpwards("onDragMove",(fingerOffset+dragInfo.dragObjHandleOffset),SendMessageOptions.RequireReceiver);
	}
	
	//release draggedObject
    void OnDragEnd(Vector2 fingerPos)//onfingerup
	{
		if(dragInfo.draggedObject == null)
		{
			//no dragable object where moved in OnDragBegin
			return;
		}
		
		Log.Debug(logP,"OnDragEnd received !");
       
		//1.move to where the finger is
        OnDragMove(fingerPos, fingerPos);
       
        //2.throw the held object
        if(dragInfo.draggedObject != null)
		{
			dragInfo.draggedObject.SendMessageUpwards("onDragOff",SendMessageOptions.RequireReceiver);
		}
		
		//3.clean up for the next drag
        dragInfo.draggedObject = null;
	}
	
	//pick touchable objects and cast into a sortable list with their tag
	private List<RaycastHit> pickTouchedObjectsWithTag(Vector2 screenPos, string tag)
	{
		List<RaycastHit> retVal = new List<RaycastHit>();
		
		RaycastHit[] hits = pickTouchableObjects(screenPos);
		
		foreach(RaycastHit hit in hits)
		{
			if(hit.collider.gameObject.tag == tag)
			{
				retVal.Add(hit);
			}
		}
		
		return retVal;
	}
	
	//pick objection on the tuchable object layer !
	private RaycastHit[] pickTouchableObjects(Vector2 screenPos)
	{
		Ray touchRay = Camera.main.ScreenPointToRay (screenPos);
		// Only colliders on layer 9 within 1000 units are tested; moving the objects to another
		// layer makes them unpickable.
		return Physics.RaycastAll(touchRay, 1000 , 1<<touchableObjectslayerId);
	}
}
