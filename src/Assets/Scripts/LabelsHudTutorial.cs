using UnityEngine;

/// <summary>
/// Only holds text references. Update writes nothing to them.
/// </summary>
public class LabelsHudTutorial : MonoBehaviour {
	
	[SerializeField] TextMesh TextCoins;
	[SerializeField] TextMesh TextDistance;
	[SerializeField] TextMesh TextMultiplier;
    [SerializeField] TextMesh TextDebug;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
