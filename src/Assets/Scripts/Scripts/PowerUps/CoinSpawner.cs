/*
 * Lays a line of coins in one random lane each time the skater passes the spawner, lifting each
 * coin onto whatever sits at its spot and skipping spots taken by power-ups. reset creates the
 * "Coins" container and must run before Update.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour {
    [SerializeField]
    private LayerMask _layer;

    [SerializeField]
    private int _distance;

    [SerializeField]
    private int _maxCoins;

    private GameObject _coins;
    private Transform _skateboard;
    private PrefabsList _prefabs;

    public void reset ()
    {
        _skateboard = Game.Instance.getSkater().transform;

        if (_coins != null)
        {
            Destroy(_coins);
        }
        
        _coins = new GameObject();
        _coins.name = "Coins";
        transform.position = new Vector3(0, 0, _distance);
    }

    // Use this for initialization
	void Start () {
        _prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
        reset();
	}
	
	// Update is called once per frame
	void Update () {
        if (transform.position.z < _skateboard.position.z)
        {
            // Advances by _distance; the coins fill the first half of that new stretch.
            transform.position = new Vector3(0, 0, transform.position.z + _distance);

            spawnCoins();
        }
	}

    private void spawnCoins ()
    {
        int spawn = Random.Range(-1, 2);
        spawn *= 2;

        

        for(int i = 0; i < _maxCoins; i++)
        {
            // Coins are spaced _distance * 0.5 / _maxCoins apart: with _distance 40 and _maxCoins
            // 8 they sit 2.5 apart, from the cursor up to 17.5 ahead.
            Vector3 _spawnPoint = new Vector3(spawn, 1, transform.position.z + _distance * 0.5f/_maxCoins * i);
            // Casts down from 5 units above and half a unit behind the spot over 6 units, reaching
            // y 0, to find objects on _layer underneath.
            RaycastHit[] hitInfo = Physics.RaycastAll(_spawnPoint + Vector3.up * 5.0f - Vector3.forward * 0.5f, Vector3.down, 6.0f, _layer);

            GameObject _coin;

            if(hitInfo.Length == 0) {
                // With nothing below, casts upward from the spot; if that also finds nothing the
                // coin stays at height 1.
                hitInfo = Physics.RaycastAll(_spawnPoint, Vector3.up, 6.0f, _layer);

                if(hitInfo.Length == 0)
                {
                    _coin = Instantiate(_prefabs.getCoin(), _spawnPoint, Quaternion.identity) as GameObject;
                    _coin.transform.parent = _coins.transform;
                    // Magnet pull per frame rises with skater speed: z speed 20 gives 0.1 + 0.3 =
                    // 0.4.
                    _coin.GetComponent<CoinController>().init(0.1f + _skateboard.rigidbody.velocity.z * 0.015f);
                }
                else if(hitInfo[0].collider.gameObject.tag != "Iman" && hitInfo[0].collider.gameObject.tag != "Key" && hitInfo[0].collider.gameObject.tag != "Multiplicador")
                {
                    _coin = Instantiate(_prefabs.getCoin(), _spawnPoint + new Vector3(0, hitInfo[0].collider.transform.position.y + 0.3f, 0), Quaternion.identity) as GameObject;
                    _coin.transform.parent = _coins.transform;
                    _coin.GetComponent<CoinController>().init(0.1f + _skateboard.rigidbody.velocity.z * 0.015f);
                }
            }
            else{
                // A hit tagged Iman, Key or Multiplicador leaves the slot empty; any other hit
                // raises the coin by the hit object's y plus 0.3. Only the first returned hit is
                // checked.
                if(hitInfo[0].collider.gameObject.tag != "Iman" && hitInfo[0].collider.gameObject.tag != "Key" && hitInfo[0].collider.gameObject.tag != "Multiplicador")
                {
                    _coin = Instantiate(_prefabs.getCoin(), _spawnPoint + new Vector3(0, hitInfo[0].collider.transform.position.y + 0.3f, 0), Quaternion.identity) as GameObject;
                    _coin.transform.parent = _coins.transform;
                    _coin.GetComponent<CoinController>().init(0.1f + _skateboard.rigidbody.velocity.z * 0.015f);
                }
            }
            

        }

        foreach(Transform t in _coins.transform)
        {
            // Coins more than 100 units behind the skater are removed after each batch.
            if(t.position.z < _skateboard.position.z - 100)
            {
                Destroy(t.gameObject);
            }
        }
    }
}
