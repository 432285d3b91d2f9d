/*
 * Sets up one level-select button for the current episode. The button's name is the 1-based level
 * number. It enables all children, then shows the star if the level was ever finished, and shows
 * the lock and hides the label if the level is past the next playable one. Last, it applies the
 * episode's material to the Shape child.
 */
using UnityEngine;

public class GameLevelButtonHandler : BaseBehaviour
{
	private LogProperties LogP = new LogProperties("GameLevelButtonHandler", false, false, true);
	
	public Material[] episodeMaterials;
	
	public override void Initialize()
	{
		Log.Debug(LogP, "Initialize : Manage button #"+transform.name);
		
		// Re-enabling every child first undoes any Label or Lock hiding from an earlier call.
		SetAllChildActiveState(true);
		
		GameObject starObj = transform.FindChild("Star").gameObject;
		// The button name is the 1-based level number, so "3" maps to index 2. int.Parse throws if
		// the name is not numeric.
		int currentLevelId = int.Parse(transform.name)-1;
		
		if(GenericManager<DataManager>.Instance.pd.myPlayerData.episode[GenericManager<DataManager>.Instance.gv.currentGameId].level[currentLevelId].nbTimeFinished > 0)
		{
			starObj.active = true;
		}
		else
		{
			starObj.active = false;
		}
		
		GameObject lockObj = transform.FindChild("Lock").gameObject;
		// With lastFinishedLevelId = 1, indices 0 to 2 are open and 3 and up are locked.
		if(currentLevelId > GenericManager<DataManager>.Instance.pd.myPlayerData.episode[GenericManager<DataManager>.Instance.gv.currentGameId].lastFinishedLevelId+1)
		{
			lockObj.active = true;
			transform.FindChild("Label").gameObject.active = false;
		}
		else
		{
			lockObj.active = false;
		}
		
		// Associate the correct material
		GameObject shape = transform.FindChild("Shape").gameObject;
		// episodeMaterials needs one entry per episode, indexed by the current episode id.
		shape.GetComponent<MeshRenderer>().material = episodeMaterials[GenericManager<DataManager>.Instance.gv.currentGameId];
	}
	
	public void SetAllChildActiveState(bool active)
	{
		foreach(Transform childTransform in transform)
		{
			childTransform.gameObject.active = active;
		}
	}
}
