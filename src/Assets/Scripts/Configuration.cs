/*
 * A lazily created singleton that reads and writes player settings and progress through
 * PlayerPrefs, each under its own key, with a default returned when the key is absent. It also
 * holds the current scene, in memory only. It decides when to show the unlock and full-game offers
 * by checking Store tickets and BxAds int properties and by advancing counters stored in
 * PlayerPrefs. resetGame wipes every PlayerPrefs key and then resets the store.
 */
using UnityEngine;
using Market;

public class Configuration
{
	/// <summary>
	/// Set to true once the full-game offer has been shown. It blocks further offers and counter
	/// increments for the rest of the process, and nothing here clears it.
	/// </summary>
	private bool _isNoSpawn;
	private static Configuration g_instance = null;
	
	public static Configuration Instance
	{
		get 
		{
			if (g_instance == null)
			{
				g_instance = new Configuration();
			}
			return g_instance;
		}
	}
	
	private eScene _scene;
	
	//**************** Resetea el Juego
	public void resetGame()
	{
		Debug.LogError("********************   RESET GAME   ********************");
		PlayerPrefs.DeleteAll();	
		Market.Store.Instance.resetStore();
	}

	//**************** Controls Configuration
	public eInputMode getInputMode()
	{
		// Falls back to enum value 1 when no mode has been saved.
		return (eInputMode)PlayerPrefs.GetInt("InputMode", 1);
	}
	
	public void setInputMode(eInputMode pMode)
	{
		PlayerPrefs.SetInt("InputMode", (int)pMode);
	}

	//**************** Skater Configuration
	public eSkaterType getSkaterType()
	{
		return (eSkaterType)PlayerPrefs.GetInt("SkaterType", 0);
	}
	
	public eSkateboardType getSkateboardType()
	{
		return (eSkateboardType)PlayerPrefs.GetInt("SkateboardType", 0);
	}
	
	public eBoardType getBoardType()
	{
		return (eBoardType)PlayerPrefs.GetInt("BoardType", 0);
	}
	
	public void setSkaterType(eSkaterType pType)
	{
		PlayerPrefs.SetInt("SkaterType", (int)pType);
	}
	
	public void setBoardType(eBoardType pType)
	{
		PlayerPrefs.SetInt("BoardType", (int)pType);
	}

	public void setSkateboardType(eSkateboardType pType)
	{
		PlayerPrefs.SetInt("SkateboardType", (int)pType);
	}

	//**************** camara Configuration
	public int getCamara()
	{
		return PlayerPrefs.GetInt("Camara", 3);
	}
	
	public void setCamara(int pType)
	{
		PlayerPrefs.SetInt("Camara", pType);
	}
	
	
	//**************** Options
	//inputSelection

	public void setInputSelectionShowed()
	{
		PlayerPrefs.SetInt("InputSelection", 1);
	}
	
	public bool getInputSelectionShowed()
	{
		// No default is passed, so a missing key reads as 0 and the flag stays false until the
		// setter runs. The other "Showed" flags work the same way.
		return PlayerPrefs.GetInt("InputSelection") == 1;
	}
	
	//sound
	public bool changeSound()
	{
		// Toggles and saves in one step, then returns the new value so the caller can apply it,
		// for example through SoundManager.setEnabled.
		bool s = !getSound();
		
		PlayerPrefs.SetInt("Sound", s ? 1:0);
		
		return s;
	}

	public bool getSound()
	{
		return PlayerPrefs.GetInt("Sound", 1) == 1;
	}
	
	//Mostrar opciones de Social
	public bool getLoginLeaderboardShowed()
	{
		return PlayerPrefs.GetInt("LoginLeaderboardShowed") == 1;
	}
	
	public  void setLoginLeaderboardShowed()
	{
		PlayerPrefs.SetInt("LoginLeaderboardShowed", 1);
	}
	
	//Tutorial
	public bool getTutorialShowed()
	{
		return PlayerPrefs.GetInt("TutorialShowed") == 1;
	}
	
	public void setTutorialShowed()
	{
		PlayerPrefs.SetInt("TutorialShowed", 1);
	}

	public int getBestScore()
	{
		return PlayerPrefs.GetInt("BestScore", 0);
	}

	public void reportScore(int pScore)
	{
		// Only raises the stored best; an equal or lower score leaves it unchanged.
		if (PlayerPrefs.GetInt("BestScore", 0) < pScore)
		{
			PlayerPrefs.SetInt("BestScore", pScore);
		}
	}
	
	public void setInMainMenu()
	{
		_scene = eScene.mainmenu;
	}
	
	public void setInGameOver()
	{
		_scene = eScene.gameover;
	}
	
	public void setInGame()
	{
		_scene = eScene.ingame;
	}
	
	public void setIntutorial()
	{
		_scene = eScene.tutorial;
	}
	
	public void setInSkaterSelection()
	{
		_scene = eScene.skaterselection;
	}
	
	public void setInStore()
	{
		_scene = eScene.store;
	}
	
	public void setInConfiguration()
	{
		_scene = eScene.configuration;
	}
	
	public void setInTableSelection()
	{
		_scene = eScene.tableselection;
	}
	
	public eScene getScene()
	{
		return _scene;
	}
	
	public bool getShowUnlockGui()
	{
		bool mostrar = false;
		
		// Only players holding neither ticket see the offer. The counter starts at 1. Until the
		// first showing, the offer fires when the counter equals unlock_all_initial_show. After
		// that, it fires whenever the counter is a multiple of unlock_all_repeat_show. A showing
		// sets i to 0, and i+1 is stored. With defaults 2 and 3, the offer shows on calls 2, 5, 8
		// and so on.
		if (Market.Store.Instance.FindTicket("unlockall").Quantity == 0 && Market.Store.Instance.FindTicket("removeads").Quantity == 0)
		{
			int i = PlayerPrefs.GetInt("UnlockGuiCount", 1);
			
			if (PlayerPrefs.GetInt("UnlockGuiInitialShowed",0) == 0)
			{
				if (i == BxAds.GetInstance().GetIntProperty("unlock_all_initial_show",2))
				{
					mostrar = true;
					i = 0;
					PlayerPrefs.SetInt("UnlockGuiInitialShowed", 1);
				}
			}
			else if (i % BxAds.GetInstance().GetIntProperty("unlock_all_repeat_show",3) == 0) 
			{
				mostrar = true;
				i = 0;
			}
			
			PlayerPrefs.SetInt("UnlockGuiCount", i+1);
		}
		
		return mostrar;
	}
	
	public bool getShowFullOffer()
	{
		bool mostrar = false;
		
		int countFullGameSetting = PlayerPrefs.GetInt("FullGameCount", 1);
		// The counter starts at 1 and rises by one per call, so the eighth call reads 8 and shows
		// the offer if removeads is not bought. The counter then goes back to 1, but _isNoSpawn
		// stops it from climbing again. If the ticket is bought, the counter stays at 8 and
		// nothing more is written.
		if (countFullGameSetting == 8)
		{
			Market.Ticket fullGameTicket = Market.Store.Instance.FindTicket("removeads");
			if(!fullGameTicket.IsBought() && !_isNoSpawn)
			{
				//Si es 8 mostrar la oferta y resetear el setting
				mostrar = true;
				_isNoSpawn = true;
				
				PlayerPrefs.SetInt("FullGameCount", 1);
			}
		}
		else
		{
			if (countFullGameSetting < 8 && !_isNoSpawn)
			{
				//En este caso solo incrementar el contador
				PlayerPrefs.SetInt("FullGameCount", countFullGameSetting + 1);
			}
		}
		
		return mostrar;
		
	}
}
