/*
 * A singleton kept alive across scene loads; any duplicate destroys itself. When the serialized
 * Reset flag is set, the surviving instance wipes all saved settings and store state at Start.
 */
using UnityEngine;


public class Main : MonoBehaviour 
{

	[SerializeField] private bool Reset;
	
	private static Main s_instance = null;
	
	private void Awake()
	{
		if (s_instance == null) 
		{
			s_instance = this;
			DontDestroyOnLoad(this.gameObject);
			Initialize();	
		}
		else 
		{
			DestroyObject(this.gameObject);
		}	
	}
	
	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
	
	private void Initialize()
	{
		
	}
	
	// Use this for initialization
	void Start ()
	{
		if (Reset)
		{
			Configuration.Instance.resetGame();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
