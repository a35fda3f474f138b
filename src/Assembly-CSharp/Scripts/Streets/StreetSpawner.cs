/*
 * Builds an endless road ahead of the skater. Each street prefab is placed at the previous
 * street's child named Limit, and the spawner moves to the new street's origin, so Update spawns
 * again once the skater's z passes it. The street is chosen at random, but a repeat of the
 * previous index is kept only half the time; otherwise the next index is used. After each spawn,
 * streets more than 300 units behind the skater are destroyed. reset needs Game.Instance to
 * already hold the skater.
 */
using UnityEngine;

public class StreetSpawner : MonoBehaviour {
	private Transform _lastLimit;
	private GameObject _calles;
	private Transform _skateboard;
	private int _lastStreet;

	public StreetSpawner(){
	}

	/// <summary>
	/// Starts over by dropping the old container with all its streets, then puts the spawner at z
	/// -10 and uses it as the first placement point.
	/// </summary>
	public void reset(){
		if (_calles != null) {
			Destroy(_calles);
		}

		_calles = new GameObject();
		_calles.name = "Streets";

		this.transform.position = new Vector3 (0, 0, -10);
		_lastLimit = this.transform;
		_skateboard = Game.Instance.getSkater().transform;
	}

	// Use this for initialization
	void Start(){
		// -1 marks that no street exists yet, so the first pick skips the repeat check.
		_lastStreet = -1;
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
		int _index = Random.Range (0, Game.Instance.getPrefabs().getStreetsCount ());

		bool _primeraVez = false;
		if (_lastStreet == -1) {
			_lastStreet = _index;
			_primeraVez = true;
		}

		// condiciones para condicionar la aparicion de calle
		if (_lastStreet == _index && !_primeraVez) {
			int _aux = Random.Range (0, 2);
			if (_aux == 1) {
				GameObject _instantiated = (GameObject)Instantiate(Game.Instance.getPrefabs().getStreet(_index), _lastLimit.position, Quaternion.identity);
				_instantiated.transform.parent = _calles.transform;
				this.transform.position = _instantiated.transform.position;

				// buscar limite
				foreach (Transform _current in _instantiated.transform) {
					if(_current.name == "Limit"){
						_lastLimit = _current.transform;
					} 
				}
			}else {
				// Wraps around: with 3 streets, a repeated index 2 becomes (2 + 1) % 3 = 0.
				_index = (_index + 1) % Game.Instance.getPrefabs().getStreetsCount ();
				GameObject _instantiated = (GameObject)Instantiate(Game.Instance.getPrefabs().getStreet(_index), _lastLimit.position, Quaternion.identity);
				_instantiated.transform.parent = _calles.transform;
				this.transform.position = _instantiated.transform.position;

				// buscar limite
				foreach (Transform _current in _instantiated.transform) {
					if(_current.name == "Limit"){
						_lastLimit = _current.transform;
					} 
				}
			}
		}else {
			GameObject _instantiated = (GameObject)Instantiate(Game.Instance.getPrefabs().getStreet(_index), _lastLimit.position, Quaternion.identity);
			_instantiated.transform.parent = _calles.transform;
			this.transform.position = _instantiated.transform.position;

			// buscar limite
			foreach (Transform _current in _instantiated.transform) {
				if(_current.name == "Limit"){
					_lastLimit = _current.transform;
				} 
			}
		}
		_lastStreet = _index;

		// destruir calles que ya no ven
		foreach (Transform _current in _calles.transform) {
			if(_current.position.z < _skateboard.position.z - 300){
				Destroy(_current.gameObject);
			}
		}
	}
}
