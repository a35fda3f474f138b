/*
 * Runs the board-selection menu. It shows one board model at a fixed world position and lets the
 * player step through board types with wrap-around, rotate the model by dragging, buy the board
 * and start playing. Ended touches become raycasts from the "Gui Camera" that are matched against
 * the buttons. Moving touches rotate the model by the x distance from the previous touch sample,
 * which is kept in _lastX. Each change of type is saved in Configuration and rebuilt by
 * createSkateboard, while setUnavailable runs every frame on this scene to decide whether play is
 * offered.
 */
using UnityEngine;

public class GuiTableSelection : MonoBehaviour {
	
	[SerializeField] GameObject btn_sound;
	[SerializeField] GameObject btn_back;
	[SerializeField] GameObject btn_play;
	[SerializeField] GameObject btn_post;
	[SerializeField] GameObject btn_prev;
	[SerializeField] GameObject btn_buy;
	[SerializeField] GameObject UnavailableBoard;
	[SerializeField] GameObject btn_store;
	[SerializeField] GameObject noSound;
	[SerializeField] TextMesh _coins;
	/// <summary>
	/// Lock shown on unbought boards, with their price written to _valor.
	/// </summary>
	[SerializeField] GameObject _candado;
	/// <summary>
	/// Lock variant used only for the skateboardBlocked type.
	/// </summary>
	[SerializeField] GameObject _candadoBloqueado;
	[SerializeField] TextMesh _valor;
	
	
	Animator _animator;
	/// <summary>
	/// Currently shown model, destroyed before each replacement.
	/// </summary>
	GameObject _skateboard;
	PrefabsList _prefabs;
	eSkateboardType _skateboardType;
	/// <summary>
	/// Board type read from the shown model's Skateboard component and compared with the configured
	/// board type.
	/// </summary>
	eBoardType _boardType;
	
	/// <summary>
	/// X position of the last touch sample, used to compute the drag delta.
	/// </summary>
	float _lastX;

    void Start(){
		_animator=GameObject.Find("Cameras").GetComponent<Animator>();
		showSound();
		
		_skateboardType=Configuration.Instance.getSkateboardType();
		
		// The prefab list must be found before createSkateboard, which instantiates from it.
		_prefabs=GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
		
		showCoins();
		createSkateboard();
		
	}
	void Update(){
		leerTouch();
		if(Configuration.Instance.getScene()==eScene.tableselection){
			showCoins();
			setUnavailable();
			showSound();
		}
		showSound();
	}
	void leerTouch(){
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Configuration.Instance.getScene()==eScene.tableselection){
				Debug.Log("entro en table back");
				backToSkater();
			}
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
			// A moving touch rotates the model; _lastX is updated afterwards, so the next move
			// measures from this sample.
			if(t.phase==TouchPhase.Moved){
				OnPointerHold(position);
			}
			_lastX=position.x;
		}
	}
	void OnPointerHold(Vector3 position){
		rotateSkate(position.x);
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
				bool isHit=Physics.Raycast(ray, out hit,100f);
				if (isHit){
					//Buscar si pertence a algun boton
					//Lanzar el click sobre un boton
					GameObject go = hit.transform.gameObject;
					if (go == btn_back){
						backToSkater();
					}
					if (go == btn_play){
						play();
					}
					if(go == btn_sound ){
						changeSound();
					}
					if(go == btn_prev){
						changeSkateboard(false);
					}
					if(go == btn_post){
						changeSkateboard(true);
					}
					if(go==btn_buy){
						buySkateboard();
					}
					if(go==btn_store){
						goStore();
					}
				}
			}
		}
	}
	void backToSkater(){
		_animator.SetTrigger("BackToSkater");
		Configuration.Instance.setInSkaterSelection();
		// If the configuration asks for it, a localized unlock-all prompt is shown and its answer
		// goes to clickUnlockAll.
		if(Configuration.Instance.getShowUnlockGui()){
			BxAds.GetInstance().Prompt(BxAds.GetInstance().GetLanguageValue("UnlockALL_title"), BxAds.GetInstance().GetLanguageValue("UnlockALL_text"), clickUnlockAll);
		}
		
	}
	void goStore(){
		Debug.Log("gotostore");
		_animator.Play("GoToMarketFromTableSelection");
		Configuration.Instance.setInStore();
	}
	void play(){
		Application.LoadLevel("SceneIngame");
	}
	void showOptions(){
		Destroy(gameObject);
		Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiOptions"));
	}
	void showCoins(){
		_coins.text=Market.Store.Instance.FindCoin().Stock.ToString("n0");
	}
	void changeSound(){
		bool sound=Configuration.Instance.changeSound();
		if(Game.Instance!=null) Game.Instance.getSoundManager().setEnabled(sound);
		GameObject.Find("MusicManager").GetComponent<MusicManager>().setEnabled(sound);
		showSound();
	}
	void showSound(){
		bool sound=Configuration.Instance.getSound();
		noSound.SetActive(!sound);
	}
	void buySkateboard(){
		
		Market.TicketSkateboard skateboard=Market.Store.Instance.FindSkateboardTicket(_skateboardType);
		// Only unbought boards are purchased; the model is rebuilt so the lock and price reflect
		// the new state.
		if(!skateboard.IsBought()){
			Market.Store.Instance.buySkateboard(skateboard);
			showCoins();
			createSkateboard();
		}
		
	}
	void changeSkateboard(bool pNext){
		Destroy(_skateboard);
		if(pNext){
			// Steps through the enum values by one with wrap-around: next after Hoverboard5 gives
			// skate0, and previous from skate0 gives Hoverboard5.
			if(_skateboardType<eSkateboardType.Hoverboard5){
				_skateboardType=_skateboardType+1;
			}
			else{
				_skateboardType=eSkateboardType.skate0;
			}
		}
		else{
			if(_skateboardType>eSkateboardType.skate0){
				_skateboardType=_skateboardType-1;
			}
			else{
				_skateboardType=eSkateboardType.Hoverboard5;
			}
		}
		
		// Saves the choice in Configuration before the model is rebuilt.
		Configuration.Instance.setSkateboardType(_skateboardType);
		
		createSkateboard();
	}
	/// <summary>
	/// Sets the type from outside without wrap-around, then saves it and rebuilds the model the
	/// same way as stepping does.
	/// </summary>
	public void setSkateboardType(eSkateboardType pSkateboardType){
		_skateboardType=pSkateboardType;
		Configuration.Instance.setSkateboardType(_skateboardType);
		createSkateboard();
	}
	void createSkateboard(){
		Destroy(_skateboard);
		_skateboard = (GameObject) Instantiate (_prefabs.getSkateboard(_skateboardType), new Vector3 (8.446883f,6.06f,-36.96587f), Quaternion.identity);
		
		Skateboard skateboardScript=_skateboard.GetComponent<Skateboard>();
		Market.TicketSkateboard boardType=Market.Store.Instance.FindSkateboardTicket(_skateboardType);
		_boardType=skateboardScript.getBoardType();
		// The blocked type shows the blocked lock and hides play; other types show the plain lock
		// with its price only when not bought.
		if(_skateboardType==eSkateboardType.skateboardBlocked){
			_candado.SetActive(false);
			_candadoBloqueado.SetActive(true);
			btn_play.SetActive(false);
		}
		else{
			_candadoBloqueado.SetActive(false);

			if(boardType.IsBought()){
				_candado.SetActive(false);
			}
			else{
				_candado.SetActive(true);
				_valor.text=boardType.getPrice.ToString("n0");
			}
		}



	}
	
	void setUnavailable(){
		Market.TicketSkateboard boardType=Market.Store.Instance.FindSkateboardTicket(_skateboardType);
		// Play needs both a matching board type and a bought ticket; for example, a bought board
		// of a different type still hides play and shows UnavailableBoard.
		if(_boardType==Configuration.Instance.getBoardType()){
			if(boardType.IsBought()){
				btn_play.SetActive(true);
			}
			else{
				btn_play.SetActive(false);
			}
			UnavailableBoard.SetActive(false);
		}
		else{
			btn_play.SetActive(false);
			UnavailableBoard.SetActive(true);
		}
		// The blocked-type check runs last, so it overrides the result above.
		if(_skateboardType==eSkateboardType.skateboardBlocked){
			_candado.SetActive(false);
			_candadoBloqueado.SetActive(true);
			btn_play.SetActive(false);
		}
	}
	void clickUnlockAll(bool pValue){
		// Only a yes answer from the prompt starts the unlock-all purchase.
		if(pValue){
			Market.Store.Instance.buyUnlockAll(buyUnlockAllSuccess);
		}
	}
	void buyUnlockAllSuccess(Market.ITransaction transaction){
		Debug.Log("UnlockAll success");

	}
	
	void rotateSkate(float pPointX){
		Vector3 desiredRotation=_skateboard.transform.rotation.eulerAngles;
		// Dragging 100 pixels to the left (_lastX − x = 100) adds 50 degrees around y, and
		// dragging right turns the model the other way.
		desiredRotation.y+=(_lastX-pPointX)*0.5f;
		_skateboard.transform.rotation=Quaternion.Euler(desiredRotation);
	}
	
	
}
