/*
 * Shows the player's saved total score.
 */
using UnityEngine;

public class scoreTextHandler : BaseBehaviour 
{	
	public override void Initialize()
	{
		transform.GetComponent<TextMesh>().text = ""+DataManager.Instance.pd.myPlayerData.score;
	}
}
