/*
 * Drives the continue screen after a loss: it shows the key cost, total score and keys owned, then
 * waits for a tap on yes, no or the rewarded-ad button, or for the CountDownContinue to run out.
 * Yes spends keys and resets the game or, when keys are short, opens the pack offer and hides this
 * screen; no, Escape and an expired countdown end the game. It registers as an IBXListener in
 * Start and unregisters in OnDestroy, and a closed rewarded ad resets the game without spending
 * keys.
 */
using UnityEngine;

public class GuiContinue : MonoBehaviour, IBXListener 
{
    [SerializeField]
    private GameObject btn_yes;

    [SerializeField]
    private GameObject btn_no;

    [SerializeField]
    private TextMesh text_keys;

    [SerializeField]
    private TextMesh text_coins;

    [SerializeField]
    private TextMesh textCoinsTotal;

    [SerializeField]
    private GameObject _btnShowRewarded;

    private int _keysToContinue;

    [SerializeField]
    private PrefabsList _prefabs;

    [SerializeField]
    private CountDownContinue _countdown;

    private bool inRewardedAds;

	void Start () 
    {
        BxAds.GetInstance().AddListener(this);

        if (BxAds.GetInstance().IsRewardedAdAvailableToShow())
        {
            _btnShowRewarded.SetActive(true);
        }
        else
        {
            // With no rewarded ad on offer its button is hidden and yes is moved to x = 0, keeping
            // its y and z.
            btn_yes.transform.localPosition = new Vector3(0, btn_yes.transform.localPosition.y, btn_yes.transform.localPosition.z);
            _btnShowRewarded.SetActive(false);
        }

        _keysToContinue = Game.Instance.getkeysToContinue();

        text_coins.text = _keysToContinue.ToString();
        textCoinsTotal.text = Game.Instance.getTotalScore().ToString();
        text_keys.text = Market.Store.Instance.FindKey().Quantity.ToString("n0");
	}

    void OnDestroy()
    {
        BxAds.GetInstance().RemoveListener(this);

    }

	void Update () {
        leerTouch();

        // While a rewarded ad is showing, an expired countdown must not end the game, because
        // onAdRewardedClosed resets it instead.
        if (!inRewardedAds && _countdown.getFinish())
        {
            setGameOver();
        }
	}

    private void leerTouch()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            setGameOver();
        }

        foreach (Touch touch in Input.touches)
        {
            Vector3 touchPosition = Vector3.zero;
            touchPosition.x = touch.position.x;
            touchPosition.y = touch.position.y;

            // Only a finished touch counts as a tap, so a held finger fires once.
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
                // Only colliders within 20 units of the GUI camera along the ray are hit.
                bool raycast = Physics.Raycast(ray, out hit, 20.0f);
                if (raycast)
                {
                    GameObject hitObject = hit.transform.gameObject;

                    if (hitObject == btn_no)
                    {
                        setGameOver();
                    }

                    if (hitObject == btn_yes)
                    {
                        setIngame();
                    }

                    if (hitObject == _btnShowRewarded)
                    {
                        inRewardedAds = true;
                        BxAds.GetInstance().ShowRewardedAd();
                    }
                }
            }
        }
    }

    private void setIngame()
    {
        // Example: with 5 keys owned and a cost of 3, the keys drop to 2 and the game restarts;
        // with 2 owned, the pack offer opens instead.
        bool enoughKeys = Market.Store.Instance.getKeysQuantity() >= _keysToContinue;
        if (enoughKeys)
        {
            Market.Store.Instance.SubtractKeys(_keysToContinue);
            Game.Instance.reset(true);
            Destroy(gameObject);
        }
        else
        {
            GameObject packOffer = (GameObject)Instantiate(_prefabs.getGui("GuiPacks"));
            packOffer.GetComponent<PackOffer>().setGuiContinue(gameObject);

            // Deactivating rather than destroying keeps this screen alive for the pack offer,
            // which receives it through setGuiContinue; while inactive it gets no Update calls.
            gameObject.SetActive(false);
        }
    }

    private void setGameOver()
    {
        Game.Instance.setGameOver();
        Destroy(gameObject);
    }

    public void onAdLoadClosed()
    {
    }

    public void onAdWinClosed()
    {
    }

    public void onAdLoseClosed()
    {
    }

    public void onAdExitClosed()
    {
    }

    public void onAdRewardedClosed()
    {
        Game.Instance.reset(true);
        Destroy(gameObject);
    }
}
