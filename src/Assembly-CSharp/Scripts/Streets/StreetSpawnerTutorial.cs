/*
 * Tutorial version of the street chain. It uses the same Limit-based placement and the same
 * cleanup 300 units behind the skater, but any index may repeat. The prefab list and the skater
 * are found in reset by the object names PrefabsList and Skater, which must exist when Start runs.
 */
using UnityEngine;

public class StreetSpawnerTutorial : MonoBehaviour {
	private Transform _lastLimit;
	private GameObject _calles;
	private Transform _skateboard;
	private PrefabsList _prefabs;

	public StreetSpawnerTutorial(){
	}
	public void reset(){
		if (_calles != null) {
			Destroy(_calles);
		}

		_calles = new GameObject();
		_calles.name = "Streets";

		this.transform.position = new Vector3 (0, 0, -10);
		_lastLimit = this.transform;
		_prefabs = GameObject.Find ("PrefabsList").GetComponent<PrefabsList> ();
		_skateboard = GameObject.Find ("Skater").transform;
	}

	// Use this for initialization
	void Start(){
		reset ();
		spawnStreet ();
	}
	
	// Update is called once per frame
	void Update () {
		if (this.transform.position.z < _skateboard.position.z) {
			spawnStreet ();
		}
	}

	private void spawnStreet(){
		int _index = Random.Range (0, _prefabs.getStreetsCount ());
		GameObject _instantiated = (GameObject)Instantiate(_prefabs.getStreet(_index), _lastLimit.position, Quaternion.identity);
		_instantiated.transform.parent = _calles.transform;
		this.transform.position = _instantiated.transform.position;

		// buscar limite
		foreach (Transform _current in _instantiated.transform) {
			// If several children are named Limit, the last one found becomes the next placement
			// point. If there is none, the old point stays and the next street overlaps this one.
			if(_current.name == "Limit"){
				_lastLimit = _current.transform;
			} 
		}

		// destruir calles que ya no ven
		foreach (Transform _current in _calles.transform) {
			if(_current.position.z < _skateboard.position.z - 300){
				Destroy(_current.gameObject);
			}
		}
	}
}
