/*
 * A scene singleton that runs one skate session. At Start it spawns the chosen skater, hooks up
 * the camera and music, loads upgrade levels from the store and resets the spawners. During play
 * it adds up coins (scaled by the multiplier), trick coins and a magnet timer, and the score also
 * adds the skater's z distance. Losing starts a 1.5 s delay before the continue screen. Continuing
 * spends keys and only clears front obstacles and resets the skater at its current z, while a full
 * reset rebuilds everything. Game over and leaving to the menu both bank coins and report the
 * score.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
	#region Properties
	
	
	#endregion
	
	#region Serialized Attributes
	
	[SerializeField] private ObjectSpawner _objectSpawner;
	[SerializeField] private StreetSpawner _streetSpawner;
	[SerializeField] private CoinSpawner _coinSpawner;
	[SerializeField] private PowerUpsSpawner _powerUpsSpawner;
	
	[SerializeField] public float StreetWidth;
	
	/// <summary>
	/// Base magnet duration in seconds. loadUpgrades adds level times increment to it once at
	/// Start; for example, level 2 with increment 3 adds 6.
	/// </summary>
	[SerializeField] private float _imanMaxTime;
	[SerializeField] private float _imanLevelIncrement;
	[SerializeField] private int _multiplierLevelIncrement;
	
	[SerializeField] private SoundManager _soundmanager;
	#endregion
	
	#region Private Attributes
	
	private PrefabsList _prefabs;
	
	private int _multiplier;
	private int _multiplierLevel;
	private int _imanlevel;
	private float _imanTimer;
	
	private float _gameOverTimer;
	private bool _gameOver;
	
	private int _coinsCount;
	
	private int _keysToContinue;
	private int _coinsStore;
	
	private int _coinsTricks;
	
	private GameObject _skater;
	
	bool _IsGuiPack;
	
	#endregion
	
	#region Static Instance
	private static Game _instance = null;
	public static Game Instance 
	{
		get 
		{
			return _instance;
		} 
	}
	#endregion
	
	#region MonoBehaviour Functions
	void Awake () 
	{
		// Keeps the first instance; any later one destroys its own GameObject.
		if (_instance == null)
		{
			_instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		_IsGuiPack = false;
		_keysToContinue = 0;
		_prefabs = GameObject.Find("PrefabsList").GetComponent<PrefabsList>();
		_skater = (GameObject)Instantiate(_prefabs.getSkater(Configuration.Instance.getSkaterType()));
		
		GameObject.Find("Main Camera").GetComponent<CameraController>().init(_skater.transform, StreetWidth);
		
		GameObject.Find("MusicManager").GetComponent<MusicManager>().setInGameMusic();
		
		// Must run before reset, because reset builds the multiplier from _multiplierLevel.
		loadUpgrades();
		
		reset();
		
		_coinsTricks = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While the packs GUI is open the countdown is held, so the continue screen does not open
		// on top of it.
		if (_gameOver && !_IsGuiPack)
		{
			if (_gameOverTimer > 0)
			{
				_gameOverTimer -= Time.deltaTime;
			}
			else
			{
				showEndGame();
				_gameOver = false;
			}
		}
		
		// Counts down toward zero and may end slightly negative, which getIman treats as off.
		if (_imanTimer > 0)
		{
			_imanTimer -= Time.deltaTime;
		}
	}
	
	#endregion
	
	public void reset()
	{
		reset(false);
	}
	
	public void reset(bool pContinue)
	{
		_gameOverTimer = 0f;
		_gameOver = false;
		
		if (!pContinue)
		{
			_skater.GetComponent<Skater>().reset(0f);	
			
			// For example, upgrade level 2 with an increment of 2 gives a starting multiplier of
			// 5.
			_multiplier = 1 + (_multiplierLevel * _multiplierLevelIncrement);
			_imanTimer =  0f;
			_coinsCount =  0;	
			_keysToContinue = 0;
			// Snapshot of the stored coin stock. HUD totals add this run's coins to it without
			// writing to the store.
			_coinsStore =(int)Market.Store.Instance.FindCoin().Stock;
			
			_streetSpawner.reset();
	
			_coinSpawner.reset();
			_powerUpsSpawner.reset();
			
			_objectSpawner.reset();
			
			_coinsTricks = 0;
		}
		else
		{
			_objectSpawner.deleteFrontObstacles();	
			
			// Continuing restarts the skater at its current z, so distance already covered still
			// counts toward the score.
			_skater.GetComponent<Skater>().reset(_skater.transform.position.z);	
		}
		
		_IsGuiPack = false;
			
		setInGame(true);
	}
	
	public GameObject getSkater()
	{
		return _skater;
	}
	
	public void addCoin()
	{
		// Each pickup is worth the current multiplier, so three coins at multiplier 2 add 6.
		_coinsCount += _multiplier;
		
		_soundmanager.playCoin();
	}
	
	public void setPowerUp(string pTag)
	{
		if (pTag == "Multiplicador")
		{
			_multiplier ++;
		}
		else if (pTag == "Iman")
		{
			// Magnet pickups add time to the timer rather than restarting it.
			_imanTimer += _imanMaxTime;
		}
		
		_soundmanager.playPowerup();
	}
	
	public int getMultiplier()
	{
		return _multiplier;
	}
	
	public bool getIman()
	{
		if ( _imanTimer > 0)
		{
			return true;
		}
		return false;
	}
	
	public float getImanTimer()
	{
		return _imanTimer;
	}

	public int getCoinsCount()
	{
		return _coinsCount;
	}
	
	public int getCoinsCountTricks()
	{
		return _coinsTricks;
	}
	
	public int getScore()
	{
		// Coins plus the whole units of z distance plus trick coins. For example, 40 coins,
		// z=512.7 and 10 trick coins give 562.
		return _coinsCount + (int)_skater.transform.position.z + _coinsTricks;
	}
	
	public int getTotalsCoins()
	{
		return _coinsCount + _coinsTricks;	
	}
	
	public int getTotalScore()
	{
		return _coinsCount + _coinsStore;
	}
	
	public int getTotalScoreLabelHUD()
	{
		return _coinsCount + _coinsStore;
	}
	
	public int getkeysToContinue()
	{
		// Adds one on every call, up to 350, so the key cost grows each time this getter is
		// queried. getkeysToBuy reads the cost without changing it.
		if (_keysToContinue < 350)		
		{
			_keysToContinue+=1;
		}
		return _keysToContinue;
	}
	
	public int getkeysToBuy()
	{
		return _keysToContinue;
	}

	private void savePlayerData()
	{
		Market.Store.Instance.GiveCoins(getTotalsCoins());
		
		int score = getScore();
		//guardar
		Configuration.Instance.reportScore( score );
		
		//LeaderBoard
		GameObject cLeaderBoard = GameObject.Find("LeaderBoard");
		cLeaderBoard.GetComponent<LeaderBoard>().reportScore(score);
	}
	
	public void setInPause()
	{
		Time.timeScale = 0f;
		Instantiate(_prefabs.getGui("GuiOptions"));
		
		BxAds.GetInstance().SetBannerPosition(1);
		BxAds.GetInstance().ExitGame(); //Cuando está en pausa -->
	}
	
	
	public void setContinue()
	{
		// Without enough keys, the lost state is cleared and the packs GUI opens, and _IsGuiPack
		// holds the countdown until the next reset.
		bool enoughKeys = Market.Store.Instance.getKeysQuantity() >= _keysToContinue;
		if (enoughKeys)
		{
			Market.Store.Instance.SubtractKeys(_keysToContinue);
			reset(true);
		}
		else
		{
			_gameOver = false;
			_IsGuiPack = true;
			Instantiate(_prefabs.getGui("GuiPacks"));
		}
	}
	
	public void setRestart()
	{
		// Spends the current key cost and continues from the current position, as a successful
		// setContinue does.
		Market.Store.Instance.SubtractKeys(_keysToContinue);
		//Restarts the Game
		reset(true);
	}
	
	public void setInGame()
	{
		Time.timeScale = 1f;
		Instantiate(_prefabs.getGui("GuiHud"));

		BxAds.GetInstance().SetBannerPosition(0);
		BxAds.GetInstance().EnterGame(); //Se ha comenzado a jugar -->
	}
	
	/// <summary>
	/// reset calls this overload, so every reset or continue shows the HUD with a countdown.
	/// </summary>
	public void setInGame(bool pCountDown)
	{
		Time.timeScale = 1f;
		GameObject hud = (GameObject)Instantiate(_prefabs.getGui("GuiHud"));
		hud.GetComponent<GuiHud>().setCountDown();	

		BxAds.GetInstance().SetBannerPosition(0);
		BxAds.GetInstance().EnterGame(); //Se ha comenzado a jugar -->
	}
	
	
	public void setGameLose()
	{
		// A second call while the loss delay is already running does nothing.
		if (!_gameOver)
		{
			_gameOver = true;
			_gameOverTimer = 1.5f;

			Destroy(GameObject.FindGameObjectWithTag("GuiHud"));

			BxAds.GetInstance().SetBannerPosition(1);
			BxAds.GetInstance().ExitGame(); //Ha perdido -->
		}
	}
	
	private void showEndGame()
	{
		Instantiate(_prefabs.getGui("GuiContinue"));
	}

	public void setGameOver()
	{
		Destroy(GameObject.FindGameObjectWithTag("GuiHud"));
		
		// Banks coins into the store and reports the score before the game-over GUI appears.
		savePlayerData();
		
		Instantiate(_prefabs.getGui("GuiGameOver"));
	}
	
	public void setMainMenu()
	{
		Time.timeScale = 1;
		BxAds.GetInstance().SetBannerPosition(1);
		BxAds.GetInstance().ExitGame(); //Salió -->
		savePlayerData();
		
		Application.LoadLevel("SceneSkateparkMenu");
	}
	
	public SoundManager getSoundManager()
	{
		return _soundmanager;
	}
	
	private void loadUpgrades()
	{
		_multiplierLevel = (int)Market.Store.Instance.FindPowerUpUpgradeTicket("multiplicador").Quantity;
		_imanlevel =  (int)Market.Store.Instance.FindPowerUpUpgradeTicket("iman").Quantity;
		_imanMaxTime += _imanlevel * _imanLevelIncrement;
	}
	
	public PrefabsList getPrefabs()
	{
	
		return _prefabs;
	}
	
	void OnDestroy() 
	{
		GameObject mm = GameObject.Find("MusicManager");
		
		if (mm != null)
		{
			// Brings back the menu music when the session object is destroyed, if the music
			// manager still exists.
			mm.GetComponent<MusicManager>().setMenuMusic();
		}
		
	}
	
	public void setCoinTrick(float coins)
	{
		_coinsTricks += (int)coins;	
	}
	
	
}
