/*
 * Rocks an object around its local z axis: first a swing to -balanceAngle, then an endless
 * ping-pong between that pose and +balanceAngle.
 */
using UnityEngine;
using System.Collections;

public class LeftRightBalance : MonoBehaviour {
	
	public float animationTime = 2;
	public float balanceAngle = 20;
	
	// Use this for initialization
	IEnumerator Start () 
	{
		Vector3 rotateVector = new Vector3(0, 0, balanceAngle);
		iTween.RotateTo(gameObject, iTween.Hash("rotation", -rotateVector, "easeType", "easeInOutCubic", "time", animationTime, "islocal", true));
		// Waiting for the first tween to finish keeps the looping tween from starting mid-swing.
		yield return new WaitForSeconds(animationTime);
		iTween.RotateTo(gameObject, iTween.Hash("rotation", rotateVector, "easeType", "easeInOutCubic", "looptype", "pingPong", "time", animationTime, "islocal", true));
	}
}
