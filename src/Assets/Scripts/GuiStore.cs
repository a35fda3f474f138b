/*
 * Runs the store menu. Each frame it refreshes the coin count, the sound icon and the remove-ads
 * button, and it turns each finished touch into a raycast from the "Gui Camera" that is matched
 * against the serialized button objects. Purchases go through the Market.Store singleton. Coin,
 * remove-ads and unlock-all purchases pass success callbacks that update the buttons later, while
 * key, key-pack and upgrade purchases refresh the labels right after the call. The main store
 * panel and the key-pack panel are toggled so that one is shown and the other hidden, and the key
 * count refreshes itself once a second while the scene is the store.
 */
using UnityEngine;

public class GuiStore : MonoBehaviour{

	[SerializeField] GameObject btn_sound;
	[SerializeField] GameObject noSound;
	[SerializeField] GameObject btn_back;
	[SerializeField] GameObject btn_buycoins1;
	[SerializeField] GameObject btn_buycoins2;
	[SerializeField] GameObject btn_buycoins3;
	[SerializeField] GameObject btn_buycoins4;
	[SerializeField] GameObject btn_buyIman;
	[SerializeField] GameObject btn_buyMultiplicador;
	[SerializeField] GameObject btn_buykey;
	[SerializeField] GameObject btn_buykeyPack;
	[SerializeField] GameObject btn_removeads;
	[SerializeField] GameObject btn_unlockall;
	/// <summary>
	/// Panel of key packs, shown in place of _Store by showKeyPacks.
	/// </summary>
	[SerializeField] GameObject _ContenedorPacks;
	[SerializeField] GameObject btn_backPacks;
	[SerializeField] GameObject btn_buykeyPackOne;
	[SerializeField] GameObject btn_buykeyPackTwo;
	[SerializeField] GameObject btn_buykeyPackThree;
	[SerializeField] GameObject btn_buykeyPackFour;
	[SerializeField] GameObject _Store;
	[SerializeField] TextMesh _coins;
	[SerializeField] TextMesh _keys;
	/// <summary>
	/// Hidden, along with text_anypurchase, once the removeads ticket is bought.
	/// </summary>
	[SerializeField] GameObject btn_full;
	[SerializeField] GameObject text_anypurchase;
	
	/// <summary>
	/// Animator on the "Cameras" object that plays the transitions between menus.
	/// </summary>
	Animator _animator;


	void Start(){
		_animator=GameObject.Find("Cameras").GetComponent<Animator>();
		// The pack panel is hidden and the main panel shown, so the store always opens on its main
		// page.
		_ContenedorPacks.SetActive(false);
		_Store.SetActive(true);



		showSound();
		showCoins();
		showKeys();
		showUpgradeLevels();


		Market.Ticket removeads=Market.Store.Instance.FindTicket("removeads");
		// Remove-ads and unlock-all buttons only appear while their tickets are not bought.
		btn_removeads.SetActive(!removeads.IsBought());
		Market.Ticket unlockAll=Market.Store.Instance.FindTicket("unlockall");
		btn_unlockall.SetActive(!unlockAll.IsBought());
	}
	void Update(){
		// Coins and sound are polled every frame so changes made elsewhere show up here; keys have
		// their own one-second timer in showKeys.
		showCoins();
		leerTouch();
		showSound();
		showRemoveAds();
	}
	void showRemoveAds(){
		// Only acts while the configuration says the store scene is current.
		if(Configuration.Instance.getScene()==eScene.store){
			Market.Ticket removeads=Market.Store.Instance.FindTicket("removeads");
			btn_removeads.SetActive(!removeads.IsBought());
			if(removeads.IsBought()){
				btn_full.SetActive(false);
				text_anypurchase.SetActive(false);
			}
		}
	}
	void leerTouch(){
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape behaves like the back button, but only while the store is the current scene.
			if(Configuration.Instance.getScene()==eScene.store){
				back();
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
					
					// The checks are separate ifs, so the hit object is compared against every
					// button reference in turn.
					if (go == btn_back){
						back();
					}
					
					if(go == btn_sound ){
						changeSound();
					}
					if(go==btn_buycoins1){
						// The coin amount is passed with the ticket id to the store's buyCoins,
						// and buyCoinsSuccess runs when the transaction succeeds.
						buycoins("coins1",50000);
					}
					if(go == btn_buycoins2){
						buycoins("coins2",125000);
					}
					if(go == btn_buycoins3){
						buycoins("coins3",250000);
					}
					if(go == btn_buycoins4){
						buycoins("coins4",550000);
					}
					if(go == btn_buyMultiplicador){
						buyUpgrade("multiplicador");
					}
					if(go == btn_buyIman){
						buyUpgrade("iman");
					}
					if(go == btn_removeads){
						// Remove-ads and unlock-all finish through callbacks, so the button states
						// change only on success.
						Market.Store.Instance.buyRemoveAds(buyRemoveAdsSuccess);
					}
					if(go == btn_unlockall){
						Market.Store.Instance.buyUnlockAll(buyUnlockAllSuccess);
					}
					if(go==btn_full){
						getFull();
					}
					if(go == btn_buykey){
						buyKey();
					}
					if(go == btn_buykeyPack){
						showKeyPacks(true);
					}
					if(go == btn_backPacks){
						showKeyPacks(false);
					}
					if(go == btn_buykeyPackOne){
						buyKeyPackOne();
					}
					if(go == btn_buykeyPackTwo){
						buyKeyPackTwo();
					}
					if(go == btn_buykeyPackThree){
						buyKeyPackThree();
					}
					if(go == btn_buykeyPackFour){
						buyKeyPackFour();
					}
				}
			}
		}
	}


	void getFull(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvedex.streetskater2full");
	}
	/// <summary>
	/// Shows exactly one of the two panels: true opens the packs, false returns to the main store
	/// page.
	/// </summary>
	void showKeyPacks(bool pValue){
		_ContenedorPacks.SetActive(pValue);
		_Store.SetActive(!pValue);
	}
	void back(){
		// If the pack panel is open, back only closes it; otherwise it animates back to the main
		// menu and resets the panels for the next visit.
		if(!_ContenedorPacks.activeSelf){
			_animator.Play("BackToMainMenuFromStore");
			Configuration.Instance.setInMainMenu();
			showKeyPacks(false);
		}
		else{
			showKeyPacks(false);
		}
		
	}
	void changeSound(){
		bool sound=Configuration.Instance.changeSound();
		// The in-game sound manager is updated only when a Game instance exists; the music manager
		// is looked up by name on each toggle.
		if(Game.Instance!=null) Game.Instance.getSoundManager().setEnabled(sound);
		GameObject.Find("MusicManager").GetComponent<MusicManager>().setEnabled(sound);
		showSound();
	}
	void showSound(){
		bool sound=Configuration.Instance.getSound();
		noSound.SetActive(!sound);
	}
	void showCoins(){
		// "n0" gives digit grouping and no decimals, for example 125000 becomes "125,000" under an
		// English culture.
		_coins.text=Market.Store.Instance.FindCoin().Stock.ToString("n0");
	}
	void showKeys(){
		_keys.text=Market.Store.Instance.FindKey().Quantity.ToString("n0");
		// Reschedules itself one second later while the store is the current scene; once the scene
		// changes, the next call stops the chain.
		if(Configuration.Instance.getScene()==eScene.store){
			Invoke("showKeys",1f);
		}
	}
	void showUpgradeLevels(){
		Market.TicketPowerUpUpgrade iman=Market.Store.Instance.FindPowerUpUpgradeTicket("iman");
		Market.TicketPowerUpUpgrade multiplicador=Market.Store.Instance.FindPowerUpUpgradeTicket("multiplicador");
		// The ticket Quantity, cast to int, is used as the upgrade level and is shown together
		// with the price on the level bar.
		btn_buyIman.GetComponent<UpgradeLevelBar>().setLevel((int)iman.Quantity,iman.Price);
		btn_buyMultiplicador.GetComponent<UpgradeLevelBar>().setLevel((int)multiplicador.Quantity,multiplicador.Price);
	}
	void buyUpgrade(string pId){
		Market.TicketPowerUpUpgrade ticket=Market.Store.Instance.FindPowerUpUpgradeTicket(pId);
		// Upgrades are capped at level 5, so a tap at Quantity 5 does nothing.
		if(ticket.Quantity<5){
			Market.Store.Instance.buyPowerUp(ticket);
			showCoins();
			showUpgradeLevels();
		}
	}
	void buyKey(){
		
		Market.Ticket key=Market.Store.Instance.FindTicket("key");
		// A key is bought with the value 2500 and no callback, so coins and keys are redrawn
		// straight after the call.
		Market.Store.Instance.buyKey(2500f,key);
		showCoins();
		showKeys();
		
	}
	/// <summary>
	/// Each pack button passes its own ticket id and value (25, 75, 150 or 350) to buyKeyPack, then
	/// refreshes the key label.
	/// </summary>
	void buyKeyPackOne(){
		Market.Ticket key=Market.Store.Instance.FindTicket("keypack1");
		Market.Store.Instance.buyKeyPack(key,25f);
		showKeys();
	}
	void buyKeyPackTwo(){
		Market.Ticket key=Market.Store.Instance.FindTicket("keypack2");
		Market.Store.Instance.buyKeyPack(key,75f);
		showKeys();
	}
	void buyKeyPackThree(){
		Market.Ticket key=Market.Store.Instance.FindTicket("keypack3");
		Market.Store.Instance.buyKeyPack(key,150f);
		showKeys();
	}
	void buyKeyPackFour(){
		Market.Ticket key=Market.Store.Instance.FindTicket("keypack4");
		Market.Store.Instance.buyKeyPack(key,350f);
		showKeys();
	}
	void buycoins(string idTicket,int pCant){
		Debug.Log("buy coins");
		Market.Store.Instance.buyCoins(idTicket,pCant,buyCoinsSuccess);
	}
	
	void buyUnlockAllSuccess(Market.ITransaction transaction){
		Debug.Log("UnlockAll success");
		// Unlock-all also hides the remove-ads button and redraws the upgrade bars.
		btn_removeads.SetActive(false);
		btn_unlockall.SetActive(false);
		
		showUpgradeLevels();
	}
	void buyRemoveAdsSuccess(Market.ITransaction transaction){
		Debug.Log("remove ads success");
		btn_removeads.SetActive(false);

	}
	void buyCoinsSuccess(Market.ITransaction transaction){
		Debug.Log("buy coins success");
		showCoins();
		// Unsubscribes itself from the transaction's Success event, so it runs once per
		// transaction.
		transaction.Success-=buyCoinsSuccess;
		btn_removeads.SetActive(false);
	}

    void listenRestoreTransactionsSuccess(){
        Debug.Log("restoreTransactionsSuccess");
        Market.Store.Instance.restoreTransactionSucceded+=()=>{
            btn_removeads.SetActive(!Market.Store.Instance.FindTicket("removeads").IsBought());
            btn_unlockall.SetActive(!Market.Store.Instance.FindTicket("unlockall").IsBought());
        };
    }
}
