/*
 * Runs the options panel, which is reachable from the main menu or during play. Each frame it
 * reads touches and Escape, raycasts finished touches from the GUI camera, and routes button hits
 * to handlers. Input mode, sound and language choices are written to Configuration or BxAds, then
 * shown by toggling tick and overlay objects. How the panel exits depends on the scene stored in
 * Configuration. From a game it destroys itself and resumes play or shows game over; from the main
 * menu it plays a camera animation back.
 */
using UnityEngine;

public class GuiOptions : MonoBehaviour {

    [SerializeField]
    GameObject btn_back;
    [SerializeField]
    GameObject btn_menu;    
    [SerializeField]
    GameObject btn_sound;
    [SerializeField]
    GameObject btn_inputGestures;
    [SerializeField]
    GameObject btn_inputButtons;
    [SerializeField]
    GameObject btn_privacyPolicy;

    [SerializeField]
    GameObject ok_buttons;
    [SerializeField]
    GameObject ok_gestures;
    [SerializeField]
    GameObject ok_English;
    [SerializeField]
    GameObject ok_Español;

    [SerializeField]
    GameObject noSound;
    /// <summary>
    /// Not serialized: Start takes it from the object named "Cameras", so that object must exist
    /// when the panel starts.
    /// </summary>
    private Animator _animator;

    // Use this for initialization
    void Start ()
    {
        showInput();
        showSound();
        _animator = GameObject.Find("Cameras").GetComponent<Animator>();
        // Outside a game the menu button is hidden, and the back button is centred at local x 0,
        // keeping its height.
        if (Configuration.Instance.getScene() != eScene.ingame)
        {
            btn_menu.SetActive(false);
            btn_back.transform.localPosition = new Vector3(0, btn_back.transform.localPosition.y, 0);
        }

    }

    // Update is called once per frame
    void Update ()
    {
        leerTouch();
        showSound();
    }
    private void leerTouch()
    {
        //MOVIL
        if (Input.GetKeyDown(KeyCode.Escape))
        {            
            // Unlike the other screens, Escape here is not gated on the scene. back() itself does
            // nothing for scenes it does not handle.
            back();
        }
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
        foreach (Camera camera in Camera.allCameras)
        {
            if (camera.name == "Gui Camera")
            {
                Ray ray = camera.ScreenPointToRay(position);
                RaycastHit hit;
                hit = new RaycastHit();
                // Uses the same 20-unit ray limit as the other menus.
                bool isHit = Physics.Raycast(ray, out hit, 20);
                if (isHit)
                {
                    GameObject hitGameObject = hit.transform.gameObject;
                    if (hitGameObject == btn_back)
                    {
                        back();
                    }
                    if (hitGameObject == btn_menu)
                    {
                        goMenu();
                    }
                    if (hitGameObject == btn_inputButtons)
                    {
                        changeInput(eInputMode.buttons);
                    }
                    if (hitGameObject == btn_inputGestures)
                    {
                        changeInput(eInputMode.gestures);
                    }
                    if (hitGameObject == btn_sound)
                    {
                        changeSound();

                    }
                    if (hitGameObject==btn_privacyPolicy)
                    {
                        Application.OpenURL("https://sites.google.com/view/dravetra/privacy-policy");
                    }
                    if (hitGameObject==ok_English)
                    {
                        // The selectors are collected and the language is set before each selector
                        // refreshes its sprite. Because of this order, the sprites pick up the new
                        // language rather than the old one.
                        ButtonLenguageSelector[] botones = FindObjectsOfType<ButtonLenguageSelector>();
                        BxAds.GetInstance().SetApplicationLanguage("en");
                        for (int i = 0; i < botones.Length; i++)
                        {
                            botones[i].changeSpriteLenguage();
                        }
                    }
                    if (hitGameObject==ok_Español)
                    {
                        ButtonLenguageSelector[] botones = FindObjectsOfType<ButtonLenguageSelector>();
                        BxAds.GetInstance().SetApplicationLanguage("es");
                        for (int i = 0; i < botones.Length; i++)
                        {
                            botones[i].changeSpriteLenguage();
                        }
                    }
                }
            }
        }
    }
    private void goMenu()
    {
        // This button is only visible in a game, since Start hides it elsewhere. Game.Instance is
        // used here without a null check.
        Game.Instance.setMainMenu();        
    }
    private void back()
    {
        // Each handled scene picks one exit: ingame resumes, gameover shows the game-over GUI,
        // configuration returns to the main menu. Any other scene makes Back do nothing.
        eScene lScene = Configuration.Instance.getScene();
        if (lScene == eScene.ingame)
        {            
            // Resuming destroys this panel before Game is told to return to play.
            setIngame();
        }
        if (lScene == eScene.gameover)
        {          
            showGameOver();
        }
        if (lScene == eScene.configuration)
        {
            // Setting the main menu scene lets GuiMainMenu's per-frame store check and Escape
            // handling act again.
            Configuration.Instance.setInMainMenu();
            _animator.Play("BackToMainMenuFromOptions");
            Configuration.Instance.setInMainMenu();            
            
        }
    }
    private void showSkaterselection()
    {
        Destroy(this.gameObject);
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiSkaterSelection"));      
    }
    /// <summary>
    /// Replaces this panel with a new GuiGameOver instance taken from the PrefabsList prefab table.
    /// </summary>
    private void showGameOver()
    {
        Destroy(this.gameObject);
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiGameOver"));
    }
    private void showGuiMainMenu()
    {
        Destroy(this.gameObject);
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiMainMenu"));     
    }
    private void setIngame()
    {
        Destroy(this.gameObject);
        Game.Instance.setInGame();
    }
    private void restartGame()
    {
        Destroy(this.gameObject);
        Game.Instance.reset();
    }
    private void changeInput(eInputMode pMode )
    {
        // The input mode is saved first, then showInput moves the tick to match it.
        Configuration.Instance.setInputMode(pMode);
        showInput();     
    }
    private void showInput()
    {
        eInputMode mInputMode = Configuration.Instance.getInputMode();
        // One tick is lit for buttons or gestures. Any other mode lights neither.
        ok_buttons.SetActive(mInputMode == eInputMode.buttons);
        ok_gestures.SetActive(mInputMode== eInputMode.gestures);
    }   
    private void changeSound()
    {
        // Configuration.changeSound flips the setting and returns the new value. The in-game sound
        // manager is updated only when a Game exists, and the music manager is found by name each
        // time.
        bool sound = Configuration.Instance.changeSound();

        if (Game.Instance!=null)
        {
            Game.Instance.getSoundManager().setEnabled( sound);
        }
        GameObject.Find("MusicManager").GetComponent<MusicManager>().setEnabled(sound);
        showSound();
    }
    private void showSound()
    {      
        bool lGetSound = Configuration.Instance.getSound();
        noSound.SetActive(!lGetSound);
    }
 
}
