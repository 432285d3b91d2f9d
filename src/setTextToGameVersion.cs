using UnityEngine;

public class setTextToGameVersion : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Shown as "v 1.0" for gameVersion "1.0".
		transform.GetComponent<TextMesh>().text = "v "+ConstantsManager.gameVersion;
	}
}
