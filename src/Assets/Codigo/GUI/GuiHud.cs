/*
 * Drives the in-game touch HUD. Each frame it turns touches on GUI buttons and device tilt into an
 * axis for the Skater, detects upward swipes that launch tricks during a jump, and shows the
 * balance meter and the trick coin texts. Update reads the touches and sends each one to the
 * pointer handlers according to its phase. Buttons are found by raycasting from the camera named
 * "Gui Camera". _axis starts from zero every frame, so it holds only the current frame's input.
 */
using UnityEngine;

public class GuiHud : MonoBehaviour {

	[SerializeField]
	private GameObject btn_up;
	[SerializeField]
	private GameObject btn_trick;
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
	private GameObject arrow_up;

	[SerializeField]
	private GameObject _NachoBoton;

	/// <summary>
	/// Read once in Start. In gestures mode the direction buttons are hidden and tilt does the
	/// steering.
	/// </summary>
	private eInputMode _inputMode;
	
	[SerializeField]
	private GameObject _directionButtons;
	
	[SerializeField]
	private CountDown _countdown;

	private Skater _skateboard;
	private sAxis _axis;
	/// <summary>
	/// Screen Y that a swipe is measured from. It is reset when a touch begins, after each trick,
	/// and whenever a trick is not allowed.
	/// </summary>
	private float _firstY;
	/// <summary>
	/// True only while a trick swipe is allowed. It is set on the first jump frame or by holding
	/// btn_up, and cleared once the skater falls or lands.
	/// </summary>
	private bool _canPlayTrick;
	private float _contDragY;
	/// <summary>
	/// Flips every frame, so CheckBalance runs on every second Update.
	/// </summary>
	private bool _canCall = true;

	[SerializeField]
	private GameObject MeterBalance;
	
	[SerializeField]
	private GameObject PointerBalance;

	/// <summary>
	/// Together with _CheckPost, this keeps the trick texts on screen about 0.5 s after balance and
	/// trick state end. _CheckPost starts the timer and CheckBalance stops it.
	/// </summary>
	float dtPostTrickCoins = 0f;
	bool _CheckPost = false;
	/// <summary>
	/// Marks that the first frame of the current jump was handled, so the trick arrow is scheduled
	/// once per jump.
	/// </summary>
	bool canDesactive;
	/// <summary>
	/// Seconds since the last swipe-triggered trick. Swipes need more than 1 s between tricks.
	/// </summary>
	float dtPlayTrick;

	[SerializeField]
	private TextMesh CoinsTricksText;
	
	[SerializeField]
	private TextMesh TotalCoinsTricksText;

	[SerializeField]
	private TextMesh text_distance = null;
	[SerializeField]
	private TextMesh text_score = null;

	/// <summary>
	/// Game.Instance must already hold the skater, because _skateboard is taken from it here and
	/// used by every Update.
	/// </summary>
	void Start () {
		text_distance.text = BxAds.GetInstance().GetLanguageValue("HUD_Distance");
		text_score.text = BxAds.GetInstance().GetLanguageValue("HUD_Score");
		Configuration.Instance.setInGame();
		_skateboard = Game.Instance.getSkater().GetComponent<Skater>();
		_inputMode = Configuration.Instance.getInputMode();
		if(_inputMode == eInputMode.gestures){
			_directionButtons.SetActive(false);
		}
		dtPostTrickCoins = 0f;
		_CheckPost = false;
		TotalCoinsTricksText.text = string.Empty;
		canDesactive = false;
		_canPlayTrick = false;
		arrow_up.SetActive(false);
		dtPlayTrick = 0;
		MeterBalance.SetActive(false);
		CoinsTricksText.gameObject.SetActive(false);
		TotalCoinsTricksText.gameObject.SetActive(false);
		TotalCoinsTricksText.text = string.Empty;
	}
	
	void Update () {
		_axis.x = 0;
		_axis.y = 0;
		leerTouch();
		// Runs after leerTouch, so in gestures mode tilt overwrites any x that a button set.
		leerAcelerometro();	
		_skateboard.setAxis(_axis);
		if(_canCall )
		{
			CheckBalance();
			_canCall = false;
		}
		else
			_canCall = true;
		
		// This counter and the post-trick timer below advance every frame, even on frames that
		// skip CheckBalance.
		dtPlayTrick += Time.deltaTime;

		if(_CheckPost){
			dtPostTrickCoins += Time.deltaTime;
		}

		// On the first jump frame the arrow is scheduled to appear after 0.04 s and swipes are
		// allowed. Once vertical velocity turns negative, both are switched off, and landing
		// resets the cycle.
		if (_skateboard.isJump()) {
			if(!canDesactive){
				Invoke("ActiveBtnTrick",0.04f);
				_canPlayTrick = true;
				canDesactive = true;
			}
			else{
				if(_skateboard.getVelocityY() < 0){
					DesactiveBtnTrick();
				}
			}
		} else {
			canDesactive = false;
			DesactiveBtnTrick();
		}
	}

	void ActiveBtnTrick()
	{
		// Checks again because the skater may have landed during the 0.04 s delay.
		if (_skateboard.isJump()) {
			arrow_up.SetActive(true);
		}
	}

	void DesactiveBtnTrick()
	{
			arrow_up.SetActive(false);
			_canPlayTrick = false;
	}

	void CheckBalance()
	{
		bool canShowbalance = _skateboard.getFisty();
		bool showTrick = _skateboard.getTrick();
		if(  canShowbalance || showTrick ){

			if( canShowbalance)
			{
				if(!MeterBalance.activeSelf)
				{
					MeterBalance.SetActive(true);
				}
				float xBalance = _skateboard.getBalance();
				// Readings below 40 are negated and other readings become 360 minus the value,
				// then scaled by 0.05 around x = -20. A reading of 20 gives -21, 340 gives -19,
				// and 0 or 360 give -20.
				if(xBalance >= 0 && xBalance < 40)
				{
					xBalance = - xBalance;
				}else{
					xBalance =  40 - (xBalance - 320);
				}
				xBalance = 0.05f * xBalance;
				PointerBalance.transform.position = new Vector3(-20 + xBalance ,PointerBalance.transform.position.y ,-0.1f);
			}


			if(!CoinsTricksText.gameObject.activeSelf)
			{
				CoinsTricksText.gameObject.SetActive(true);
				TotalCoinsTricksText.gameObject.SetActive(true);

			}

			int combo = _skateboard.getComboMultiplicador();
			int coins = _skateboard.getCoinsTrick();

			// Below a multiplier of 2 only the trick coins show. With combo 3 and 50 coins the
			// texts read "50 X 3" and "Total Combo: 150".
			if(combo < 2)
			{
				CoinsTricksText.text = coins.ToString();
			}else{
				if(!TotalCoinsTricksText.gameObject.activeSelf)
				TotalCoinsTricksText.gameObject.SetActive(true);
			
				CoinsTricksText.text = _skateboard.getCoinsTrick().ToString() + " X " + combo;
				int tc = combo * coins;
				TotalCoinsTricksText.text = "Total Combo: " + tc.ToString();

			}
	
			dtPostTrickCoins = 0f;
			_CheckPost = true;
		}else if(dtPostTrickCoins > 0.5f){
			dtPostTrickCoins = 0f;
			_CheckPost = false;
		}else{
			if(!_CheckPost)
			{
				MeterBalance.SetActive(false);
				if(CoinsTricksText.gameObject.activeSelf)
				{
					CoinsTricksText.gameObject.SetActive(false);
				}
				if(TotalCoinsTricksText.gameObject.activeSelf)
				{
					TotalCoinsTricksText.gameObject.SetActive(false);
					TotalCoinsTricksText.text = string.Empty;
				}
			}
		}
	}
	
	/// <summary>
	/// Escape pauses. Every touch goes to OnPointerDown whatever its phase, so a held button keeps
	/// setting the axis each frame.
	/// </summary>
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
	/// A trick fires when the finger rises more than 80 pixels above _firstY, since Unity screen Y
	/// grows upward. For example, a start at 300 and a move to 390 triggers it. While tricks are
	/// blocked, _firstY follows the finger, so a swipe only counts from where the finger was once
	/// tricks became allowed.
	/// </summary>
	void OnPointerMoved(Vector3 position)
	{
		if(_canPlayTrick && !_skateboard.isPlayTrick() && dtPlayTrick > 1f ){
			if(position.y - _firstY > 80){
				_skateboard.setTrick();
				_firstY = position.y;
				dtPlayTrick = 0;
			}
		}else{
			_firstY = position.y;
		}
	}

	void OnPointerEnded(Vector3 position)
	{
		// Same swipe test as OnPointerMoved, so a release can also trigger the trick.
		if(_canPlayTrick && !_skateboard.isPlayTrick() && dtPlayTrick > 1f ){
			if(position.y - _firstY > 80){
				_skateboard.setTrick();
				_firstY = position.y;
				dtPlayTrick = 0;
			}
		}else{
			_firstY = position.y;
		}
		
		// Button taps register on release, found by a 20-unit raycast from the camera named "Gui
		// Camera".
		foreach (Camera camara in Camera.allCameras) {
			if(camara.name == "Gui Camera"){
				Ray ray = camara.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool isHit = Physics.Raycast(ray,out hit,20f);
				if(isHit){
					
					GameObject buttonNow = hit.transform.gameObject;
					
					if(buttonNow == btn_pause){setPause();}
					if(buttonNow == btn_camara){GameObject.Find("Main Camera").GetComponent<CameraController>().changeCamera();}
					if(buttonNow == _NachoBoton)
					{
						// Switches between normal speed and 0.2. Any scale other than 1 goes back
						// to 1.
						if(Time.timeScale == 1.0f)
							Time.timeScale = 0.2f;
						else
							Time.timeScale = 1.0f;
					}
					// A tap on btn_trick triggers a trick directly, without the swipe checks.
					if(buttonNow == btn_trick){_skateboard.setTrick();}
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the axis from held direction buttons. btn_up also allows a trick swipe.
	/// </summary>
	void OnPointerDown(Vector3 position){

		foreach (Camera camara in Camera.allCameras) {
			if(camara.name == "Gui Camera"){
				Ray ray = camara.ScreenPointToRay(position);
				RaycastHit hit = new RaycastHit();
				bool isHit = Physics.Raycast(ray,out hit,20f);
				if(isHit){
					GameObject buttonNow = hit.transform.gameObject;
					if(buttonNow == btn_left){ _axis.x = -1;}
					if(buttonNow == btn_right){_axis.x = 1;}
					if(buttonNow == btn_up){
						_canPlayTrick = true;
						_axis.y = 1;}
					if(buttonNow == btn_down){_axis.y = -1;}
					
				}
			}
		}
	}

	void leerAcelerometro()
	{
		// Only in gestures mode. Tilt beyond 0.1 is doubled into x, so 0.3 gives 0.6, and smaller
		// tilt gives 0.
		if (_inputMode == eInputMode.gestures) {
			Vector3 acc = Vector3.zero;
			if (Mathf.Abs (Input.acceleration.x) > 0.1f) {
				acc.x = (Input.acceleration.x * 2);
			} else {
				acc = new Vector3 (0, 0, 0);
			}	
			_axis.x = acc.x;
		}
	}
	
	void leerEjes(){
		if (Input.GetAxis ("Horizontal") > 0) {
			_axis.x = 1;
		} else if (Input.GetAxis ("Horizontal") < 0) {
			_axis.x = -1;	
		} 
		
		if (Input.GetAxis ("Vertical") > 0) {
			_axis.y = 1;
		} else if (Input.GetAxis ("Vertical") < 0) {
			_axis.y = -1;	
		} 
	}

	void back(){
		setPause();
	}

	/// <summary>
	/// Destroys this HUD object and tells Game to pause.
	/// </summary>
	void setPause()
	{
		Destroy(this.gameObject);
		Game.Instance.setInPause();
	}
	/// <summary>
	/// Activates the countdown object and restarts it.
	/// </summary>
	public void setCountDown () {
		_countdown.gameObject.SetActive(true);
		_countdown.reset();
	}
}
