/*
 * Each frame copies the game's score, HUD coin total, multiplier and the store's key count into
 * text meshes. Distance is shown as the skater's z position, for example "1,234 m".
 */
using UnityEngine;

public class LabelsHud : MonoBehaviour {
	
	[SerializeField] TextMesh TextCoins;
	[SerializeField] TextMesh TextDistance;
	[SerializeField] TextMesh TextMultiplier;
	[SerializeField] TextMesh TextScore;
	[SerializeField] TextMesh text_keys;
    [SerializeField] TextMesh TextDebug;
	Game _game;

	// Use this for initialization
	void Start () {
		_game=Game.Instance;
	}
	
	// Update is called once per frame
	void Update () {
		TextScore.text=_game.getScore().ToString();
		TextCoins.text=_game.getTotalScoreLabelHUD().ToString();

		TextDistance.text=_game.getSkater().transform.position.z.ToString("n0")+" m";
		TextMultiplier.text=_game.getMultiplier().ToString();
		text_keys.text=Market.Store.Instance.FindKey().Quantity.ToString("n0");
	}
}
