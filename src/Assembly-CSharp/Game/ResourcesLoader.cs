/*
 * Spreads game loading across frames behind a loading screen. Each Update runs one numbered step
 * and then advances state, so steps 1 to 10 each run once, one per frame, in order. The menu scene
 * is opened only when BxAds calls back onAdLoadClosed, after Start has registered this object as a
 * listener and step 10 has reported OnLoaded.
 */
using UnityEngine;

public class ResourcesLoader : MonoBehaviour, IBXListener {
	[SerializeField]
	private TextMesh text;
	[SerializeField]
	private Material _progressBar;
	
	private float progress;
	private int state;

	public ResourcesLoader(){
	}

	private void Initialize(){
		state = 0;
	}
	
	// Use this for initialization
	void Start () {
		_progressBar.SetFloat ("_Width", state * 0.1f);

		if (text != null) {
			text.text = (state * 10).ToString () + " %";
		}

		Debug.Log (this);
		BxAds.GetInstance().AddListener (this);
	}
	
	// Update is called once per frame
	void Update () {
		// Bar width is state / 10, so state 5 gives 0.5 and the text shows 50 %. The state keeps
		// rising past 10, so only the text is capped at 100 %.
		_progressBar.SetFloat ("_Width", state * 0.1f);

		if (text != null) {
			if(state < 10){
				text.text = (state * 10).ToString () + " %";
			}else {
				text.text = "100 %";
			}
		}

		switch (state) {
			case 1:
				loadPrefab("LoadGuis", false);
				break;
			case 2:
				loadPrefab("LoadStreets", false);
				break;
			case 3:
				loadPrefab("LoadObjects", false);
				break;
			case 4:
				loadPrefab("LoadSkaters", false);
				break;
			case 5:
				loadPrefab("PrefabsList", true);
				break;
			case 6:
				loadMusic("Music/1");
				break;
			case 7:
				loadMusic("Music/5");
				break;
			case 8:
				loadMusic("Music/6");
				break;
			case 9:
				loadMusic("Music/8");
				break;
			case 10:
				loadPrefab("MusicManager", true);
				BxAds.GetInstance().OnLoaded();
				break;
			default:
				break;
		}

		// update the state in agle
		state ++;
	}
	
	private void loadMusic(string pName){
		Resources.Load (pName);
	}

	/// <summary>
	/// Non-persisted prefabs are instantiated and destroyed at once. Persisted ones keep their
	/// resource name and are placed under the object named Main, which must exist in the scene, or
	/// Find returns null.
	/// </summary>
	private void loadPrefab(string pName, bool pPersist){
		GameObject _object = (GameObject)Instantiate (Resources.Load(pName));
		
		if (pPersist) {
			// persist objec between escenes
			_object.name = pName;
			_object.transform.parent = GameObject.Find ("Main").transform;
		} else {
			// delete instantiated object
			Destroy(_object);
		}
	}

	public void onAdLoadClosed(){
		Application.LoadLevel ("SceneSkateparkMenu");
	}
	public void onAdWinClosed(){
	}
	public void onAdLoseClosed(){
	}
	public void onAdExitClosed(){
	}
	public void onAdRewardedClosed(){
	}
}
