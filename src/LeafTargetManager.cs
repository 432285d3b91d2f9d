/*
 * A drop-target marker. It grows from initScale to its prefab scale when it appears and spins
 * about y at rotationVector degrees per second. It shrinks back and destroys itself after the same
 * duration when removed.
 */
using UnityEngine;

public class LeafTargetManager : MonoBehaviour
{
	public Vector3 rotationVector = new Vector3(0, 2, 0);
	
	public Vector3 initScale = new Vector3(0, 0, 0); // A ne pas changer
	public float scaleDurationS = 0.5f;
	
    void Start()
	{
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", initScale, "easeType", "easeOutBack", "time", scaleDurationS)); // Animation when displayed
	}
	
	void Update()
	{
		transform.Rotate(rotationVector * Time.deltaTime);
	}
	
	public void AutoDestroy()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", initScale, "easeType", "easeInBack", "time", scaleDurationS));
	 	// The destroy delay equals the shrink duration, so the object is removed just as the
	 	// shrink tween ends.
	 	Destroy(gameObject, scaleDurationS); // Animation when hide
	}
}
