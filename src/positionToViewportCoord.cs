using UnityEngine;

/// <summary>
/// Places the object once at a fraction of the main camera view, e.g. (0.5, 0.5) is the screen
/// centre, keeping its own z as the depth.
/// </summary>
public class positionToViewportCoord : MonoBehaviour {

	LogProperties logP = new LogProperties("positionToViewportCoord", false, false, true);

	public Vector2 viewportCoordinates = new Vector2(0.0f,0.0f);
	/// <summary>
	/// Reference position on the targeted object. 
	/// The default is the center of the object.
	/// Specify x,y offset compare to position to move where reference to require.
	/// Used to add an offset to the target position, if the reference 
	/// (used to apply the new calcuated position) on this object does not correspond to center as defautl.
	/// </summary>
	public Vector2 referenceCoordinates = new Vector2(0.0f,0.0f);

	void Awake()
	{
		Vector3 targetPos = Camera.main.ViewportToWorldPoint(new Vector3(viewportCoordinates.x, viewportCoordinates.y, transform.position.z));
		Log.Debug(logP,"Target position in world coordinates is : "+targetPos);
		
		// Subtracting the reference offset puts the reference point, not the pivot, on the
		// viewport target.
		transform.position = new Vector3( targetPos.x-referenceCoordinates.x, targetPos.y-referenceCoordinates.y, transform.position.z);
	}
	
	void OnDrawGizmos()
	{
		// The red sphere marks where the reference point sits, which is the spot that lands on the
		// viewport coordinates.
		Gizmos.color = Color.red;
		Gizmos.DrawSphere( 
			new Vector3( transform.position.x+referenceCoordinates.x,
						transform.position.y+referenceCoordinates.y, 
						transform.position.z), 1.0f);
	}
}
