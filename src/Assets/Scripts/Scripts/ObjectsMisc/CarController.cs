using UnityEngine;

/// <summary>
/// Drives a car at the speed given to init once the skater is within 100 units behind it.
/// </summary>
public class CarController : MonoBehaviour {
    private bool _colision;
    private Transform _skateboard;
    private float _velocity;

    /// <summary>
    /// Must be called right after instantiation. ObjectSpawner passes a negative speed so the car
    /// moves toward the skater.
    /// </summary>
    public void init(float pVelocity)
    {
        _velocity = pVelocity;
    }

    // Use this for initialization
	void Start () {
	    _colision = false;
        // The skater is cached once, so the target is the skater present when this car starts.
        _skateboard = Game.Instance.getSkater().transform;
	}
	
	// Update is called once per frame
	void Update () {

        //Caso a colisão não tenha acontecido ainda
	    if (!_colision)
	    {
            //Caso a diferença entre a skate e ele seja menor do que 100 ele começa a mover-se
            if (transform.position.z - _skateboard.position.z < 100)
            {
                rigidbody.velocity = new Vector3(0, 0, _velocity);
            }
	    }
	}

    #region
    /// <summary>
    /// Método de detecção de colisão e destruição
    /// </summary>
    /// <param name="col">
    /// Colisão detectada
    /// </param>
    #endregion
    void OnCollisionEnter(Collision col)
    {
        // Any collision stops the car from being driven; from then on its speed is left to
        // physics.
        _colision = true;
    }
}
