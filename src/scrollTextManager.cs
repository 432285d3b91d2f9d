using UnityEngine;
using System.IO;

/*
 * scrollTextManager - local utilisé pour l'animation de fin.
 * Elle permet d'afficher un texte (dépot dans resource) qui défile depuis le bas jusqu'en haut de l'épran.
 * Les retours à la ligne sont signalés dans le fichier par #!
 */
public class scrollTextManager : MonoBehaviour {

	/* All scene vars */
    public float lineSpeed = 10F; //Vitesse de déroulement
	public Transform StartPos; //au bas de l'épran
	public Transform StopPos; //en haut de l'épran
	public GameObject prefabLine; //prefab des lignes qui compose le texte
	public string fileName = "credits"; //nom du fichier source 
	public float distance = 2F; //distance entre deux lignes 

	/* All private vars */
	private GameObject lastLineObj = null; // contient la derniere ligne
	private TextAsset textFile; // le fichier dans les ressources
	private StringReader reader; // la viariable qui va lire le fichier

    private LogProperties logP = new LogProperties("scrollTextManager", true, true, true);


	void Start () {
	    initFileInput();
        instanciateLine();
	 }
	
	void Update () {
	    if (null != lastLineObj) {
    	    // A new line spawns only once the last one has risen more than distance above
    	    // StartPos. This spaces lines about distance apart.
    	    if (lastLineObj.transform.position.y - StartPos.position.y > distance) // Si on dépasse une certaine distance => ajout d'une ligne en bas
            {     
	           instanciateLine();
            }
	    }
	}

	void initFileInput() {
        // Créee le StringReader de travail et vérifie que le fichier est bien la.

        Log.Info(logP, "initFileInput : loading " + fileName + " file !");

		textFile = Resources.Load(fileName,typeof(TextAsset)) as TextAsset;
		if (null == textFile) Log.Error(logP, "scrollTextManager file " + fileName + " not found.");
		reader = new StringReader(textFile.text);
	}

    void instanciateLine() {
        
		// ReadLine returns null at the end of the text. After that no line spawns, and the last
		// line still scrolls off.
		string line = reader.ReadLine(); // lit une ligne

		if (null != line) // si la ligen existe = si il reste du texte a lire
        {
			//instancie le prefab en position de départ
			lastLineObj = GameObject.Instantiate(prefabLine, StartPos.position, StartPos.rotation) as GameObject;
			
			TextMesh t = lastLineObj.GetComponent<TextMesh>();

			// One file line becomes one TextMesh block. "#!" splits it into several displayed
			// lines.
			t.text =  line.Replace("#!", System.Environment.NewLine); // on fait les retours à la ligne
			
			// prefabLine must carry both TextMesh and scrollLineHandler.
			scrollLineHandler s = lastLineObj.GetComponent<scrollLineHandler>();
			s.speed = lineSpeed;
			s.stopYPos = StopPos.position.y;
	
		}
	}

}
