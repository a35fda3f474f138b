/*
 * At Start, fits the attached camera to the screen's aspect ratio compared with a configured
 * virtual ratio. Depending on the scale mode, it scales orthographic size or field of view, or
 * forces the aspect. It runs once, so later resolution changes are not followed.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class FitViewport : MonoBehaviour {

	[SerializeField] private float virtualAspectRatio;
	[SerializeField] private ScaleMode scaleMode;
	private void Start () {
		
		float actualAspectRatio = (float)Screen.width / Screen.height;
		
		if (camera.isOrthoGraphic) {
			switch (scaleMode) {
			case ScaleMode.ScaleAndCrop:
				// For example, a virtual ratio of 1.5 on a 1.0 screen multiplies the size by 1.5.
				camera.orthographicSize *= virtualAspectRatio /actualAspectRatio;
				break;
			case ScaleMode.ScaleToFit:
				// Only enlarges: a screen at least as wide as the virtual ratio keeps the original
				// size.
				if (virtualAspectRatio <= actualAspectRatio)
					return;
				camera.orthographicSize *= virtualAspectRatio /actualAspectRatio;
				break;
			case ScaleMode.StretchToFill:
				camera.aspect = virtualAspectRatio;
				break;
			}
		} else {
			switch (scaleMode) {
			case ScaleMode.ScaleAndCrop:
				camera.fieldOfView *= virtualAspectRatio /actualAspectRatio;
				break;
			case ScaleMode.ScaleToFit:
				if (virtualAspectRatio <= actualAspectRatio)
					return;
					camera.fieldOfView *= virtualAspectRatio /actualAspectRatio;
				break;
			case ScaleMode.StretchToFill:
				camera.aspect = virtualAspectRatio;
				break;
			}
		}	
	}
}
