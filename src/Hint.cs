/*
 * Shows the maze route as green cell markers, in two halves, after a cooldown. A click uses a free
 * hint when "Hints" is 0 and otherwise opens the ads dialog. While the key is still needed (KeyB),
 * the key path is shown, capped at two halves until the key is collected. After that the solution
 * path replaces it and the drawn key cells are cleared. Update runs the cooldown and draws one
 * cell every 0.03 seconds from AnmSolSt to AnmSolEnd.
 */
using System.Collections.Generic;
using UnityEngine;


public class Hint : MonoBehaviour {
	public managerSC manager;
	public Transform HintP;
	float Timer;
	bool lock1;
	public float HintTime;
	public MazeGen mazeGenSc;
	List<int> MAzeSol = new List<int>();
	List<Transform> AllCellsLi = new List<Transform>();
	int ShowCount;
	bool KeySolBl;
	bool SolShown;
	bool KeySolShown;
	int AnmSolSt, AnmSolEnd;
	float TimAnm;
	public AudioSource hintSFX;
	bool lock2;
	public GameObject AdsDialog;
	void OnMouseDown () {
		if (!SolShown) {
			if (PlayerPrefs.GetInt ("Hints") == 0) {
				ShowHint (); 
			} else {
				AdsDialog.SetActive (true);
			}
		} else {
			manager.ShowMssg ("Out of hints", 2f);
		}
	}

	void ShowHint () {
		if (lock1) {
			lock1 = false;
			ShowSolHint ();
		} else {
			// Remaining cooldown, e.g. 125 seconds left reads "2m : 5s".
			int min = (int)((HintTime - Timer) / 60);
			int Secs = (int)((HintTime - Timer) % 60);
			manager.ShowMssg ("Hint will be available in " + min + "m : " + Secs + "s", 3f);
		}
	}
		
	void PlayerPrefsFunc () {
		PlayerPrefs.SetInt ("Hints", PlayerPrefs.GetInt ("Hints") + 1);
	}
	public void ShowSolHint () {
		if (mazeGenSc.KeyB) {
			KeySolShown = true;
			if (ShowCount < 2) {
				if (MAzeSol.Count == 0){
					KeySolBl = true;
					ShowCount = 0;
					MAzeSol = mazeGenSc.AllPaths [mazeGenSc.KeypathIdx];		
					AllCellsLi = mazeGenSc.AllCellsLi;		
				}
			} else {
				manager.ShowMssg ("Collect the key to show next hint", 2f);
				return;		
			}

		} else {
			if (MAzeSol.Count == 0 || KeySolBl){
				KeySolBl = false;
				ShowCount = 0;
				MAzeSol = mazeGenSc.SolutionIndx;		
				AllCellsLi = mazeGenSc.AllCellsLi;		
				if (KeySolShown) {
					KeySolShown = false;
					ClearSol ();
				}
			}	
		}
		PlayerPrefsFunc ();
		int endVal = 0;
		int endVal2 = 0;
		// The first hint draws indexes 0 to Count/2 and the second Count/2 to the end, e.g. 11
		// cells give 0 to 5, then 5 to 10.
		if (ShowCount == 0) {
			endVal = MAzeSol.Count/2+1;
		} else {
			endVal2 = MAzeSol.Count/2;
			endVal = MAzeSol.Count;
		}
		hintSFX.Play ();
		lock2 = true;
		AnmSolSt = endVal2;
		AnmSolEnd = endVal;
		ShowCount++;
		// SolShown, which blocks further hints, is set only after both halves of the solution
		// path, never after the key path.
		if (ShowCount >= 2 & !KeySolBl) {
			SolShown = true;
		}
	}
	void ClearSol (){
		for (int i = 0; i < AllCellsLi.Count; i++) {
			AllCellsLi [i].GetComponent<CellSC> ().CenterSP.GetComponent<SpriteRenderer> ().enabled = false;	
		}
	}
	void Update () {
		if (!lock1) {
			Timer += Time.deltaTime;
			if (Timer >= HintTime) {
				Timer = 0;
				lock1 = true;
			}			
		}
		if (lock2) {
			TimAnm += Time.deltaTime;
			if (TimAnm >= 0.03) {
				SpriteRenderer cellSpr = AllCellsLi [MAzeSol [AnmSolSt]].GetComponent<CellSC> ().CenterSP;
				cellSpr.color = Color.green;
				cellSpr.enabled = true;
				TimAnm = 0;
				if (AnmSolSt >= (AnmSolEnd - 1)) {
					lock2 = false;						
				}
				AnmSolSt++;
			}
		}
	}
}
