using UnityEngine;

//Escucha lo que toca el collider del skater y avisa al juego o al tutorial
public class SkaterCollision : MonoBehaviour {

	[SerializeField]
	private Skater _skater;

	void OnTriggerEnter(Collider col)
	{
		string tag = col.gameObject.tag;
		if (tag == "Coin")
		{
			if (Game.Instance)
				Game.Instance.addCoin();
			else
				GameObject.Find("Tutorial").GetComponent<Tutorial>().addCoin();
		}
		else if (tag == "Iman" || tag == "Multiplicador")
		{
			if (Game.Instance)
				Game.Instance.setPowerUp(tag);
		}
		else if (tag == "Key")
		{
			_skater.addKey();
		}
		else if (tag == "Car" || tag == "Untagged")
		{
			_skater.setCollision(false);
		}
	}
}
