/*
 * Shows the object in the lite edition and hides it otherwise.
 */
using UnityEngine;

public class activateOnLite : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(ConstantsManager.isLiteVersion)
		{
			gameObject.active = true;
		}
		else
		{
			gameObject.active = false;
		}
	}
}
