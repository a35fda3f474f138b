/*
 * Shows the end-of-run results (localized titles, coins, distance, trick count, score and best
 * score) and handles taps on retry, menu and leaderboard. In Start it registers as an IBXListener,
 * hides the button group and calls OnLose on the ads service; the buttons come back only when
 * onAdLoseClosed fires. Retry destroys this screen and resets the running Game, menu and Escape
 * load the menu scene, and the listener is removed in OnDestroy.
 */
using UnityEngine;

public class GuiGameOver : MonoBehaviour, IBXListener
{
    [SerializeField]
    private GameObject btn_retry;

    [SerializeField]
    private GameObject btn_menu;

    [SerializeField]
    private GameObject btn_leaderboard;

    [SerializeField]
    private TextMesh text_coins;

    [SerializeField]
    private TextMesh text_distance;

    [SerializeField]
    private TextMesh text_triks;

    [SerializeField]
    private TextMesh text_score;

    [SerializeField]
    private TextMesh text_bestscore;

    [SerializeField]
    private TextMesh text_coinsTitle;

    [SerializeField]
    private TextMesh text_distanceTitle;

    [SerializeField]
    private TextMesh text_triksTitle;

    [SerializeField]
    private TextMesh text_scoreTitle;

    [SerializeField]
    private TextMesh text_bestscoreTitle;

    // Use this for initialization
    void Start()
    {
        BxAds.GetInstance().AddListener(this);

        // The five title texts are looked up by key through the ads service rather than set in the
        // scene.
        text_coinsTitle.text = BxAds.GetInstance().GetLanguageValue("Score_text_1");
        text_distanceTitle.text = BxAds.GetInstance().GetLanguageValue("Score_text_2");
        text_triksTitle.text = BxAds.GetInstance().GetLanguageValue("Score_text_3");
        text_scoreTitle.text = BxAds.GetInstance().GetLanguageValue("Score_text_4");
        text_bestscoreTitle.text = BxAds.GetInstance().GetLanguageValue("Score_text_5");

        Configuration.Instance.setInGameOver();
        showSound();
        showScores();

        // Hidden before OnLose is called; onAdLoseClosed is the only path here that shows them
        // again.
        _buttons.SetActive(false);

        BxAds.GetInstance().OnLose(false);
    }

    void OnDestroy()
    {
        BxAds.GetInstance().RemoveListener(this);

    }



    // Update is called once per frame
    void Update()
    {
        leerTouch();
    }

    private void leerTouch()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            back();
        }

        foreach (Touch touch in Input.touches)
        {
            Vector3 touchPosition = Vector3.zero;
            touchPosition.x = touch.position.x;
            touchPosition.y = touch.position.y;

            if (touch.phase == TouchPhase.Ended)
            {
                OnPointer(touchPosition);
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
                // Same tap test as the continue screen: a finished touch is cast from the camera
                // named "Gui Camera" and only hits within 20 units count.
                bool raycast = Physics.Raycast(ray, out hit, 20.0f);
                if (raycast)
                {
                    GameObject hitObject = hit.transform.gameObject;

                    if (hitObject == btn_menu)
                    {
                        loadMainMenu();
                    }

                    if (hitObject == btn_retry)
                    {
                        restartGame();
                    }

                    if (hitObject == btn_leaderboard)
                    {
                        showLeaderboard();
                    }
                }
            }
        }
    }

    private void back()
    {
        loadMainMenu();
    }

    private void loadMainMenu()
    {
        Application.LoadLevel("SceneSkateparkMenu");
    }

    private void restartGame()
    {
        // Destroy only takes effect at the end of the frame, so Game.reset still runs while this
        // object exists.
        Destroy(gameObject);
        Game.Instance.reset();
    }

    /// <summary>
    /// Toggles the stored sound setting and applies the returned value to the game's sound manager,
    /// when a Game instance exists, and to the MusicManager found by name.
    /// </summary>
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
        bool sound = Configuration.Instance.getSound();
    }

    private void showScores()
    {
        text_coins.text = Game.Instance.getCoinsCount().ToString("n0");
        // Distance is the skater's z position truncated to an int, so 152.9 shows as 152; "n0"
        // adds group separators and no decimals.
        text_distance.text = ((int)Game.Instance.getSkater().transform.position.z).ToString("n0");
        text_triks.text = Game.Instance.getCoinsCountTricks().ToString("n0");

        int score = Game.Instance.getScore();
        text_score.text = score.ToString("n0");
        text_bestscore.text = Configuration.Instance.getBestScore().ToString("n0");
    }

    private void showOptions()
    {
        // Looks up PrefabsList by name and instantiates the options GUI in place of this screen.
        Destroy(gameObject);
        GameObject prefabslist = GameObject.Find("PrefabsList");
        Instantiate(prefabslist.GetComponent<PrefabsList>().getGui("GuiOptions"));
    }

    private void showLeaderboard()
    {
        // Relies on an object named LeaderBoard being present in the scene.
        GameObject leaderBoard = GameObject.Find("LeaderBoard");
        leaderBoard.GetComponent<LeaderBoard>().showLeaderBoardScore();
    }

    /// <summary>
    /// Container for the result buttons, hidden from Start until the lose ad closes.
    /// </summary>
    [SerializeField]
    private GameObject _buttons;
    public void onAdLoadClosed()
    {
    }

    public void onAdWinClosed()
    {
    }

    public void onAdLoseClosed()
    {
        Debug.Log("se llama el adclose");
        _buttons.SetActive(true);
    }

    public void onAdExitClosed()
    {
    }
    public void onAdRewardedClosed()
    {
    }
}
