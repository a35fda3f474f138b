using UnityEngine;

/*
AnimationEventsTutorial
Utilizar eventos de animacion no muy frecuente es mejor programarlo indirecto
asi que usamos esta clase para interceptar la llamada y mandarla a la clase Skater
*/
public class AnimationEventsTutorial : MonoBehaviour {
	[SerializeField]
	private Skater _skateboard;

	public AnimationEventsTutorial(){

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
		_skateboard.setCrouchEnd ();
	}

	/*
	Recibe la llamada cuando termina el evento de Jump de la animacion
	y avisa al Skater
	*/
	public void JumpEnd(){
		_skateboard.setJumpEnd ();
	}
}
