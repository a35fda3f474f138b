using UnityEngine;

/*
SkaterSelectionLoader
La clase u objeto que contrula la escena de SkaterSelection.
Esta clase se inica cuando carga la escena,
crea una instancia del gui para mostrar los skaters disponibles
*/
public class SkaterSelectionLoader : MonoBehaviour {

	public SkaterSelectionLoader(){
	}
	// Use this for initialization
	void Start () {
		// Depends on the "PrefabsList" object that ResourcesLoader keeps under Main.
		Instantiate (GameObject.Find ("PrefabsList").GetComponent<PrefabsList> ().getGui ("GuiSkaterSelection"));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
