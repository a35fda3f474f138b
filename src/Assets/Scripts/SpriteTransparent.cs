using UnityEngine;

public class SpriteTransparent : MonoBehaviour {
	
	[SerializeField] float _Alpha;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Writes through renderer.material every frame, keeping the colour and replacing only
		// alpha with _Alpha.
		Color newColor=renderer.material.color;
		newColor.a=_Alpha;
		renderer.material.color=newColor;
	}
}
