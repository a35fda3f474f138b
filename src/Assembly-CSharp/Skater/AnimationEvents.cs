using UnityEngine;

/*
AnimationEvents
Utilizar eventos de animacion no muy frecuente es mejor programarlo indirecto
asi que usamos esta clase para interceptar la llamada y mandarla a la clase Skater
*/
public class AnimationEvents : MonoBehaviour {
	[SerializeField]
	private Skater _skater;
	public AnimationEvents(){

	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/*
	Recibe la llamada cuando termina el evento de Crouch de la animacion
	y avisa al Skater
	*/
	public void CrouchEnd(){
		_skater.setCrouchEnd ();
	}

	/*
	Recibe la llamada cuando termina el evento de Jump de la animacion
	y avisa al Skater
	*/
	public void JumpEnd(){
		_skater.setJumpEnd ();
	}
}
