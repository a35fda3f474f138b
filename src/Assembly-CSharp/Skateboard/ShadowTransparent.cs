/*
 * Fades a shadow object's material alpha each frame: up by 0.04 after FadeIn, down by 0.03 after
 * FadeOut. The alpha is written every frame, even while idle.
 */
using UnityEngine;

public class ShadowTransparent : MonoBehaviour {
	[SerializeField]
	private float _Alpha;
	[SerializeField]
	private GameObject _Shadow;
	private bool fadeOut;
	private bool fadeIn;

	public ShadowTransparent(){
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha can overshoot 1 by up to 0.04, and fading out stops once alpha is at or below
		// 0.02, so it may stay just above zero.
		if (_Alpha < 1f && fadeIn && _Alpha != 1f) {
			_Alpha += 0.04f;
		}
		if (_Alpha > 0.02f && fadeOut && _Alpha != 0f) {
			_Alpha -= 0.03f;
		}
		
		Color _color = _Shadow.renderer.material.color;
		_color.a = _Alpha;
		_Shadow.renderer.material.color = _color;
	}

	public void setAlpha(float pAlpha){
		_Alpha = pAlpha;
	}

	public void FadeOut(){
		fadeIn = false;
		fadeOut = true;
	}

	public void FadeIn(){
		fadeIn = true;
		fadeOut = false;
	}
}
