/*
 * Runs the skater selection screen. It shows the current skater as a live model with its name,
 * stat stars, price or lock, plus the player's coin balance. From here the player can cycle
 * skaters, buy one, open the store or go on to board selection. The chosen skater type and its
 * board type are saved in Configuration as they change. createSkater rebuilds the model and all
 * per-skater UI from the prefab table and the store ticket. Screen changes play animations on the
 * Animator and set the Configuration scene, which the per-frame refresh and the Escape check test.
 */
using UnityEngine;

public class GuiSkaterSelection : MonoBehaviour
{
    [SerializeField]
    GameObject btn_sound;
    [SerializeField]
    GameObject btn_back;
    [SerializeField]
    GameObject btn_next;
    [SerializeField]
    GameObject btn_post;
    [SerializeField]
    GameObject btn_prev;
    [SerializeField]
    GameObject btn_buy;
    [SerializeField]
    GameObject btn_store;
    [SerializeField]
    GameObject noSound;
    [SerializeField]
    TextMesh _coins;
    [SerializeField]
    TextMesh _nombre;
    [SerializeField]
    TextMesh _nombre2;
    [SerializeField]
    GameObject _candado;
    [SerializeField]
    GameObject _candadoBloqueado;
    [SerializeField]
    GameObject _starsSpeed;
    [SerializeField]
    GameObject _starsTechnique;
    [SerializeField]
    GameObject _starsHangtime;
    [SerializeField]
    GameObject _starsBalance;
    [SerializeField]
    TextMesh _valor;
    [SerializeField]
    Animator _animator;
    /// <summary>
    /// Start overwrites this with FindObjectOfType, so the scene's table selection component is
    /// used whatever was assigned here.
    /// </summary>
    [SerializeField]
    GuiTableSelection _GuiTable;

    /// <summary>
    /// _skater holds the current preview instance, replaced by each createSkater. _skaterType is
    /// the selected type and is saved to Configuration on each change.
    /// </summary>
    private GameObject _skater;
    private PrefabsList _prefabs;
    private eSkaterType _skaterType;

    // Use this for initialization
    void Start()
    {
        showSound();
        // _skaterType and _prefabs must be set before createSkater runs, because it uses both.
        _skaterType = Configuration.Instance.getSkaterType();
        _prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
        _GuiTable = FindObjectOfType<GuiTableSelection>();
        showCoins();
        createSkater();
    }

    // Update is called once per frame
    void Update()
    {
        leerTouch();
        // Coins and the sound overlay refresh only while this screen is the active scene.
        if (Configuration.Instance.getScene() == eScene.skaterselection)
        {
            showCoins();

            showSound();
        }
        // Every frame the preview is pinned to this fixed position and rotation. This overrides
        // the spawn point and the y rotation of 90 that createSkater sets.
        _skater.transform.position = new Vector3(45.19187f, 10.12871f, -56.58977f);
            Vector3 _RotateSkater = _skater.transform.eulerAngles;
            _RotateSkater.x = 2.204272f;
        _RotateSkater.y = 336.6091f;
        _RotateSkater.z = 3.211172f;
            _skater.transform.eulerAngles= _RotateSkater;            
        
        
  
    }
    private void leerTouch()
    {
        //MOVIL
        if (Input.GetKeyDown(KeyCode.Escape) && Configuration.Instance.getScene() == eScene.skaterselection)
        {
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
                bool isHit = Physics.Raycast(ray, out hit, 20);
                if (isHit)
                {
                    GameObject hitGameObject = hit.transform.gameObject;
                    if (hitGameObject == btn_back)
                    {
                        back();
                    }
                    if (hitGameObject == btn_next)
                    {
                        next();
                    }
                    if (hitGameObject == btn_sound)
                    {
                        changeSound();

                    }
                    if (hitGameObject==btn_prev)
                    {
                        changeSkater(false);
                    }
                    if (hitGameObject==btn_post)
                    {
                        changeSkater(true);
                    }
                    if (hitGameObject == btn_buy)
                    {
                        buySkater();
                    }
                    if (hitGameObject == btn_store)
                    {                        
                        goStore();                      
                    }
                }
            }
        }
    }
    private void back()
    {        
        _animator.Play("GoToMainMenu");
        // The scene switch to main menu waits one second. Until then, the coin refresh and this
        // screen's Escape check keep running. Invoke finds the method by name, so the string must
        // match setinmainmenu.
        Invoke("setinmainmenu",1);       
    }
    private void setinmainmenu()
    {
        Configuration.Instance.setInMainMenu();
    }  
    private void next()
    {        
        Debug.Log(Configuration.Instance.getSkaterType());
        // For skater6, the board type is saved and the board table starts on Hoverboard0. For
        // other skaters, a Hoverboard0 to Hoverboard5 choice left in Configuration is reset to
        // skate0 on the table.
        if (Configuration.Instance.getSkaterType()==eSkaterType.skater6)
        {
            Skater lSkaterScript = _skater.GetComponent<Skater>();
            eBoardType lBoardtype = lSkaterScript.getBoardType();
            Configuration.Instance.setBoardType(lBoardtype);
            _GuiTable.setSkateboardType(eSkateboardType.Hoverboard0);
        }
        else if (Configuration.Instance.getSkateboardType()==eSkateboardType.Hoverboard0 ||
            Configuration.Instance.getSkateboardType() == eSkateboardType.Hoverboard1 ||
            Configuration.Instance.getSkateboardType() == eSkateboardType.Hoverboard2 ||
            Configuration.Instance.getSkateboardType() == eSkateboardType.Hoverboard3 ||
            Configuration.Instance.getSkateboardType() == eSkateboardType.Hoverboard4 ||
            Configuration.Instance.getSkateboardType() == eSkateboardType.Hoverboard5)
        {
            Skater lSkaterScript = _skater.GetComponent<Skater>();
            eBoardType lBoardtype = lSkaterScript.getBoardType();
            Configuration.Instance.setBoardType(lBoardtype);
            _GuiTable.setSkateboardType(eSkateboardType.skate0);

        }
        Configuration.Instance.setInTableSelection();
        _animator.Play("GoToTableSelection");
        // The optional full-version prompt appears after the move to table selection.
        // clickDownloadFull opens the link only on a true answer.
        if (Configuration.Instance.getShowFullOffer())
        {
            BxAds.GetInstance().Prompt(BxAds.GetInstance().GetLanguageValue("premium_title"),
                BxAds.GetInstance().GetLanguageValue("premium_text"), clickDownloadFull);
        }
    }
    private void clickDownloadFull(bool pValue)
    {
        if (pValue)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvedex.streetskater2full");
        }
       
    }
    private void goStore()
    {
        // The scene is set to store before the animation, which also stops this screen's per-frame
        // coin and sound refresh.
        Configuration.Instance.setInStore();
        Debug.Log("Go To Store");
        _animator.Play("GoToMarketFromSkaterSelection");
    }
    private void play()
    {
        Application.LoadLevel("SceneIngame");      
    }
    private void showOptions()
    {
        Destroy(this.gameObject);
        Instantiate(GameObject.Find("PrefabsList").GetComponent<PrefabsList>().getGui("GuiOptions"));
    }
    private void showCoins()
    {     
        // "n0" prints the whole stock with group separators and no decimals. For example, a stock
        // of 12500 shows as "12,500" under an English culture.
        _coins.text=Market.Store.Instance.FindCoin().Stock.ToString("n0");
    }    
    private void changeSound()
    {        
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
        noSound.SetActive(!lGetSound);
    }
    private void buySkater()
    {        
        Market.TicketSkater ticket = Market.Store.Instance.FindSkaterTicket(_skaterType);
        // Owned skaters are left alone. After a purchase call, the coins are redrawn and the
        // preview is rebuilt. createSkater re-reads the ticket to decide the lock and price.
        if (!ticket.IsBought())
        {
            Market.Store.Instance.buySkater(ticket);
            showCoins();
            createSkater();
        }
        
    }
    private void changeSkater(bool pNext)
    {
        // Steps through the skater enum by integer value from skater0 to skaterBlocked inclusive,
        // wrapping at both ends. Next on skaterBlocked gives skater0; previous on skater0 gives
        // skaterBlocked.
        Destroy(_skater);
        if (pNext)
        {
            if (_skaterType < eSkaterType.skaterBlocked)
            {
                _skaterType = _skaterType + 1;                
            }
            else
            {
                _skaterType = eSkaterType.skater0;
            }
        }
        else
        {
            if (_skaterType > eSkaterType.skater0)
            {
                _skaterType = _skaterType -1;              
            }
            else
            {
                _skaterType = eSkaterType.skaterBlocked;
            }
        }
        // The type is saved before rebuilding, so Configuration holds the shown skater.
        Configuration.Instance.setSkaterType(_skaterType);
        createSkater();
    }
    private void createSkater()
    {
        Destroy(_skater);

        // The new instance spawns at a fixed point with scale 3. Update then repositions it every
        // frame.
        _skater =  Instantiate(_prefabs.getSkater(_skaterType), new Vector3(43.81917f, 10.05918f, -58.29116f), Quaternion.identity) as GameObject;
        _skater.transform.localScale = new Vector3(3, 3, 3);
        Skater lSkaterScript = _skater.GetComponent<Skater>();
        // Ragdoll is switched off and the idle animation started before the Skater script is
        // disabled, so the script's own per-frame code does not run on the preview.
        lSkaterScript.DesactiveRagdoll(true);
        lSkaterScript.playIdleSelect();
        eBoardType lBoardtype =lSkaterScript.getBoardType();
        // The previewed skater's board type is stored, so moving on with Next carries it into
        // board selection.
        Configuration.Instance.setBoardType(lBoardtype);
        _nombre.text =lSkaterScript._nombre;
        _nombre2.text = lSkaterScript._nombre2;
        lSkaterScript.enabled = false;
        _starsSpeed.GetComponent<StarsHandler>().ChangeStars(lSkaterScript.getSpeedStars());
        _starsTechnique.GetComponent<StarsHandler>().ChangeStars(lSkaterScript.getTechniqueStars());
        _starsHangtime.GetComponent<StarsHandler>().ChangeStars(lSkaterScript.getHangTimeStars());
        _starsBalance.GetComponent<StarsHandler>().ChangeStars(lSkaterScript.getBalanceStars());
        Vector3 vector = _skater.transform.eulerAngles;
        vector.y = 90f;
        _skater.transform.eulerAngles=vector;        
        Market.TicketSkater lTicket = Market.Store.Instance.FindSkaterTicket(_skaterType);
        // skaterBlocked shows the blocked padlock and hides Next. Any other skater shows Next only
        // when its ticket is bought; otherwise it shows the padlock and price. As a result, Next
        // is only offered for owned skaters.
        if (_skaterType == eSkaterType.skaterBlocked)
        {
            _candado.SetActive(false);
            _candadoBloqueado.SetActive(true);
            btn_next.SetActive(false);
        }
        else
        {
            btn_next.SetActive(true);
            _candadoBloqueado.SetActive(false);
            if (lTicket.IsBought())
            {
                _candado.SetActive(false);
                btn_next.SetActive(true);
            }
            else
            {
                _candado.SetActive(true);
                _valor.text = lTicket.getPrice.ToString("n0");
                btn_next.SetActive(false);
            }
        }
    }
}
