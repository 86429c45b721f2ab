/*
 * Every three seconds it starts a coroutine that requests a web page and treats any error as
 * offline. The no-internet object changes only on the first result or when the state flips.
 * Outside the intro scene, so do the manager's flag and the global audio pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckInterenet : MonoBehaviour {
	public GameObject NoIntObj;
	bool Lock;
	public managerSC manager;
	public AudioListener maincam;
	public GameObject mainBtn;
	bool Connected;
	bool PrevConn;
	public bool IntroScene;
	bool firstl;
	void Start () {
		AudioListener.pause = false;
		InvokeRepeating ("StartInt", 0, 3f);
	}

	IEnumerator checkInternetConnection() {
		WWW www = new WWW("http://google.com");
		yield return www;
		if (www.error != null) {
			Connected = false;
		} else {
			Connected = true;
		}
		if (Connected != PrevConn || !firstl) {
			firstl = true;
			ConnDis (!Connected);
		}
		PrevConn = Connected;
		www.Dispose ();
	}
	void ConnDis (bool offline){
		NoIntObj.SetActive (offline);
		if (!IntroScene) {
			manager.NoInternet = offline;
			AudioListener.pause = offline;	
		}
	}
	void StartInt (){
		StartCoroutine (checkInternetConnection ());

	}
}
