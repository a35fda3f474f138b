using UnityEngine;

/// <summary>
/// Sends a barricade car toward the skater once it comes within 20 units.
/// </summary>
public class CarBarricadeController : MonoBehaviour {
    private bool _colision;

    // Use this for initialization
    void Start () {
	    _colision = false;
	}
	
    // Update is called once per frame
    void Update () {
        //Caso a colisão não tenha acontecido ainda
        if (!_colision)
        {
            //Caso a diferença entre a skate e ele seja menor do que 20 ele começa a mover-se
            if (transform.position.z - Game.Instance.getSkater().transform.position.z < 20)
            {
                // The distance test also holds once the skater has passed, so the velocity is
                // reset every frame until the first collision.
                rigidbody.velocity = new Vector3(0, 0, -5);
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
        // After any collision the velocity is no longer forced and physics takes over.
        _colision = true;
    }
}
