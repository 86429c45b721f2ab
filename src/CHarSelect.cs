using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One tile in the hero picker; its siblings are the other choices.
/// </summary>
public class CHarSelect : MonoBehaviour {
	Color InitBGcolor;
	List<Image> CharsPLi = new List<Image>();
	void Awake () {
	}
	void Start () {
		int cCount = transform.parent.childCount;
		for (int i = 0; i < cCount; i++) {
			CharsPLi.Add(transform.parent.GetChild(i).GetComponent<Image>());
		}
		InitBGcolor = new Color (1f, 1f, 1f, 0.5f);
		ChangeChar ();
	}
	void ChangeChar (){
		// Reselects the saved tile on load; the first tile sets the default hero 0 only when it is
		// the saved tile, whichever tile starts first.
		if (transform.GetSiblingIndex () != 0) {
			if (transform.GetSiblingIndex () == PlayerPrefs.GetInt ("CharCindex")) {
				OnMouseDown ();
			}		
		} else if (PlayerPrefs.GetInt ("CharCindex") == 0) {
			PlayerPrefs.SetInt ("Char", 0);	
		}
	}
	void OnMouseDown () {
		for (int i = 0; i < CharsPLi.Count; i++) {
			CharsPLi [i].color = InitBGcolor;
		}
		GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0.8f);
		int indx = 0;
		if (transform.GetSiblingIndex () != 0) {
			// Hero index comes from the icon sprite name after the first underscore, so the name
			// must hold a number there.
			indx = int.Parse(transform.GetChild (0).GetComponent<Image>().sprite.name.Split ('_') [1]);		
		}
		PlayerPrefs.SetInt ("Char", indx);
		PlayerPrefs.SetInt ("CharCindex", transform.GetSiblingIndex());
	}
}
