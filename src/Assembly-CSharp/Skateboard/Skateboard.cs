using UnityEngine;

/*
Skateboard
Contiene todos los parametros correspondientes a la tabla que utilizara el Skater
*/
public class Skateboard : MonoBehaviour {
	/// <summary>
	/// Public and serialized, so both types are set in the Inspector.
	/// </summary>
	[SerializeField]
	public eSkateboardType _skateboardType;

	[SerializeField]
	public eBoardType _boardType;

	public Skateboard(){
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// Regresa el tipo de tabla que es
	public eBoardType getBoardType(){
		return _boardType;
	}
}
