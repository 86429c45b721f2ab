using UnityEngine;

public class CamSizeAdj : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Camera camTrans = GetComponent<Camera> ();
		float ideal = 600f / 1024f;
		float CurrVidAspect = Camera.main.aspect;
		float MainCamWidth = 2 * Camera.main.orthographicSize;
		float OrthoMul = camTrans.orthographicSize / (MainCamWidth * ideal);
		float DiffcAspect = CurrVidAspect - ideal;
		float ExtraMul = 1f;
		ExtraMul = ideal / CurrVidAspect;
		camTrans.orthographicSize = camTrans.orthographicSize * OrthoMul * ExtraMul+1f;
	}
}
