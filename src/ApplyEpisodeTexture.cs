using UnityEngine;

/// <summary>
/// requires renderer
/// apply episode texture
/// </summary>
public class ApplyEpisodeTexture : BaseBehaviour
{
	public Material[] episodeMaterials;

	public override void Initialize ()
	{
		// currentGameId indexes episodeMaterials directly, so the array needs an entry for every
		// game id.
		transform.GetComponent<MeshRenderer>().material = episodeMaterials[GenericManager<DataManager>.Instance.gv.currentGameId];
	}
}
