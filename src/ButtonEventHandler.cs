/*
 * Handles a tap on a menu button. It plays the click sound, then a scale-up and scale-back tween,
 * using settings from the MenuProperties component on a manager object found by name. After that
 * it tells the manager which button was pressed. The manager and its properties are looked up on
 * first use and cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ButtonEventHandler : MonoBehaviour {

    private LogProperties logP = new LogProperties("ButtonEventHandler", false, false, true);

    public string myManagerName ;
    private GameObject myManager;
    private MenuProperties myMenuProperties ;
	
	private Vector3 originScale;  
	
	/// <summary>
	/// Coroutine. The buttonPressed message goes out only after both tween waits, so about twice
	/// buttonScaleAnimationDuration after the tap.
	/// </summary>
	public IEnumerator OnTap() 
	{	
        Log.Info(logP, "[" + gameObject.name + "] : OnTap received !");
	
		// play click sound
		if(getMyMenuProperties().buttonClickedSoundClip != null)
			AudioManager.PlayClip(getMyMenuProperties().buttonClickedSoundClip, transform, getMyMenuProperties().buttonClickedSoundVol);
	
		// animate button 
		iTween.ScaleBy(gameObject,  iTween.Hash("amount", getMyMenuProperties().buttonScaleAmountOnOver, "easeType", "easeOutBack", "time",getMyMenuProperties(). buttonScaleAnimationDuration));
		yield return new WaitForSeconds(getMyMenuProperties().buttonScaleAnimationDuration);
		iTween.ScaleTo(gameObject, 	iTween.Hash("scale", originScale, "easeType", "easeOutBack", "time", getMyMenuProperties().buttonScaleAnimationDuration));
		yield return new WaitForSeconds(getMyMenuProperties().buttonScaleAnimationDuration);

		// send buttonPressed to manager
		getMyManager().SendMessage("buttonPressed", gameObject.name, SendMessageOptions.RequireReceiver);
	}
	
	 private void Awake()
	{
		// The starting scale is captured once, so ScaleTo in OnTap returns the button to its
		// original size even after repeated ScaleBy calls.
		originScale = transform.localScale;
	}
	
	 private GameObject getMyManager()
    {
        if (myManager == null)
        {
            // A failed lookup leaves the field null, so the next call searches again.
            myManager = GameObject.Find(myManagerName);
            if(myManager == null)
            {
                Log.Error(logP,"Cannot retrieve my Manager !!");
            }

        }
        return myManager ;
    }

    private MenuProperties getMyMenuProperties()
    {
        if (myMenuProperties == null)
        {
            myMenuProperties = getMyManager().GetComponent<MenuProperties>();
            if (myMenuProperties == null)
            {
                Log.Error(logP, "Cannot retrieve my MenuProperties !!");
            }

        }
        return myMenuProperties;
    }


}
