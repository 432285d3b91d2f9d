/*
 * Inspector values for menu buttons: click sound and its volume, hover scale, and scale animation
 * time.
 */
using UnityEngine;

public class MenuProperties : MonoBehaviour {
	
	
	
	public AudioClip buttonClickedSoundClip;
	public Vector3 buttonScaleAmountOnOver = new Vector3(1.2f,1.2f,1.2f);
	public float buttonScaleAnimationDuration = 0.2f;
	public float buttonClickedSoundVol = 1f;
	
	
	
	
	
}
