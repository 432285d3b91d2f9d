/*
 * Each frame sets the material on the child named Shape: unMutedMaterial when isMusicMuted is 0,
 * and mutedMaterial for any other value.
 */
using UnityEngine;

public class MuteButtonHandler : MonoBehaviour {
	public Material mutedMaterial;
	public Material unMutedMaterial;
	void Update()
	{
		if(GenericManager<DataManager>.Instance.pp.isMusicMuted == 0)
		{
			transform.FindChild("Shape").GetComponent<MeshRenderer>().material =unMutedMaterial;
		}
		else
		{
			transform.FindChild("Shape").GetComponent<MeshRenderer>().material =mutedMaterial;
		}
	}
}
