using UnityEngine;

/*
TableSelectionLoader
La clase u objeto que contrula la escena de TableSelection.
Esta clase se inica cuando carga la escena,
crea una instancia del gui para mostrar las tablas disponibles
*/
public class TableSelectionLoader : MonoBehaviour {

	public TableSelectionLoader(){
	}

	// Use this for initialization
	void Start () {
		// Depends on the "PrefabsList" object that ResourcesLoader keeps under Main.
		Instantiate (GameObject.Find ("PrefabsList").GetComponent<PrefabsList> ().getGui ("GuiTableSelection"));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
