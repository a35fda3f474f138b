/*
 * Spins a coin, pulls it toward the skater while the magnet is active, and plays a short fly-away
 * before destroying it on pickup. init must run right after Instantiate, before Start: the
 * tutorial overload supplies the skater transform that Start otherwise fetches from Game.
 */
using UnityEngine;

public class CoinController : MonoBehaviour {
    private bool _collision;
    private bool _imanted;
    private float _velocity;
    private Transform _skateboard;
    private bool _tutorial;

    public void init(float pVelocity)
    {
        _velocity = pVelocity;
    }

    public void init(float pVelocity, bool pTutorial, Transform pSkater)
    {
        _velocity = pVelocity;
        _tutorial = pTutorial;
        _skateboard = pSkater;
    }

	// Use this for initialization
	void Start () {
        _collision = false;
        if (!_tutorial)
        {
            _skateboard = Game.Instance.getSkater().transform;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (!_collision)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + 100 * Time.deltaTime, 0));

            float distanceZ = transform.position.z - _skateboard.position.z;
            // Attraction applies only while the coin is between 1 unit behind and 10 ahead of the
            // skater.
            if (distanceZ < 10 && distanceZ > -1)
            {
                // An unattracted coin becomes attracted when the game's magnet is on (never in the
                // tutorial) and starts moving the next frame; it then moves _velocity units per
                // frame, not scaled by time, toward the skater's collider point plus one unit up.
                if (!_imanted)
                {
                    if(!_tutorial && Game.Instance.getIman())
                        _imanted = true;
                }
                else
                    transform.position = Vector3.MoveTowards(transform.position, _skateboard.GetComponent<Skater>().getColliderPosition() + Vector3.up,
                                                             _velocity);
            }
        }
        else
        {
            transform.position = new Vector3(transform.position.x - 10 * Time.deltaTime, transform.position.y + 5 * Time.deltaTime, transform.position.z - 5 * Time.deltaTime);
        }
	}

    private void destroy ()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Skater")
        {
            if (col.isTrigger)
            {
                _collision = true;
                // Only trigger colliders tagged Skater collect; the string must match the destroy
                // method's name.
                Invoke ("destroy", 2);
            }
        }
    }

    public void setImanted()
    {
        _imanted = true;
    }
}
