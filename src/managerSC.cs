using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game scene flags, the hero sprites and the timed message line.
/// </summary>
public class managerSC : MonoBehaviour {
	public bool Sttime;
	public bool NoInternet;
	public Sprite[] Heroes;
	public Text MssgTxt;
	float MssgTimer;
	/// <summary>
	/// Shows the text for the given seconds; a later message takes its place and its time.
	/// </summary>
	public void ShowMssg (string mssg, float secs) {
		MssgTxt.text = mssg;
		MssgTxt.gameObject.SetActive (true);
		MssgTimer = secs;
	}
	void Update () {
		if (MssgTimer > 0) {
			MssgTimer -= Time.deltaTime;
			if (MssgTimer <= 0) {
				MssgTxt.gameObject.SetActive (false);
			}
		}
	}
}
