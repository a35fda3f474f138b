/*
 * Tutorial pointer that moves from its start point toward start plus direction and snaps back on
 * arrival, in a loop. setActive sets the local start and records the world position as the loop
 * origin.
 */
using UnityEngine;

public class IndicadorTutorial : MonoBehaviour {
    Vector3 _direccion;
    Vector3 _absolutePosition;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if(transform.position==_absolutePosition+_direccion){
            transform.position=_absolutePosition;
        }
		else{
			// Dividing by timeScale keeps the speed at about 3 units per real second even when the
			// game is slowed.
			transform.position = Vector3.MoveTowards (transform.position, _absolutePosition+_direccion, 3 * Time.deltaTime/Time.timeScale);
		}
	}

    public void setActive(Vector3 position, Vector3 direction){
        this.gameObject.SetActive(true);
        _direccion=direction;
        transform.localPosition=position;
        _absolutePosition=transform.position;
    }

    public void setInactive(){
        this.gameObject.SetActive(false);
    }
}
