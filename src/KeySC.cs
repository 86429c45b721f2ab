/*
 * Lets other code hide the key by deactivating its object.
 */
using UnityEngine;

public class KeySC : MonoBehaviour {
	public void InactiveKey () {
		gameObject.SetActive (false);
	}

}
