/*
 * Sets up an episode button whose GameObject name is its episode index. Past the lite limit it
 * shows the paid material, and while the previous episode is unfinished it shows the locked one;
 * otherwise it writes progress text.
 */
using UnityEngine;

public class EpisodeButtonHandler : BaseBehaviour
{
	private LogProperties logP = new LogProperties("EpisodeButtonHandler", false, false, true);

	public Material	lockedMaterial;
	public Material	paidMaterial;

	public override void	Initialize()
	{
		// int.Parse throws if the name is not a number.
		int	idx = int.Parse(gameObject.name);
		
		Log.Debug(logP, "Handling button #"+idx);
		
		Transform	t = transform.FindChild("progressText");
		if(ConstantsManager.isLiteVersion == true && idx >= ConstantsManager.nbEpisodeInLiteVersion)
		{
			transform.FindChild("Plane").GetComponent<MeshRenderer>().material = paidMaterial;
			t.gameObject.active = false;
		}
		else if( idx > 0 && GenericManager<DataManager>.Instance.pd.myPlayerData.episode[idx-1].lastFinishedLevelId < (GenericManager<DataManager>.Instance.gd.myGame.episode[idx-1].level.Length-1) )
		{
			transform.FindChild("Plane").GetComponent<MeshRenderer>().material = lockedMaterial;
			t.gameObject.active = false;
		}
		else
		{
			// Shows the next level over the level count; for example, a last finished level of 2
			// out of 10 gives "3-10".
			t.GetComponent<TextMesh>().text = string.Empty+
				(GenericManager<DataManager>.Instance.pd.myPlayerData.episode[idx].lastFinishedLevelId + 1)+
					"-"+
						(GenericManager<DataManager>.Instance.pd.myPlayerData.episode[idx].level.Length);
		}		
		
	}
}
