/*
 * Tutorial version of the in-game HUD. It reads touches and tilt into the Skater's axis, but most
 * inputs only work or count once a caller has enabled the matching step through the public
 * setters. When the player performs an enabled action, the code sets _continue. A caller reads it
 * with getContinue and clears it with setContinue before enabling the next step. The showIndicador
 * methods place one shared indicator object beside the control being taught. The HUD also keeps
 * its own score, distance and coin texts. setSkater must be called before the first Update,
 * because Start never looks up the skater.
 */
using UnityEngine;

public class GuiHudTutorial : MonoBehaviour {



	[SerializeField]
	private TextMesh _text;

	[SerializeField]
	private GameObject _bg;
	
	[SerializeField]
	private GameObject btn_up;
	
	[SerializeField]
	private GameObject btn_down;
	
	[SerializeField]
	private GameObject btn_left;
	
	[SerializeField]
	private GameObject btn_right;
	
	[SerializeField]
	private GameObject btn_pause;

	[SerializeField]
	private GameObject btn_camara;
	
	[SerializeField]
	private GameObject btn_skip;
	
	private eInputMode _inputMode;
	
	[SerializeField]
	private GameObject _directionButtons;

	[SerializeField]
	private GameObject _indicadorDrag;

	[SerializeField]
	private GameObject _indicadorIcons;

	[SerializeField]
	private GameObject _indicadorTilt;

	[SerializeField]
	private GameObject _iman;
	
	[SerializeField]
	private CountDownNumber _bgRespawn;

	[SerializeField]
	private GameObject _icons;
	
	[SerializeField]
	private TextMesh _textMultiplicador;
	
	[SerializeField]
	private TextMesh _textDistance;
	
	[SerializeField]
	private TextMesh _textCoins;
	
	[SerializeField]
	private TextMesh _textScore;
	
	[SerializeField]
	private TextMesh text_keys;

	[SerializeField]
	private GameObject MeterBalance;
	
	[SerializeField]
	private GameObject PointerBalance;
	
	[SerializeField]
	private TextMesh CoinsTricksText;
	
	[SerializeField]
	private TextMesh TotalCoinsTricksText;

	[SerializeField]
	private GameObject arrow_up;

	float dtPostTrickCoins = 0f;
	bool _CheckPost = false;

	private Skater _skateboard;
	private sAxis _axis;
	private float _firstY;
	
	/// <summary>
	/// Set true when the player completes the currently enabled step, and stays true until
	/// setContinue clears it.
	/// </summary>
	private bool _continue;
	
	/// <summary>
	/// While false, tilt does not steer at all.
	/// </summary>
	private bool _activeTilt;
	
	/// <summary>
	/// Step flags. Most are set through the public setters, but _activeTrick is armed by
	/// showIndicadorTrick and cleared by an arrow_up tap, and _activePausa is cleared by the next
	/// touch.
	/// </summary>
	private bool _activeDragUp;
	private bool _activeDragDown;
	private bool _activeTrick;
	private bool _activeCameraButton;
	private bool _activePausa;
	
	/// <summary>
	/// Coins counted through addCoin. They are added to distance for the displayed score.
	/// </summary>
	private int _coins;
	private bool _canPlayTrick;
	private float _contDragY;
	private bool canDesactive;
	private float dtPlayTrick;
	
	[SerializeField]
	private TextMesh Texto_iman;

	[SerializeField]
	private TextMesh Texto_mult;

	[SerializeField]
	private TextMesh text_distance = null;
	[SerializeField]
	private TextMesh text_score = null;

	void Start () {
		text_distance.text = BxAds.GetInstance().GetLanguageValue("HUD_Distance");
		text_score.text = BxAds.GetInstance().GetLanguageValue("HUD_Score");
		Texto_iman.text = BxAds.GetInstance().GetLanguageValue("Tutorial_text_12");
		Texto_mult.text = BxAds.GetInstance().GetLanguageValue("Tutorial_text_13");
		_continue = false;
		_activeTilt = false;
		_activeTrick = false;
		_activeDragUp = false;
		_activeDragDown = false;
		_activeCameraButton = false;
		_activePausa = false;
		_coins = 0;
		Configuration.Instance.setIntutorial();
		// Always starts in gestures mode. setButtons switches the mode later.
		_inputMode = eInputMode.gestures;
		if(_inputMode == eInputMode.gestures){
			_directionButtons.SetActive(false);
		}
		_textScore.text = "0";
		_textDistance.text = "0 m";
		_textMultiplicador.text = "1";
		_textCoins.text = "0";
		dtPostTrickCoins = 0f;
		_CheckPost = false;
		TotalCoinsTricksText.text = string.Empty;
		arrow_up.SetActive(false);
		dtPlayTrick = 0;
		canDesactive = false;
		_canPlayTrick = false;
	}
	
	void Update () {
		
		_axis.x = 0;
		_axis.y = 0;
		leerTouch();
		leerAcelerometro();	
		dtPlayTrick += Time.deltaTime;	
		// Score is the skater's z position plus the collected coins, formatted "n0" with grouping
		// and no decimals. For example, z 1234.6 with 5 coins shows 1,240.
		_textScore.text = ((_skateboard.transform.position.z + _coins)).ToString("n0");
		_textDistance.text = (_skateboard.transform.position.z).ToString("n0")+ " m";
		_skateboard.setAxis(_axis);
		// Reads the key count from the store every frame.
		text_keys.text = Market.Store.Instance.FindKey().Quantity.ToString("n0");
		// Unlike the in-game HUD, this runs CheckBalance every frame.
		CheckBalance();
		
		if(_CheckPost){
			dtPostTrickCoins += Time.deltaTime;
		}

		// The arrow appears 0.04 s into a jump and hides on the way down. Landing also ends trick
		// swipe permission, which here only btn_up grants.
		if (_skateboard.isJump()) {
			if(!canDesactive){
				Invoke("ActiveBtnTrick",0.04f);
				canDesactive = true;
			}
			else{
				if(_skateboard.getVelocityY() < 0){
					DesactiveBtnTrick();
				}
			}
		} else {
			canDesactive = false;
			_canPlayTrick = false;
			arrow_up.SetActive(false);
		}
	}

	void ActiveBtnTrick()
	{
		if (_skateboard.isJump()) {
			arrow_up.SetActive(true);
		}
	}
	
	/// <summary>
	/// Only hides the arrow. Update clears _canPlayTrick on landing.
	/// </summary>
	void DesactiveBtnTrick()
	{
		arrow_up.SetActive(false);
	}

	/// <summary>
	/// Same mapping as the in-game meter at half the scale, 0.025, so a reading of 20 puts the
	/// pointer at -20.5 and 340 at -19.5. The pointer keeps its own z, and the texts are hidden by
	/// disabling their renderers rather than their objects.
	/// </summary>
	void CheckBalance()
	{

		bool canShowbalance = _skateboard.getFisty();
		bool showTrick = _skateboard.getTrick();
		if(  canShowbalance || showTrick ){
			
			if( canShowbalance)
			{
				MeterBalance.SetActive(true);
				float xBalance = _skateboard.getBalance();
				if(xBalance >= 0 && xBalance < 40)
				{
					xBalance = - xBalance;
				}else{
					xBalance =  40 - (xBalance - 320);
				}
				xBalance = 0.025f * xBalance;
				PointerBalance.transform.position = new Vector3(-20 + xBalance , PointerBalance.transform.position.y , PointerBalance.transform.position.z);
			}
			
			if(!CoinsTricksText.renderer.enabled)
			{
				CoinsTricksText.renderer.enabled = true; //muestro de nuevo
				TotalCoinsTricksText.renderer.enabled = true;
				
			}
			
			int combo = _skateboard.getComboMultiplicador();
			int coins = _skateboard.getCoinsTrick();
			
			if(combo < 2)//no tiene combo
			{
				CoinsTricksText.text = coins.ToString();
			}else{
				
				if(!TotalCoinsTricksText.renderer.enabled)
					TotalCoinsTricksText.renderer.enabled = true;
				
				CoinsTricksText.text = _skateboard.getCoinsTrick().ToString() + " X " + combo;
				// With combo 2 and 40 coins the texts read "40 X 2" and "Total 80".
				TotalCoinsTricksText.text = "Total " + (combo * coins);
				
			}
			
			dtPostTrickCoins = 0f;
			_CheckPost = true;
		}else{
			// The timer check and the hiding run in the same call, so the texts vanish as soon as
			// 0.5 s have passed.
			if(dtPostTrickCoins > 0.5f){
				dtPostTrickCoins = 0f;
				_CheckPost = false;
			}
			
			if(!_CheckPost)
			{
				MeterBalance.SetActive(false);
				CoinsTricksText.renderer.enabled = false; //limpio lo que habia antes
				TotalCoinsTricksText.renderer.enabled = false;
				TotalCoinsTricksText.text = string.Empty;
			}
		}
	}
	
	void leerTouch(){
		if(Input.GetKeyDown(KeyCode.Escape)){back();}
		foreach(Touch touch in Input.touches){
			Vector3 position = Vector3.zero;
			position.x = touch.position.x;
			position.y = touch.position.y;
			if(touch.phase == TouchPhase.Began){OnPointerBegan(position);}
			if(touch.phase == TouchPhase.Ended){OnPointerEnded(position);}
			if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary){OnPointerMoved(position);}
			OnPointerDown(position);
		}
	}
	
	void OnPointerBegan(Vector3 position)
	{
		_firstY = position.y;
	}
	
	/// <summary>
	/// Needs a rise of more than 205 pixels above _firstY, compared with 80 in the in-game HUD.
	/// </summary>
	void OnPointerMoved(Vector3 position)
	{
		if(_canPlayTrick && !_skateboard.isPlayTrick() && dtPlayTrick > 1f ){
			if(position.y - _firstY > 205){
				_skateboard.setTrick();
				_firstY = position.y;
				dtPlayTrick = 0;
			}
		}else{
			_firstY = position.y;
		}
	}

	/// <summary>
	/// There is no swipe test on release here. Tricks come from swipes while the finger moves or
	/// from tapping arrow_up.
	/// </summary>
	void OnPointerEnded(Vector3 position)
	{
		foreach (Camera camara in Camera.allCameras) {
			if(camara.name == "Gui Camera"){
				Ray ray = camara.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool isHit = Physics.Raycast(ray,out hit,20f);
				if(isHit){
					
					GameObject buttonNow = hit.transform.gameObject;
					
					if(buttonNow == btn_pause){setPause();}
					if(buttonNow == btn_skip){Application.LoadLevel("SceneSkateparkMenu");}
					// A tap on arrow_up always triggers a trick. It completes the trick step only
					// once, after showIndicadorTrick has armed it.
					if(buttonNow == arrow_up){
						_skateboard.setTrick();
						if(_activeTrick){
							_activeTrick = false;
							_continue = true;
						}
					}
					if(buttonNow == btn_camara){
						// After setActiveCameraButton, every camera tap completes the step,
						// because that flag is never cleared in this class.
						if(_activeCameraButton){
							_continue = true;
						}
						GameObject.Find("Main Camera").GetComponent<CameraController>().changeCamera();
					}
				}
			}
		}
	}
	
	void OnPointerDown(Vector3 position){
		// Any touch completes the pause step, before and regardless of the raycast.
		if(_activePausa){
			_activePausa = false;
			_continue = true;
		}
		foreach (Camera camara in Camera.allCameras) {
			if(camara.name == "Gui Camera"){
				Ray ray = camara.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool isHit = Physics.Raycast(ray,out hit,20f);
				if(isHit){
					GameObject buttonNow = hit.transform.gameObject;
					if(buttonNow == btn_left){ _axis.x = -1;}
					if(buttonNow == btn_right){_axis.x = 1;}
					// Up and down do nothing until their step is enabled. Up also allows a trick
					// swipe.
					if(buttonNow == btn_up && _activeDragUp){_axis.y = 1;
						_continue = true;
						_canPlayTrick = true;}
					if(buttonNow == btn_down && _activeDragDown){_axis.y = -1;
						_continue = true;}
				}
			}
		}
	}
	
	void leerAcelerometro()
	{
		// While tilt is disabled x stays 0, which also cancels left and right buttons read earlier
		// in the frame. Once enabled, tilt beyond 0.1 both steers, doubled, and completes the
		// step.
		if (_inputMode == eInputMode.gestures) {
			Vector3 acc = Vector3.zero;
			if (Mathf.Abs (Input.acceleration.x) > 0.1f) {
				if(_activeTilt){
					_continue = true;
					acc.x = Input.acceleration.x * 2;
				}
			} else {
				acc = new Vector3 (0, 0, 0);
			}	
			_axis.x = acc.x;
		}
	}
	
	void leerEjes(){
		if(_activeTilt){
			if (Input.GetAxis ("Horizontal") > 0) {
				_axis.x = 1;
			} else if (Input.GetAxis ("Horizontal") < 0) {
				_axis.x = -1;	
			} 
			if(_axis.x != 0){
				_continue = true;
			}
		}
	}
	
	void back(){
		setPause();
	}

	

	void setPause()
	{
	}
	
	public void setActiveTilt(bool pValue){
		_activeTilt = pValue;
	}
	
	public void setActiveDragUp(bool pValue){
		_activeDragUp = pValue;
	}

	public void setActiveDragDown(bool pValue){
		_activeDragDown = pValue;
	}
	
	public bool getContinue(){
		return _continue;
	}

	public void setContinue(bool pValue){
		_continue = pValue;
	}
	
	/// <summary>
	/// An empty string also hides the background panel.
	/// </summary>
	public void showText(string pValue){
		_bg.SetActive(pValue != string.Empty);
		_text.text = pValue;
	}
	
	public void showIcons(bool pValue){
		_icons.SetActive(pValue);
		_bg.SetActive(pValue);
	}

	/// <summary>
	/// Must run before the first Update, which uses _skateboard without a check.
	/// </summary>
	public void setSkater(GameObject skater){
		_skateboard = skater.GetComponent<Skater>();
	}
	
	/// <summary>
	/// Passing true shows the direction buttons and switches to buttons mode, which stops tilt
	/// steering. Passing false returns to gestures mode.
	/// </summary>
	public void setButtons(bool pValue){
		if(pValue){
			_inputMode = eInputMode.buttons;
		}else{
			_inputMode = eInputMode.gestures;
		}
		_directionButtons.SetActive(pValue);
	}
	
	public void setActiveCameraButton(){
		_activeCameraButton = true;
	}

	public void setActivePauseButton(){
		_activePausa = true;
	}
	
	public void setIman(bool pValue){
		_iman.SetActive(pValue);
	}
	
	/// <summary>
	/// Always writes 2. Nothing in this class sets it back.
	/// </summary>
	public void setMultiplicador(){
		_textMultiplicador.text = "2";
	}
	
	/// <summary>
	/// Also raises the score shown in Update by one.
	/// </summary>
	public void addCoin(){
		_coins += 1;
		_textCoins.text = _coins.ToString();
	}
	
	/// <summary>
	/// Each showIndicador call moves and rotates the single _indicadorIcons object, so only one of
	/// these indicators shows at a time, and false hides it whichever step placed it. An animation
	/// speed of 1/timeScale keeps it at real-time pace when the game is slowed, for example 5 at a
	/// timeScale of 0.2.
	/// </summary>
	public void showIndicadorDragUp(bool pValue){
		if(pValue){
			_indicadorIcons.transform.localPosition = new Vector3(6.5f, -0.62f, 0);
			_indicadorIcons.transform.eulerAngles = new Vector3(180f, 0f, 0f);	
			_indicadorIcons.SetActive(true);		
			_indicadorIcons.animation["Indicador"].speed = 1f / Time.timeScale;
		}else{
			_indicadorIcons.SetActive(false);
		}
	}
	public void showIndicadorDragDown(bool pValue){
		if(pValue){
			_indicadorIcons.transform.localPosition = new Vector3(3.5f, -0.62f, 0);
			_indicadorIcons.transform.eulerAngles = new Vector3(180f, 0f, 0f);	
			_indicadorIcons.SetActive(true);
			_indicadorIcons.animation["Indicador"].speed = 1f / Time.timeScale;
		}else{
			_indicadorIcons.SetActive(false);
		}
	}

	public void showIndicadorIman(bool pValue){
		if(pValue){
			_indicadorIcons.transform.localPosition = new Vector3(-5, -0.62f, 0);
			_indicadorIcons.transform.eulerAngles = new Vector3(0f, 0f, 90f);
			_indicadorIcons.SetActive(true);
			_indicadorIcons.animation["Indicador"].speed = 1f / Time.timeScale;
		}else{
			_indicadorIcons.SetActive(false);
		}
	}
	
	public void showIndicadorMultiplicador(bool pValue){
		if(pValue){
			_indicadorIcons.transform.localPosition = new Vector3(0, 1.50f, 0);
			_indicadorIcons.transform.eulerAngles = new Vector3(0f, 0f, 0);								
			_indicadorIcons.SetActive(true);
			_indicadorIcons.animation["Indicador"].speed = 1f / Time.timeScale;
		}else{
			_indicadorIcons.SetActive(false);
		}
	}
	
	public void showIndicadorCamera(bool pValue){
		if(pValue){
			_indicadorIcons.transform.localPosition = new Vector3(-5.0f, 0.53f, 0);
			_indicadorIcons.transform.eulerAngles = new Vector3(0f, 0f, 90f);						
			_indicadorIcons.SetActive(true);
			_indicadorIcons.animation["Indicador"].speed = 1f / Time.timeScale;
		}else{
			_indicadorIcons.SetActive(false);
		}
	}
	
	public void showIndicadorPause(bool pValue){
		if(pValue){
			_indicadorIcons.transform.localPosition = new Vector3(-5.0f, 1.53f, 0);
			_indicadorIcons.transform.eulerAngles = new Vector3(0f, 0f, 90f);						
			_indicadorIcons.SetActive(true);
			_indicadorIcons.animation["Indicador"].speed = 1f / Time.timeScale;
		}else{
			_indicadorIcons.SetActive(false);
		}
	}

	/// <summary>
	/// Also arms _activeTrick, so the next arrow_up tap completes the step. Hiding the indicator
	/// does not disarm it.
	/// </summary>
	public void showIndicadorTrick(bool pValue){
		if(pValue){
			_indicadorIcons.transform.localPosition = new Vector3(6.0f , 1.3f, 0);
			_indicadorIcons.transform.eulerAngles = new Vector3(0f, 0f, 180f);
			_indicadorIcons.SetActive(true);
			_indicadorIcons.animation["Indicador"].speed = 1f / Time.timeScale;
			_activeTrick = true;
		}else{
			_indicadorIcons.SetActive(false);
		}
	}

	/// <summary>
	/// Uses its own object, so it can show alongside the shared indicator.
	/// </summary>
	public void showIndicadorTilt(bool pValue){
		if(pValue){
			_indicadorTilt.SetActive(true);
			_indicadorTilt.animation["IndicadorTilt"].speed = 1f / Time.timeScale;
		}else{
			_indicadorTilt.SetActive(false);
		}
	}

	public void showIndicadorCoins(bool pValue){
	}
	
	/// <summary>
	/// Activates the respawn object and calls its setActive.
	/// </summary>
	public void showBgRespawn()
	{
		_bgRespawn.gameObject.SetActive(true);
		_bgRespawn.setActive();
	}
}
