/*
 * Shows the magnet indicator steadily while the game's magnet timer is above 2.5. From 2.5 down to
 * 0.1 it blinks, toggling every 0.15 seconds, and below 0.1 it is hidden.
 */
using UnityEngine;

public class IndicadorIman : MonoBehaviour {

	[SerializeField] GameObject _iman;
	Game _game;

	bool _blink;
	bool _active;
	float _blinkTimer;

	void Start () {
		_game=Game.Instance;
		_blink=false;
		_active=false;
		_blinkTimer=0;
	}

	void Update () {
		float timer=_game.getImanTimer();
		if(timer>2.5f){
			_active=true;
		}
		else{
			_active=false;
			if(timer>0.1f){
				_blinkTimer+=Time.deltaTime;
				if(_blinkTimer>0.15f){
					_blink=!_blink;
					_blinkTimer=0;
				}
			}
			else{
				_blink=false;
			}

		}
		_iman.SetActive(_active || _blink);
	}
}
