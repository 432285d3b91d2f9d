/*
 * Shows the current episode and level as 1-based numbers plus the episode's level count, for
 * example episode id 0, level id 2 of 10 gives "Ep 1 : 3-10".
 */
using UnityEngine;

public class LevelTextHandler : BaseBehaviour 
{	
	public override void Initialize()
	{
		transform.GetComponent<TextMesh>().text = 
			"Ep "
			+(GenericManager<DataManager>.Instance.gv.currentGameId+1)
			+" : "
			+(GenericManager<DataManager>.Instance.gv.currentGameLevelId+1)
			+"-"
			+GenericManager<DataManager>.Instance.gd.myGame.episode[GenericManager<DataManager>.Instance.gv.currentGameId].level.Length;
	}
}
