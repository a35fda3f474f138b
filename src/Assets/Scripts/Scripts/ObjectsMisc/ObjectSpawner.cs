/*
 * Places obstacles and car traffic ahead of the skater in alternating stretches, and removes them
 * again once they are far behind. The spawner's own transform is a cursor along z: each frame the
 * skater passes it, Update moves it forward by a speed-dependent step, prunes old obstacles and
 * fills the new step with either obstacles or cars. Every spawned object is parented to one
 * "Obstacles" container that reset rebuilds, so reset (called from Start) must run before Update
 * reads _obstacles and _skater. The skatepark skip state lives in fields, so it carries from one
 * step into the next.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour {
    [SerializeField]
    private int _distance;

    [SerializeField]
    private int _maxObjects;

    /// <summary>
    /// Container for every spawned obstacle and car; destroying it in reset clears the whole run at
    /// once.
    /// </summary>
    private GameObject _obstacles;
    private Transform _skater;
    /// <summary>
    /// Cursor z at which the current obstacle or car stretch began; Update compares against it to
    /// decide when to switch phases.
    /// </summary>
    private float _distanceCount;
    private bool _spawnCars = false; 
    private PrefabsList _prefabs;
    private float _skaterMinVelocity;
    private float _skaterMaxVelocity;

    /// <summary>
    /// Set after a skatepark piece is placed so the following slots stay empty; spawnCont counts
    /// the skipped slots.
    /// </summary>
    private bool CancelNextSpawn;
    private int spawnCont;

    public void reset()
    {
        _distanceCount = 0;
        _spawnCars = false;

        if (_obstacles != null)
        {
            Destroy(_obstacles);
        }
        
        _obstacles = new GameObject();
        _obstacles.name = "Obstacles";
        _skater = Game.Instance.getSkater().transform;
        // Starts the cursor half a base step behind the origin, moved forward by four times the
        // skater's minimum speed, so the first spawn happens shortly after the run begins.
        transform.position = new Vector3(0, 0, -_distance * 0.5f + _skater.GetComponent<Skater>().getMinVelocity() * 4);

        _skaterMinVelocity = _skater.GetComponent<Skater>().getMinVelocity();
        _skaterMaxVelocity = _skater.GetComponent<Skater>().getMaxVelocity();

        CancelNextSpawn = false;
        spawnCont = 0;
    }

	// Use this for initialization
	void Start () {
        _prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
        reset(); 
        CancelNextSpawn = false;
        spawnCont = 0;
	}

	// Update is called once per frame
	void Update () {
	    // Acts only once the skater has passed the cursor; the cursor then jumps one step ahead,
	    // so content is always placed in front of the skater.
	    if(transform.position.z < Game.Instance.getSkater().transform.position.z)
        {
            transform.position = new Vector3(0, 0, transform.position.z + calcDistance());

            deleteBackObstacles();
            
            // Obstacle stretches last 2400 units and car stretches 250; once the current one is
            // exceeded, a 100-unit empty gap is inserted, the phase flips and the new stretch
            // start is recorded.
            int distance = _spawnCars ? 250 : 2400;
            if(transform.position.z - _distanceCount > distance)
            {
                transform.position = new Vector3(0, 0, transform.position.z + 100);
                _spawnCars = !_spawnCars;
                _distanceCount = transform.position.z;
            }

            if(_spawnCars)
            {
                spawnCars();
            }
            else
            {
                spawnObjects();
            }
        }
	}

    private void spawnObjects()
    {

        // Share of slots taken from the normal pools, falling with distance: z below 2500 gives 1,
        // below 7000 gives 0.75, below 10000 gives 0.5, below 15000 gives 0.25, beyond that 0.
        // With _maxObjects 10 at z 8000, slots 0-4 use normal obstacles and slots 5-9 hard ones.
        float normalShare = transform.position.z;
        if (normalShare < 2500)
        {
            normalShare = 1f;
        }
        else
        {
            if (normalShare < 7000)
            {
                normalShare = 0.75f;
            }
            else
            {
                if (normalShare < 10000)
                {
                    normalShare = 0.5f;
                }
                else
                {
                    if (normalShare < 15000)
                    {
                        normalShare = 0.25f;
                    }
                    else
                    {
                        normalShare = 0f;
                    }
                }
            }
        }

        for (int i = 0; i < ((int)(_maxObjects * normalShare)); i++)
        {
            // Range(0, 4) yields 0-3, so three normal slots in four place an obstacle, one in five
            // of those interactive; the remaining quarter places a skatepark piece and starts a
            // skip.
            if (!(CancelNextSpawn))
            {
                if (Random.Range(0, 4) != 3)
                {
                    if (Random.Range(0, 5) == 1)
                    {
                        GameObject _obs = Instantiate(_prefabs.getObstacleInteractive(), new Vector3(transform.position.x, 0,
                                                                                                     transform.position.z + calcDistance() / _maxObjects * i), Quaternion.identity) as GameObject;
                        _obs.transform.parent = _obstacles.transform;
                    }
                    else
                    {
                        GameObject _obs = Instantiate(_prefabs.getObstacle(), new Vector3(transform.position.x, 0,
                                                                                              transform.position.z + calcDistance() / _maxObjects * i), Quaternion.identity) as GameObject;
                        _obs.transform.parent = _obstacles.transform;
                    }
                }
                else
                {
                    CancelNextSpawn = true;
                    spawnCont = 0;
                    GameObject _obs = Instantiate(_prefabs.getObstacleSkatepark(), new Vector3(transform.position.x, 0,
                                                                                                  transform.position.z + calcDistance() / _maxObjects * i), Quaternion.identity) as GameObject;
                    _obs.transform.parent = _obstacles.transform;
                }
            }
            else
            {
                // A skip empties four slots: spawnCont climbs 0, 1, 2, 3 over three slots and the
                // fourth clears the flag without spawning.
                if(spawnCont > 2)
                {
                    CancelNextSpawn = false;
                }
                else
                {
                    spawnCont++;
                }
            }
        }

        for (int i = (int)(_maxObjects*normalShare); i < _maxObjects; i++)
        {
            if (!(CancelNextSpawn))
            {
                // Hard slots place an obstacle four times in five, one in three of those
                // interactive, and a skatepark piece otherwise.
                if (Random.Range(0, 5) != 3)
                {
                    if (Random.Range(0, 3) == 1)
                    {
                        GameObject _obs = Instantiate(_prefabs.getObstacleInteractiveHard(), new Vector3(transform.position.x, 0,
                                                                                                         transform.position.z + calcDistance() / _maxObjects * i), Quaternion.identity) as GameObject;
                        _obs.transform.parent = _obstacles.transform;
                    }
                    else
                    {
                        GameObject _obs = Instantiate(_prefabs.getObstacleHard(), new Vector3(transform.position.x, 0,
                                                                                              transform.position.z + calcDistance() / _maxObjects * i), Quaternion.identity) as GameObject;
                        _obs.transform.parent = _obstacles.transform;
                    }
                }
                else
                {
                    CancelNextSpawn = true;
                    spawnCont = 0;
                    GameObject _obs = Instantiate(_prefabs.getObstacleSkatepark(), new Vector3(transform.position.x, 0,
                                                                                                transform.position.z + calcDistance() / _maxObjects * i), Quaternion.identity) as GameObject;
                    _obs.transform.parent = _obstacles.transform;
                }
            }
            else
            {
                if(spawnCont > 2)
                {
                    CancelNextSpawn = false;
                }
                else
                {
                    spawnCont++;
                }
            }
        }
    }

    private void spawnCars()
    {
        float spawn = 0;
        // Computed once so every car in this step gets the same speed.
        float speed = calcCarVelocity();
        for (int i = 0; i < _maxObjects; i++)
        {
            // Random.Range(-1, 2) gives -1, 0 or 1, so each car goes to lane x -2, 0 or 2;
            // dividing the step by twice _maxObjects packs the cars into its first half.
            spawn = Random.Range(-1, 2) * 2;
            GameObject _obstacle = Instantiate(_prefabs.getCar(), new Vector3(spawn, 0, transform.position.z + calcDistance() / (_maxObjects * 2) * i), Quaternion.identity) as GameObject;
            _obstacle.transform.parent = _obstacles.transform;
            _obstacle.GetComponent<CarController>().init(speed);
        }
    }

    private void deleteBackObstacles()
    {
        foreach (Transform obstacle in _obstacles.transform)
        {
            // Obstacles more than 175 units behind the skater are destroyed.
            if (obstacle.position.z < _skater.position.z - 175)
            {
                Destroy(obstacle.gameObject);
            }
        }
    }

    public void deleteFrontObstacles()
    {
        float posZ;
        Skater skater;
        float skaterDistance;
        float carDistance;

        posZ = _skater.transform.position.z;
        skater = _skater.GetComponent<Skater>();
        // Everything behind the skater up to a speed-based distance ahead is cleared; cars use a
        // wider window that adds twice the magnitude of the car speed, since they drive toward the
        // skater.
        skaterDistance = skater.calcVelocity(posZ) * 6;
        carDistance = skater.calcVelocity(posZ) * 5.5f + -calcCarVelocity() * 2;

        foreach (Transform obstacle in _obstacles.transform)
        {
            if (obstacle.tag == "Car")
            {
                if (obstacle.position.z < posZ + carDistance)
                {
                    Destroy(obstacle.gameObject);
                }
            }
            else
            {
                if (obstacle.position.z < posZ + skaterDistance)
                {
                    Destroy(obstacle.gameObject);
                }
            }
        }
    }

    private float calcDistance()
    {
        // The base step grows with speed above the minimum: _distance 100, minimum 20, maximum 40
        // and current z speed 30 give 100 + 10 * 4 = 140; at minimum speed it is exactly
        // _distance.
        return _distance + (_skater.rigidbody.velocity.z - _skaterMinVelocity) * (_skaterMaxVelocity * 0.1f);
    }

    private float calcCarVelocity()
    {
        // Negative z speed that grows by 10% per 1000 units of cursor z: at z 5000 it is -30 * 1.5
        // = -45.
        return -30 * (1 + transform.position.z / 1000 * 0.1f);
    }

    private bool getSpawnCars()
    {
        return _spawnCars;
    }
}
