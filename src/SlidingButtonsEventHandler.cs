/*
 * Eases the object along local x toward a clamped target that drag messages set.
 */
using UnityEngine;

public class SlidingButtonsEventHandler : MonoBehaviour {
	Vector3 dragTarget;
	
	LogProperties logP = new LogProperties("SlidingButtonsEventHandler", true, true, true);

	float smoothMove = 10.0f;
	public float xMinPosition = -5.0f;
	public float xMaxPosition = 40.0f;
	
	// Update is called once per frame
	void Update () {
		// Each frame closes deltaTime times 10 of the remaining gap; at 60 frames per second that
		// is about a sixth.
		transform.localPosition = Vector3.Lerp(transform.localPosition, dragTarget, Time.deltaTime * smoothMove);
	}
	
	void Start()
	{
		// Keeps the object still until the first drag.
		dragTarget = transform.localPosition;
	}
	
	public void onDragOn()
	{
		Log.Debug(logP,"["+this.gameObject.name+"] : onDragOn received !");
	}
	
	public void onDragMove(Vector3 targetPosition)
	{
		Log.Debug(logP,"["+this.gameObject.name+"] : onDragMove received !");
		// lock y and z axis
		targetPosition.z = this.transform.localPosition.z;
		targetPosition.y = this.transform.localPosition.y;
		
		// check position bounds on x
		if(targetPosition.x > xMaxPosition)
		{
			// With the defaults, an x of 50 becomes 40.
			targetPosition.x = xMaxPosition;
		}
		if(targetPosition.x < xMinPosition)
		{
			targetPosition.x = xMinPosition;
		}
		
		// set drag target
		dragTarget = targetPosition;
	}
	
	
	public void onDragOff()
	{
		Log.Info(logP,"["+this.gameObject.name+"] : onDragOff received !");
	}
}
