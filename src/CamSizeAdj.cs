/*
 * Rescales this camera's orthographic size against the main camera's height and aspect, relative
 * to a 600 by 1024 reference, then adds one unit.
 */
using UnityEngine;

public class CamSizeAdj : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Camera cam = GetComponent<Camera> ();
		float ideal = 600f / 1024f;
		float CurrVidAspect = Camera.main.aspect;
		float MainCamHeight = 2 * Camera.main.orthographicSize;
		float OrthoMul = cam.orthographicSize / (MainCamHeight * ideal);
		float ExtraMul = ideal / CurrVidAspect;
		cam.orthographicSize = cam.orthographicSize * OrthoMul * ExtraMul+1f;
	}
}
