/*
 * Shows a score on a panel's Score child and slides the panel in to a world-space position with an
 * overshooting ease.
 */
using UnityEngine;

public class GamePanelHandler : MonoBehaviour 
{
	public Vector3 onScreenPosition = new Vector3(0, 0, -4);
	public float animationDuration = 1;
	
	public void SetScore(float score)
	{
		transform.FindChild("Score").transform.GetComponent<TextMesh>().text = "x "+score;
	}
	
	public void GoToScreen()
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", onScreenPosition, "easeType", "easeOutBack", "time", animationDuration, "islocal", false));
	}
}
