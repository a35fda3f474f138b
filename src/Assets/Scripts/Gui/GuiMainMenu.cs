/*
 * Drives the main menu screen. Each frame it polls touches and the Escape key, raycasts finished
 * touches from the GUI camera, and calls the handler of whichever button collider was hit. Most
 * handlers set the shared Configuration scene state and play a transition on the serialized
 * Animator, or hand off to the BxAds and Market.Store singletons. Start registers this object as a
 * BxAds listener and OnDestroy removes it. The exit-ad callback is the route by which the menu
 * quits. Visibility of the sound overlay and the remove-ads and full buttons follows stored
 * settings and the removeads store ticket.
 */
using UnityEngine;

public class GuiMainMenu : MonoBehaviour, IBXListener
{
    [SerializeField]
    GameObject btn_sound;
    [SerializeField]
    GameObject btn_options;
    [SerializeField]
    GameObject btn_play;
    [SerializeField]
    GameObject btn_leaderboard;
    [SerializeField]
    GameObject btn_rate;
    [SerializeField]
    GameObject btn_share;
    [SerializeField]
    GameObject btn_removeads;
    [SerializeField]
    GameObject btn_store;
    [SerializeField]
    GameObject noSound;
    [SerializeField]
    GameObject btn_tutorial;    
    [SerializeField]
    Animator _animator;

    /// <summary>
    /// Once the removeads ticket is bought, btn_full is hidden and btn_store is moved to the
    /// position of _StorePosition.
    /// </summary>
    [SerializeField]
    private GameObject btn_plata;
    [SerializeField]
    private GameObject btn_full;
    [SerializeField]
    private Transform _StorePosition;

    // Use this for initialization
    void Start ()
    {        
        // Setting the main menu scene comes first because Update's store check and the Escape
        // check only act while the scene is mainmenu.
        Configuration.Instance.setInMainMenu();
        showSound();
        showRemoveAds();        
        showSocial();
        // OnDestroy undoes this registration, so callbacks stop reaching this menu once it is
        // destroyed.
        BxAds.GetInstance().AddListener(this);
    }

    // Update is called once per frame
    void Update ()
    {
        leerTouch();      
        showSound();
        // The ticket is checked every frame, not only after a purchase, so a removeads purchase
        // that completes later still hides the buttons. The check is skipped while the menu has
        // handed over to another scene such as store, options or skater selection.
        if (Configuration.Instance.getScene() == eScene.mainmenu)
        {
            Market.Ticket lTicket = Market.Store.Instance.FindTicket("removeads");
            btn_removeads.SetActive(!lTicket.IsBought());
            if (lTicket.IsBought())
            {
                btn_store.transform.position = _StorePosition.position;
                btn_full.SetActive(false);
            }
        }
    }
    private void leerTouch ()
    {
        //MOVIL      
        if (Input.GetKeyDown(KeyCode.Escape) && Configuration.Instance.getScene() == eScene.mainmenu)
        {
            // Escape does not quit directly. Quitting happens in back(), which is reached from
            // onAdExitClosed.
            BxAds.GetInstance().OnExitGame();
        }
        // Only touches in the Ended phase count, so a button acts once on release. The screen
        // point's z stays 0.
        foreach (Touch touch in Input.touches)
        {
            Vector3 input = Vector3.zero;
            input.x = touch.position.x;
            input.y = touch.position.y;
            if (touch.phase == TouchPhase.Ended)
            {
                OnPointer(input);
            }          
        }
    }
    private void OnPointer(Vector3 position)
    {        
        // Every camera named "Gui Camera" is tested. The ray reaches only 20 units, so colliders
        // farther away are ignored.
        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.name == "Gui Camera")
            {
                Ray ray = camera.ScreenPointToRay(position);
                RaycastHit hit;
                hit = new RaycastHit();
                bool isHit = Physics.Raycast(ray, out hit, 20);
                if (isHit)
                {
                    GameObject hitGameObject = hit.transform.gameObject;
                    if (hitGameObject == btn_play)
                    {
                        play();
                    }
                    if (hitGameObject == btn_options)
                    {
                        showOptions();
                    }
                    if (hitGameObject == btn_sound)
                    {
                        changeSound();
                    }
                    if (hitGameObject == btn_removeads)
                    {
                        buyRemoveAds();
                    }
                    if (hitGameObject == btn_rate)
                    {
                        rate();
                    }
                    if (hitGameObject == btn_leaderboard)
                    {                        
                        showLeaderboard();                        
                    }
                    if (hitGameObject == btn_share)
                    {
                        share();
                    }
                    if (hitGameObject == btn_store)
                    {                
                        goStore();

                    }
                    if (hitGameObject == btn_tutorial)
                    {
                        playTutorial();
                    }
                    if (hitGameObject==btn_full)
                    {
                        getFull();
                    }
                }
            }
        }
     
    }
    private void getFull ()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvedex.streetskater2full");
    }
    private void back ()
    {
        Application.Quit();
    }  
    private void goStore()
    {
        Configuration.Instance.setInStore();
        _animator.Play("GoToMarket");        
        BxAds.GetInstance().HideGooglePlus();
        
    }
    private void rate()
    {
        // The literal URL is passed as the default value for the market_url property.
        BxAds.GetInstance().OnRate(BxAds.GetInstance().GetStringProperty("market_url", "https://play.google.com/store/apps/details?id=com.solvedex.streetskater2"));
    }
    private void share()
    {
        Debug.Log("share");
        BxAds.GetInstance().OnShare(Common.shareString);
    }
    private void play()
    {
        // While the tutorial has never been shown, Play sends the player to the tutorial scene.
        // After that, Play animates to skater selection.
        if (Configuration.Instance.getTutorialShowed())
        {
            _animator.Play("GoToSkaterSelection");
            Configuration.Instance.setInSkaterSelection();
            BxAds.GetInstance().HideGooglePlus();
            if (Configuration.Instance.getShowUnlockGui())
            {
                // The player's answer reaches clickUnlockAll, and only a true answer starts the
                // unlock-all purchase.
                BxAds.GetInstance().Prompt(BxAds.GetInstance().GetLanguageValue("UnlockALL_title"),
                    BxAds.GetInstance().GetLanguageValue("UnlockALL_text"), clickUnlockAll);
            }
        }
        else
        {
            playTutorial();
        }
    }
    private void playTutorial()
    {
        // The tutorial scene load is requested first. The flag is then saved so later Play presses
        // skip the tutorial.
        Application.LoadLevel("SceneTutorial");
        Configuration.Instance.setTutorialShowed();
    }
    private void showLeaderboard()
    {
        GameObject.Find("LeaderBoard").GetComponent<LeaderBoard>().showLeaderBoardScore();
    }
    private void showSocial()
    {      
        btn_rate.SetActive(BxAds.GetInstance().ShowRate());
        // The flag is set before logging in, so the leaderboard login is attempted only on the
        // first start that finds it unset.
        if (!Configuration.Instance.getLoginLeaderboardShowed())
        {
            Configuration.Instance.setLoginLeaderboardShowed();
            BxAds.GetInstance().GPGLogin();
        }
    }
    private void showRemoveAds()
    {        
        // Applies the same removeads check that Update repeats each frame, so the buttons are
        // right from the first frame.
        Market.Ticket lTicket = Market.Store.Instance.FindTicket("removeads");
        btn_removeads.SetActive(!lTicket.IsBought());
        if (lTicket.IsBought())
        {
            btn_store.transform.position = _StorePosition.position;
            btn_full.SetActive(false);
        }
    }
    private void buyRemoveAds()
    {      
        Market.Store.Instance.buyRemoveAds(buyRemoveAdsSuccess);
    }
    /// <summary>
    /// Only the remove-ads button is hidden here. Moving the store button and hiding btn_full
    /// happen on the next Update while in the main menu.
    /// </summary>
    private void buyRemoveAdsSuccess(Market.ITransaction transaction)
    {
        Debug.Log("remove ads success");
        btn_removeads.SetActive(false);
    }
    private void showOptions()
    {       
        Configuration.Instance.setInConfiguration();
        _animator.Play("GoToOptions");
        BxAds.GetInstance().HideGooglePlus();
    }
    private void changeSound()
    {
        // Configuration.changeSound flips the setting and returns the new value. Game.Instance can
        // be null in menus, so the game sound manager is only updated when a game exists. The
        // music manager is looked up by name on every call.
        bool sound = Configuration.Instance.changeSound();
        if (Game.Instance != null)
        {
            Game.Instance.getSoundManager().setEnabled(sound);
        }
        GameObject.Find("MusicManager").GetComponent<MusicManager>().setEnabled(sound);               
        showSound();
    }
    private void showSound()
    {             
        bool lGetSound = Configuration.Instance.getSound();
        // noSound is an overlay shown while sound is off.
        noSound.SetActive(!lGetSound);
    }
    private void OnDestroy()
    {
        BxAds.GetInstance().HideGooglePlus();
        BxAds.GetInstance().RemoveListener(this);
    }
    private void clickUnlockAll(bool pValue)
    {
        if (pValue)
        {
            Market.Store.Instance.buyUnlockAll(buyUnlockAllSuccess);
        }

    }
    private void buyUnlockAllSuccess(Market.ITransaction transaction)
    {
        Debug.Log("UnlockAll success");
    }

    #region IBXListener impl
    public void onAdLoadClosed()
    {
    }

    public void onAdWinClosed()
    {
    }

    public void onAdLoseClosed()
    {
    }

    /// <summary>
    /// This is the only listener callback with behaviour: closing the exit ad quits the application
    /// through back().
    /// </summary>
    public void onAdExitClosed()
    {
        back();
    }

    public void onAdRewardedClosed()
    {
    }
    #endregion
}
