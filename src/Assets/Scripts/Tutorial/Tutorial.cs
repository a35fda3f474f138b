/*
 * Runs the tutorial as a linear state machine. Awake spawns the tutorial skater, points the camera
 * at it, creates the tutorial HUD and schedules the first step; nextState then advances _state by
 * one enum value and sets up that step. A step either schedules the next one with Invoke after a
 * delay, or nearly freezes time, sets _waitControl and waits until Update sees the HUD's continue
 * flag. Along the way it spawns obstacles, coins, power-ups, a grind and a jump trick ahead of the
 * skater, and exit loads the menu scene, after which OnDestroy restores time scale and banner
 * settings.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

    /// <summary>
    /// The declaration order is the tutorial order, because nextState just adds one to the value;
    /// inserting or moving a member changes the sequence, and init must stay first at 0.
    /// </summary>
    private enum eTutorialState
    {
        init = 0,
        welcome,
        waitWelcome,
        tilt,
        waitTilt,
        dragUp,
        waitDragUp,
        desactiveDragUp,
        dragDown,
        takeCoins,
        desactiveAllInput,
        showIcons,
        takePowerUps,
        desactiveIndicadorMultiplier,
        activeIndicadorCoin,
        changeButtons,
        waitPause,
        changeCamera,
        waitChangeCamera,
        // init everything for gameplay
        dragUpToGrind,
        waitGrind,
        tiltToBalance,
        waitBalance,
        dragUpToJumpTrick,
        waitJumpTrick,
        play,
        waitPlay,
        finish,
        exit,
    }

    private eTutorialState _state;

    /// <summary>
    /// Passed to the camera controller's init together with the skater's transform.
    /// </summary>
    [SerializeField] public float StreetWidth;

    private Transform _skateboard;
    
    private PrefabsList _prefabs;

    private GuiHudTutorial _hud;

    /// <summary>
    /// Set by steps that wait for a gesture; Update clears it once the HUD reports continue.
    /// </summary>
    private bool _waitControl;

    private bool _iman;

    private SoundManager _soundmanager;

    void Awake()
    {
        _state = eTutorialState.init;
        _waitControl  = false;

        _prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
        GameObject skater = (GameObject)Instantiate(_prefabs.getSkaterTutorial());
        skater.name = "Skater";
        _skateboard = skater.transform;

        GameObject cameraObj = GameObject.Find("Main Camera");
        CameraController cameracontroller = cameraObj.GetComponent<CameraController>();
        cameracontroller.init(skater.transform, StreetWidth);

        GameObject HUD = (GameObject)Instantiate(_prefabs.getGui("GuiHudTutorial"));
        _hud = HUD.GetComponent<GuiHudTutorial>();
        _hud.setSkater(skater);

        _iman = false;

        // A short delay moves from init to welcome. Invoke calls methods by name, so renaming
        // nextState, spawnGrind, spawnJumpTrick or resetSkater breaks these calls without a
        // compile error.
        Invoke("nextState", 0.01f);

        BxAds.GetInstance().SetBannerPosition(0);
        BxAds.GetInstance().EnterGame();
    }

    void Update()
    {
        // Both flags are cleared before nextState, so one confirmation advances one step.
        if (_waitControl && _hud.getContinue())
        {
            _hud.setContinue(false);
            _waitControl = false;
            nextState();
        }
    }

    private void nextState()
    {
        _state = (eTutorialState)((int)_state + 1);
        switch(_state)
        {
            case eTutorialState.welcome:
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_1"));
                _hud.setActiveTilt(false);
                _hud.setActiveDragUp(false);
                _hud.setActiveDragDown(false);
                // Invoke delays count scaled time, which is why timed steps that follow a slowed
                // step first set timeScale back to 1.
                Invoke("nextState", 2f);
                break;
            case eTutorialState.waitWelcome:
                _hud.showText(string.Empty);
                Invoke("nextState", 1f);
                break;
            case eTutorialState.tilt:
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_2"));
                // Slows the world to 0.0001 while the tilt prompt waits for input; the following
                // wait step puts it back to 1.
                Time.timeScale = 0.0001f;
                _hud.showIndicadorTilt(true);
                _hud.setActiveTilt(true);
                _hud.setContinue(false);
                _waitControl = true;
                // The jump-variant obstacle is placed 55 units ahead of the skater on x = 0.
                spawnObstacle(true);
                break;
            case eTutorialState.waitTilt:
                _hud.showText(string.Empty);
                _hud.showIndicadorTilt(false);
                Time.timeScale = 1f;
                Invoke("nextState", 3.5f);
                break;
            case eTutorialState.dragUp:
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_3"));
                Time.timeScale = 0.0001f;
                _hud.setActiveTilt(false);
                _hud.setActiveDragUp(true);
                _hud.showIndicadorDragUp(true);
                _hud.setContinue(false);
                _waitControl = true;
                spawnObstacle(false);
                break;
            case eTutorialState.waitDragUp:
                _hud.showText(string.Empty);
                _hud.showIndicadorDragUp(false);
                Time.timeScale = 1f;
                Invoke("nextState", 2f);
                break;
            case eTutorialState.desactiveDragUp:
                _hud.setActiveDragUp(false);
                Invoke("nextState", 1f);
                break;
            case eTutorialState.dragDown:
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_4"));
                Time.timeScale = 0.0001f;
                _hud.setActiveDragUp(false);
                _hud.setActiveDragDown(true);
                _hud.showIndicadorDragDown(true);
                _hud.setContinue(false);
                _waitControl = true;
                break;
            case eTutorialState.takeCoins:
                _hud.showText(string.Empty);
                Time.timeScale = 1f;
                _hud.showIndicadorDragDown(false);
                _hud.setActiveTilt(true);
                // Lane 0 puts ten coins at x = 0 starting 25 units ahead; this step then lasts 6
                // seconds.
                spawnCoins(0, 25);
                Invoke("nextState", 6f);
                break;
            case eTutorialState.desactiveAllInput:
                _hud.setActiveTilt(false);
                _hud.setActiveDragUp(false);
                _hud.setActiveDragDown(false);
                Invoke("nextState", 0.1f);
                break;
            case eTutorialState.showIcons:
                _hud.showIcons(true);
                // timeScale is still 1 from takeCoins here, so the delay is 4 seconds.
                Invoke("nextState", 4f * Time.timeScale);
                break;
            case eTutorialState.takePowerUps:
                Time.timeScale = 1f;
                _hud.showIcons(false);
                // Two coin rows at x = -2 and x = 2, 60 units ahead, alongside the iman and
                // multiplicador power-ups.
                spawnCoins(-1, 60);
                spawnCoins(1, 60);
                spawnPowerUps();
                Invoke("nextState", 2.5f);
                break;
            case eTutorialState.desactiveIndicadorMultiplier:
                _hud.showIndicadorMultiplicador(false);
                Invoke("nextState", 0.35f);
                break;
            case eTutorialState.activeIndicadorCoin:
                setMultiplicador();
                Invoke("nextState", 3.5f);
                break;
            case eTutorialState.changeButtons:
                Time.timeScale = 0.0001f;
                _hud.showIndicadorMultiplicador(false);
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_5"));
                _hud.setIman(false);
                _hud.setActivePauseButton();
                _hud.setContinue(false);
                _waitControl = true;
                break;
            case eTutorialState.waitPause:
                _hud.showIndicadorMultiplicador(false);
                _hud.setButtons(true);
                _hud.showText(string.Empty);
                Time.timeScale = 1f;
                Invoke("nextState", 10f);
                break;
            case eTutorialState.changeCamera:
                Time.timeScale = 0.0001f;
                _hud.showIndicadorMultiplicador(false);
                _hud.showIndicadorCamera(true);
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_6"));
                _hud.setActiveCameraButton();
                _hud.setButtons(false);
                _hud.setContinue(false);
                _waitControl = true;
                break;
            case eTutorialState.waitChangeCamera:
                _hud.showText(string.Empty);
                _hud.showIndicadorCamera(false);
                Time.timeScale = 1f;
                // init everything and play tutorial
                Invoke("spawnGrind", 5f);
                Invoke("nextState", 6.1f);
                break;

            case eTutorialState.dragUpToGrind:
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_7"));
                _hud.setActiveTilt(true);
                // init to know input
                Time.timeScale = 0.0001f;
                _hud.setActiveTilt(false);
                _hud.setActiveDragUp(true);
                _hud.showIndicadorDragUp(true);
                _hud.setContinue(false);
                _waitControl = true;
                break;
            case eTutorialState.waitGrind:
                _hud.showText(string.Empty);
                _hud.showIndicadorDragUp(false);
                Time.timeScale = 1f;
                Invoke("nextState", 1.3f);
                break;
            case eTutorialState.tiltToBalance:
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_8"));
                _hud.setActiveTilt(true);
                _hud.setActiveDragUp(false);
                // init to know input
                Time.timeScale = 0.005f;
                _hud.showIndicadorTilt(true);
                _hud.setActiveTilt(true);
                _hud.setContinue(false);
                _waitControl = true;
                break;
            case eTutorialState.waitBalance:
                _hud.showText(string.Empty);
                _hud.showIndicadorTilt(false);
                Time.timeScale = 1f;
                // The jump trick appears at 5 s and the next prompt at 8 s, leaving 3 s between
                // them.
                Invoke("spawnJumpTrick", 5f);
                Invoke("nextState", 8f);
                break;
            case eTutorialState.dragUpToJumpTrick:
                _hud.setActiveDragUp(true);
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_9"));
                // init to know input
                Time.timeScale = 0.0001f;
                _hud.setActiveTilt(false);
                _hud.setActiveDragUp(true);
                _hud.showIndicadorDragUp(true);
                _hud.setContinue(false);
                _waitControl = true;
                break;
            case eTutorialState.waitJumpTrick:
                _hud.showText(string.Empty);
                _hud.showIndicadorDragUp(false);
                Time.timeScale = 1f;
                Invoke("nextState", 0.3f);
                break;
            case eTutorialState.play:
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_10"));
                _hud.setActiveTilt(true);
                _hud.setActiveDragDown(true);
                Invoke("nextState", 3f);
                // spawnObjects creates the "Objects" parent here, so it exists by the time
                // setCollision, which acts only in play and waitPlay, schedules resetSkater.
                spawnObjects();
                break;
            case eTutorialState.waitPlay:
                _hud.showText(string.Empty);
                Invoke("nextState", 10f);
                break;
            case eTutorialState.finish:
                _hud.showText(BxAds.GetInstance().GetLanguageValue("Tutorial_text_11"));
                Invoke("nextState", 5f);
                break;
            case eTutorialState.exit:
                // Loading the menu destroys this object, which triggers OnDestroy.
                Application.LoadLevel("SceneSkateparkMenu");
                break;
        }
    }

    private void spawnObjects()
    {
        // With four spawns, 150 / totalSpawns is integer division giving 37, so obstacles sit at
        // 100, 137, 174 and 211 units ahead on x = 0.
        int totalSpawns = 4;

        GameObject objectsCreated = new GameObject("Objects");
        for (int i = 0; i < totalSpawns; i++)
        {
            //spawn object
            GameObject obstacle = (GameObject)Instantiate(_prefabs.getObstacleTutorial(), new Vector3(0, 0, _skateboard.position.z + 100 + 150 / totalSpawns * i), Quaternion.identity);
            obstacle.transform.parent = objectsCreated.transform;
        }
    }

    private void spawnObstacle(bool pJump)
    {
        GameObject obstacle;

        if (pJump)
        {
            obstacle = _prefabs.getObstacleToJump();
        }
        else
        {
            obstacle = _prefabs.getObstacleToDuck();
        }
        // 55 units ahead on the line x = 0, at ground height.
        Vector3 posSpawn = new Vector3(0, 0, _skateboard.position.z + 55);
        Instantiate(obstacle, posSpawn, Quaternion.identity);
    }

    private void spawnPowerUps()
    {
        GameObject iman = _prefabs.getIman();
        Vector3 posSpawn = new Vector3(_skateboard.position.x, 1, _skateboard.position.z + 10);
        Instantiate(iman, posSpawn, Quaternion.identity);

        GameObject multiplicador = _prefabs.getMultiplicador();
        // The multiplicador goes 30 units past the iman, 40 ahead of the skater, both at the
        // skater's x and at height 1.
        posSpawn.z += 30;
        Instantiate(multiplicador, posSpawn, Quaternion.identity);
        // setIman runs as soon as the power-ups spawn, calling setImanted on the coins already
        // present without waiting for a pickup.
        setIman();
    }

    private void spawnGrind()
    {
        GameObject grind = _prefabs.getGrind();
        // Both the grind and the jump trick appear 62 units ahead at the skater's current x.
        Vector3 posSpawn = new Vector3(_skateboard.position.x, 0, _skateboard.position.z + 62);
        Instantiate(grind, posSpawn, Quaternion.identity);
    }

    private void spawnJumpTrick()
    {
        GameObject jumpTrick = _prefabs.getObstacleToJumpTrick();
        Vector3 posSpawn = new Vector3(_skateboard.position.x, 0, _skateboard.position.z + 62);
        Instantiate(jumpTrick, posSpawn, Quaternion.identity);
        // Tilt input is turned off as the jump trick appears, before the drag-up prompt.
        _hud.setActiveTilt(false);
    }

    private void spawnCoins(int posX, int despZ)
    {
        // posX is a lane index scaled by 2, so -1, 0 and 1 become x = -2, 0 and 2.
        int posIx = posX * 2;

        GameObject Coin = _prefabs.getCoin();
        // Each call makes a new parent named "Coins", so several can exist at once.
        GameObject Coins = new GameObject("Coins");
        GameObject coinSpawned;

        int totalCoinsX = 10;
        int despZTotal = 50;

        for (int i = 0; i < totalCoinsX; i++)
        {
            // Spacing is 50 * 0.5 / 10 = 2.5 units, so with despZ 25 the ten coins run from 25 to
            // 47.5 units ahead.
            Vector3 spawnCoinPos = new Vector3(posIx, 1, _skateboard.position.z + despZ + (despZTotal * 0.5f / totalCoinsX * i));
            coinSpawned = (GameObject)Instantiate(Coin, spawnCoinPos, Quaternion.identity);
            coinSpawned.GetComponent<CoinController>().init(0.25f, true, _skateboard);
            coinSpawned.transform.parent = Coins.transform;
        }
    }

    public void setIman()
    {
        _iman = true;
        // Only coins already in the scene with the "Coin" tag are updated; coins spawned later are
        // not touched here.
        foreach (GameObject coin in GameObject.FindGameObjectsWithTag("Coin"))
        {
            coin.GetComponent<CoinController>().setImanted();
        }
        _hud.setIman(true);
        _hud.showIndicadorIman(true);
    }

    public void setMultiplicador()
    {
        _hud.showIndicadorIman(false);
        _hud.showIndicadorMultiplicador(true);
        _hud.setMultiplicador();
    }

    public bool getIman()
    {
        return _iman;
    }

    public void addCoin()
    {
        _hud.addCoin();
    }

    public void setCollision()
    {
        // Collisions lead to a respawn only in play and waitPlay; earlier scripted steps ignore
        // them.
        if (_state == eTutorialState.waitPlay || _state == eTutorialState.play || _state == eTutorialState.play)
        {
            Invoke("resetSkater", 1.0f);
        }
    }

    private void resetSkater()
    {
        // Removes only obstacles under "Objects" within 10 units of the skater, then resets the
        // skater at its current z so the run continues from the same point.
        foreach (Transform obstacle in GameObject.Find("Objects").transform)
        {
            if (Vector3.Distance(_skateboard.transform.position, obstacle.position) < 10f)
            {
                Destroy(obstacle.gameObject);
            }
        }
        
        _hud.showBgRespawn();
        _skateboard.GetComponent<Skater>().reset(_skateboard.transform.position.z);
    }

    void OnDestroy()
    {
        // Time.timeScale is global and survives scene loads, so leaving while a step has time
        // slowed would otherwise carry 0.0001 into the next scene.
        Time.timeScale = 1;

        // Reverses Awake's EnterGame and banner position 0.
        BxAds.GetInstance().ExitGame();
        BxAds.GetInstance().SetBannerPosition(1);
    }

    public SoundManager getSoundManager()
    {
        return _soundmanager;
    }
}
