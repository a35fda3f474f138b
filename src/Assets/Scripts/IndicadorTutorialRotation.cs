using UnityEngine;

/// <summary>
/// Rocks the object about z between −10 and 10 degrees at 45 degrees per real second. The step
/// flips sign each time the angle passes the target.
/// </summary>
public class IndicadorTutorialRotation : MonoBehaviour {

	int _targetRotation;
	float _step;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float actual=transform.eulerAngles.z;
		
		// Maps 0–360 to −180–180, for example 350 becomes −10, so the angle can be compared with
		// the signed target.
		if(actual>180){
			actual-=360;
		}
		
		if(_targetRotation<0 && actual<_targetRotation){
			_targetRotation=-_targetRotation;
			_step=-_step;
		}
		if(_targetRotation>0 && actual>_targetRotation){
			_targetRotation=-_targetRotation;
			_step=-_step;
		}
		
		
		// When timeScale is 0, deltaTime is 0, so 0/0 gives NaN, the test fails and the frame is
		// skipped.
		if(Time.deltaTime/Time.timeScale<1){
			transform.eulerAngles=new Vector3(0,0,actual+_step*Time.deltaTime/Time.timeScale);
		}
	}
	public void setActive(){
		this.gameObject.SetActive(true);
		_targetRotation=10;
		_step=45;
		transform.eulerAngles=new Vector3(0,0,0);
	}

	public void setInactive(){
		this.gameObject.SetActive(false);
	}
}
