using UnityEngine;

/// <summary>
/// In-game key pack offer. Buying a pack restarts the run, while back or Escape shows the continue
/// gui and removes this offer.
/// </summary>
public class PackOffer : MonoBehaviour {
	
	[SerializeField] GameObject btn_packOne;
	[SerializeField] GameObject btn_packTwo;
	[SerializeField] GameObject btn_packThree;
	[SerializeField] GameObject btn_packFour;
	[SerializeField] GameObject btn_back;
	[SerializeField] GameObject _guiContinue;
	
	// Use this for initialization
	void Start () {
		// Hides packs too small for the keys still missing. Needing 100 while owning 10 leaves 90
		// missing, so packs one and two are hidden. Pack four is never hidden.
		int cant=Game.Instance.getkeysToBuy();
		cant-=Market.Store.Instance.getKeysQuantity();
		if(cant>25){
			btn_packOne.SetActive(false);
			if(cant>75){
				btn_packTwo.SetActive(false);
				if(cant>150){
					btn_packThree.SetActive(false);
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		leerTouch();
	}
	public void setGuiContinue(GameObject pValue){
		_guiContinue=pValue;
	}
	/// <summary>
	/// Turns the stored gui back on before destroying this object, so _guiContinue must be set, by
	/// setGuiContinue or in the inspector.
	/// </summary>
	public void activeContinue(){
		_guiContinue.SetActive(true);
		GameObject.Destroy(this.gameObject);
	}
	/// <summary>
	/// Unsubscribes itself, then runs the parameterless overload 0.5 s later. Invoke finds it by
	/// name.
	/// </summary>
	void setContinue(Market.ITransaction transaction){
		transaction.Success-=setContinue;
		Invoke("setContinue",0.5f);
	}
	/// <summary>
	/// Restarts the game, then removes this offer.
	/// </summary>
	void setContinue(){
		Game.Instance.setRestart();
		GameObject.Destroy(this.gameObject);
	}
	void setGameOver(){
		activeContinue();
	}
	
	void leerTouch(){
		//Rutina en Android
		//Si se presiona Escape
		if(Input.GetKeyDown(KeyCode.Escape)){
			setGameOver();
		}
		//Recorrer cada toque que hay en pantalla
		foreach (Touch t in Input.touches) {
			//Dejar un vector nulo
			Vector3 position = Vector3.zero;
			//Tomar el valor de la posicion del toque
			position.x = t.position.x;
			position.y = t.position.y;
			
			//Si el toque termina ahora
			if (t.phase == TouchPhase.Ended){
				//Mandar el Vector3 de la posicion al metodo OnPointer
				OnPointer(position);
			}
		}
	}
	void OnPointer(Vector3 position) {
		//Buscar todas las camaras que tenga la escena
		foreach (Camera cam in Camera.allCameras) {
			//Si la camara es la que debe detectar los clic
			if (cam.name == "Gui Camera") {
				//Crear un rayo de la posicio
				Ray ray = cam.ScreenPointToRay(position);
				//Crear el RaycastHit
				RaycastHit hit = new RaycastHit();
				//Si ese rayo impacto con algun collider de la escena
				bool isHit=Physics.Raycast(ray, out hit,20f);
				if (isHit){
					//Buscar si pertence a algun boton
					//Lanzar el click sobre un boton
					GameObject go = hit.transform.gameObject;
					
					if(go==btn_packOne){
						buyKeyPackOne();
					}
					if(go==btn_packTwo){
						buyKeyPackTwo();
					}
					if(go==btn_packThree){
						buyKeyPackThree();
					}
					if(go==btn_packFour){
						buyKeyPackFour();
					}
					if(go==btn_back){
						setGameOver();
					}
				}
			}
		}
	}
	
	void buyKeyPackOne(){
		Market.Ticket key=Market.Store.Instance.FindTicket("keypack1");
		Market.Store.Instance.buyKeyPack(key,25f,setContinue);
	}
	
	void buyKeyPackTwo(){
		Market.Ticket key=Market.Store.Instance.FindTicket("keypack2");
		Market.Store.Instance.buyKeyPack(key,75f,setContinue);
	}
	
	void buyKeyPackThree(){
		Market.Ticket key=Market.Store.Instance.FindTicket("keypack3");
		Market.Store.Instance.buyKeyPack(key,150f,setContinue);
	}
	void buyKeyPackFour(){
		Market.Ticket key=Market.Store.Instance.FindTicket("keypack4");
		Market.Store.Instance.buyKeyPack(key,350f,setContinue);
	}
}
