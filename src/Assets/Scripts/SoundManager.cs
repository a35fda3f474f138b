/*
 * Plays skater, coin and power-up sounds through three AudioSources: one for coins and power-ups,
 * one for rolling and one-shot skater clips, and one for the fisty loop. Play calls stop the
 * competing source. At Start, the sound setting from Configuration is applied as volume 1 or 0 on
 * all three.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	#region Serialized Attributes
	
	
	[SerializeField] private AudioClip _idle;
	[SerializeField] private AudioClip _grind;
	
	[SerializeField] private AudioClip _jumpPre;
	[SerializeField] private AudioClip _jumpPost;
	
	[SerializeField] private AudioClip _caida;
	
	[SerializeField] private AudioClip _coin;
	[SerializeField] private AudioClip _powerup;
	
	[SerializeField] private AudioSource _coinsSource;
	[SerializeField] private AudioSource _skaterSource;
	
	[SerializeField] private AudioSource _skaterFisty;
	
	#endregion
	
	private float _coinTimer;
	
	// Use this for initialization
	void Start ()
	{
		_coinTimer = 0;
		setEnabled(Configuration.Instance.getSound());
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_coinTimer < 1f)
		{
			_coinTimer += Time.deltaTime;
		}
	}
	
	public void playIdle()
	{
		_skaterSource.Play();
		_skaterFisty.Stop();
	}
	
	public void stopIdle()
	{
		_skaterSource.Stop();
	}
	
	public void playFisty()
	{
		// Only acts in a game scene, where Game.Instance is set.
		if (Game.Instance)
		{
			stopIdle();
			_skaterFisty.Play();
		}	
	}
	
	public void stopFisty()
	{
		if (Game.Instance)
		{
			_skaterFisty.Stop();
			playIdle();
		}
	}
	
	public void playJumpPre()
	{
		_skaterSource.PlayOneShot(_jumpPre);
		_skaterFisty.Stop();
	}
	public void playJumpPost()
	{
		_skaterSource.PlayOneShot(_jumpPost);
		_skaterFisty.Stop();
	}
	public void playCaida()
	{
		// Stops the rolling sound first so only the fall clip is heard.
		_skaterSource.Stop();
		_skaterSource.PlayOneShot(_caida);
	}
	
	public void playCoin()
	{
		_coinsSource.PlayOneShot(_coin);
		_coinTimer = 0f;
	}
	public void playPowerup()
	{
		_coinsSource.PlayOneShot(_powerup);
	}
	
	/// <summary>
	/// Muting works through volume, so the sources keep playing silently and become audible again
	/// when sound is turned back on.
	/// </summary>
	public void setEnabled(bool pValue )
	{
		if (pValue)
		{
			_coinsSource.volume = 1f;
			_skaterSource.volume = 1f;
			_skaterFisty.volume = 1f;
		}
		else
		{
			_coinsSource.volume = 0f;
			_skaterSource.volume = 0f;
			_skaterFisty.volume = 0f;
		}
		
	}
}
