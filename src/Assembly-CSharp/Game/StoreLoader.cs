using UnityEngine;

/*
StoreLoader
La clase u objeto que contrula la escena de Store.
Esta clase se inica cuando carga la escena,
crea una instancia del gui para mostrar los skaters y tablas disponibles
*/
public class StoreLoader : MonoBehaviour {

	public StoreLoader(){
	}

	// Use this for initialization
	void Start () {
		// Depends on the "PrefabsList" object that ResourcesLoader keeps under Main.
		Instantiate (GameObject.Find ("PrefabsList").GetComponent<PrefabsList> ().getGui ("GuiStore"));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
