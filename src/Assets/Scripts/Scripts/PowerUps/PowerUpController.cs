/*
 * Spins a power-up at 360 degrees per second until a Skater-tagged trigger touches it, then lifts
 * it 5 units per second and destroys it 2 seconds later through Invoke, whose string must match
 * the destroy method's name.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour {
    private bool _collision;
    
	// Use this for initialization
	void Start () {
        _collision = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (!_collision)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + 360 * Time.deltaTime, 0));   
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + 5 * Time.deltaTime, transform.position.z);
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
                Invoke ("destroy", 2);
            }
        }
    }
}
