using UnityEngine;
using System.Collections.Generic;

/*
PrefabsLoader
La clase que precarga todos los Gameobjects de la game que seran instanciadas
en diferentes partes de la game
*/
public class PrefabsLoader : MonoBehaviour {
	/// <summary>
	/// Serialized so the private array can still be filled in the Inspector.
	/// </summary>
	[SerializeField]
	private GameObject[] List;

	public PrefabsLoader(){
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
