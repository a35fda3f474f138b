using UnityEngine;

/*
MainMenuLoader
La clase u objeto que carga la pantalla del menu principal.
Esta clase se inica cuando carga la escena,
crea una instancia del gui del menu principal
*/
public class MainMenuLoader : MonoBehaviour {

	public MainMenuLoader(){
	}

	// Use this for initialization
	void Start () {
		// Depends on the "PrefabsList" object that ResourcesLoader keeps under Main.
		Instantiate (GameObject.Find ("PrefabsList").GetComponent<PrefabsList> ().getGui ("GuiMainMenu"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
