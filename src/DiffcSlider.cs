/*
 * Maps a slider to five difficulty levels stored in PlayerPrefs, together with a maze row and
 * column count for the chosen level.
 */
using UnityEngine;
using UnityEngine.UI; 
public class DiffcSlider : MonoBehaviour {
	Slider slider;
	public Text DiffTxt;
	int lvl;
	string[] Diff = new string[]{"Beginner","Intermediate", "Advance", "Master","Expert"};
	// Use this for initialization
	void Start () {
	// The first run defaults to level 1 and stores its maze size.
	if (PlayerPrefs.GetInt ("FRun") == 0) {
			PlayerPrefs.SetInt ("Diffc", 1);
			PlayerPrefs.SetInt ("FRun", 1);
			lvl = 1;
			SliderChange ();
		}
		slider = GetComponent<Slider> ();
		lvl = PlayerPrefs.GetInt ("Diffc");
		slider.value = lvl*25;
		DiffTxt.text = Diff [lvl];
	}

	public void CangeS (){
		float val = slider.value;
		// Slider steps are 25 per level but the value is divided by 20: 50 gives level 2, and 100
		// gives 5, which is clamped to 4 for the label.
		lvl = (int)(val / 20);
		slider.value = lvl * 25;
		if (lvl >= Diff.Length) {
			lvl = Diff.Length - 1;		
		}
		DiffTxt.text = Diff [lvl];
	}
	public void SliderChange () {
		PlayerPrefs.SetInt ("Diffc", lvl);
		int row, clm;
		if (lvl == 0) {
			row = 13;
			clm = 8;
		} else if (lvl == 1) {
			row = 16;
			clm = 10;		
		} else if (lvl == 2) {
			row = 22;
			clm = 14;
		} else if (lvl == 3) {
			row = 26;
			clm = 16;
		} else {
			row = 32;
			clm = 20;
		}
		PlayerPrefs.SetInt ("Rw", row);
		PlayerPrefs.SetInt ("Cl", clm);
		string UnlckId = "lvl_" + PlayerPrefs.GetInt ("Diffc");
		PlayerPrefs.SetInt (UnlckId, PlayerPrefs.GetInt(UnlckId));
	}
}
