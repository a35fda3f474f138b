/*
 * Places at most one power-up per step ahead of the skater, alternating magnet and multiplier, and
 * once enough distance has built up offers a key. The spawner transform is a cursor moved by
 * _distance each time the skater passes it; reset rebuilds the "PowerUps" container and clears the
 * alternation and the key counter.
 */
using UnityEngine;

public class PowerUpsSpawner : MonoBehaviour {
    [SerializeField]
    private LayerMask _layer;

    [SerializeField]
    private int _distance;

    [SerializeField]
    private int _distanceToKey;

    private bool _multiplicador = false;
    private GameObject _powerUps;
    private PrefabsList _prefabs;
    private Transform _skateboard;
    private int _contDistanceToKey;

    public void reset ()
    {
        _skateboard = Game.Instance.getSkater().transform;

        if (_powerUps != null)
        {
            Destroy(_powerUps);
        }

        _powerUps = new GameObject();
        _powerUps.name = "PowerUps";
        transform.position = new Vector3(0, 0, _distance);
        _multiplicador = false;
        _contDistanceToKey = 0;
    }

    // Use this for initialization
	void Start () {
        _prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
        reset();
        _contDistanceToKey = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.position.z < _skateboard.position.z)
        {
            transform.position = new Vector3(0, 0, transform.position.z + _distance);

            spawnPowerUps();
        }
	}

    private void spawnPowerUps()
    {
        int spawn = Random.Range(-1, 2);
        spawn *= 2;

        GameObject _powerUp;
        // The spot lies one more _distance beyond the advanced cursor, in a random lane at x -2, 0
        // or 2.
        Vector3 _spawnPoint = new Vector3(spawn, 1, transform.position.z + _distance);
        // Forward ray from 7 units behind to 3 units past the spot at height 0.35 on _layer; any
        // hit marks the spot as blocked and nothing is placed.
        RaycastHit[] hitInfo = Physics.RaycastAll(_spawnPoint - Vector3.up * 0.65f - Vector3.forward * 7.0f, Vector3.forward, 10.0f, _layer);

        // The counter grows by _distance every step, even when blocked: with _distance 50 and
        // _distanceToKey 200, steps one to four place normal power-ups and the fifth enters the
        // key branch.
        if (_contDistanceToKey < _distanceToKey)
        {
            if (hitInfo.Length == 0)
            {
                if (_multiplicador)
                {
                    _powerUp = Instantiate(_prefabs.getMultiplicador(), _spawnPoint, Quaternion.identity) as GameObject;
                }
                else
                {
                    _powerUp = Instantiate(_prefabs.getIman(), _spawnPoint, Quaternion.identity) as GameObject;
                }
                _powerUp.transform.parent = _powerUps.transform;

                // Flipping only after a placement keeps the magnet/multiplier order when a spot is
                // blocked; after reset the magnet comes first.
                _multiplicador = !_multiplicador;
            }
            _contDistanceToKey += _distance;
        }
        else
        {
            //AQUI TA A PORRA DO SPAWN DO KEY!!
            Debug.Log("SPAWN KEY");
            if (hitInfo.Length == 0)
            {
                // A clear key step gives a key one time in three, otherwise the next alternating
                // power-up; the counter resets only when the spot was clear, so a blocked key step
                // is retried on the next step.
                if (Random.Range(0, 3) == 1)
                {
                    _powerUp = Instantiate(_prefabs.getKey(), _spawnPoint, Quaternion.identity) as GameObject;
                    _powerUp.transform.parent = _powerUps.transform;
                }
                else {
                    if (_multiplicador)
                    {
                        _powerUp = Instantiate(_prefabs.getMultiplicador(), _spawnPoint, Quaternion.identity) as GameObject;
                    }
                    else
                    {
                        _powerUp = Instantiate(_prefabs.getIman(), _spawnPoint, Quaternion.identity) as GameObject;
                    }
                    _powerUp.transform.parent = _powerUps.transform;

                    _multiplicador = !_multiplicador;
                }
                _contDistanceToKey = 0;
            }
        }
    }
}
