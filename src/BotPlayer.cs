/*
 * Drives a computer opponent through the generated maze using two timers. Lock2 runs a pause that
 * ends in Pauses, which picks the next step. Lock1 runs a move that Update lerps from cell to
 * cell, carrying on through corridors that have only one way forward. StartBot must run first: it
 * turns the key path and the solution path into world positions and cuts them where they part. The
 * bot then walks the key path, walks it back to that point, and finishes along the rest of the
 * solution, taking random detours that it later walks back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BotPlayer : MonoBehaviour {
	/// <summary>
	/// True while a step is being lerped; MoveP starts nothing new until Update clears it on
	/// arrival.
	/// </summary>
	bool Lock1;
	RaycastHit hit;
	int WallLyer;
	/// <summary>
	/// Offset for the down, right and left ray origins; it stays 0 here, so every ray starts at the
	/// bot's position.
	/// </summary>
	float Scl = 0;
	public float spd = 6;
	Transform ToTarg;
	Vector3 ToTargPos;
	Vector3 InitPos;
	float timerM;
	public Transform startPos;
	List<int> AvailbDir = new List<int>();
	/// <summary>
	/// Last direction moved; KeepMoving uses it to leave out the way back.
	/// </summary>
	int TDir;
	float PercentTosol;
	List<Transform> HitsL = new List<Transform>();
	public GameObject WaitPanel;
	public managerSC manager;
	public MazeGen MazeGenSC;
	public MultiPManager multiManager;
	Vector3 OrigPos;
	List<Transform> AllCellsLi = new List<Transform>();
	List<int> SolutionIndx = new List<int>();
	List<Vector3> SolutV3 = new List<Vector3>();
	List<int> KeyPath = new List<int>();
	List<Vector3> KeyPV3 = new List<Vector3>();
	List<Vector3> CurrentSol = new List<Vector3>();
	List<Vector3> KeyPV3Rev = new List<Vector3>();
	int DirCnt =0;
	Transform FirstTrStep;
	float ChncOfPlyrwin;
	public Image BotIcon;
	public Image PlayerIcon;
	public Image BotKeyIcon;
	int crosspointDx;
	/// <summary>
	/// Seconds the pause timer waits before the next decision.
	/// </summary>
	float nxtMv=1;
	int lvl;
	bool LongDivert;
	public bool Testing;
	bool Lock2;
	float timerB;
	bool InMz;
	int inMzC;
	bool Reverting;
	/// <summary>
	/// Stack of positions where detours began, popped by RevertToPath.
	/// </summary>
	List<Vector3> DivertLst = new List<Vector3>();
	bool DivrtB;
	Vector3 prevPos;
	bool KeyColl;
	/// <summary>
	/// Path phase: 0 key path, 1 key path reversed, 2 remaining solution.
	/// </summary>
	int SolPathCount;
	void Start () {
		WallLyer = 16896;
		Scl = 0;
		lvl = PlayerPrefs.GetInt ("Diffc");
	}
	public void StartBot (){
		ChncOfPlyrwin = Random.Range (0.2f, 0.8f);
		// Multiplier 1 + floor(lvl/2) * 0.4, e.g. lvl 3 gives 1.4 and lvl 4 gives 1.8.
		float nxtMa = 1+((lvl-lvl % 2) / 2)*0.4f;
		nxtMv = Random.Range (0.5f+2f*ChncOfPlyrwin+lvl*0.5f, 3f+8*ChncOfPlyrwin);
		if (lvl >= 3) {
			ChncOfPlyrwin = ChncOfPlyrwin * (1 + lvl * 0.15f);
			nxtMv = nxtMv * (nxtMa);
			print ("Chance of Player Win" + ChncOfPlyrwin + " innn "+nxtMv);
			LongDivert = true;
		} else {
			// Integer Random.Range excludes its maximum, so the first pause is 1 to 4 seconds.
			nxtMv = Random.Range (1, 5);
		}
		if (Testing) {
			ChncOfPlyrwin = 0.1f;		
		}
		manager.Sttime = false;
		transform.position = startPos.position;
		AllCellsLi = MazeGenSC.AllCellsLi;
		SolutionIndx = MazeGenSC.SolutionIndx;
		KeyPath = MazeGenSC.AllPaths [MazeGenSC.KeypathIdx];

		bool FirstC = false;
		for (int i = 0; i < SolutionIndx.Count; i++) {
			SolutV3.Add (AllCellsLi[SolutionIndx[i]].GetComponent<CellSC> ().CenterSP.transform.position);
		}
		for (int i = 0; i < KeyPath.Count; i++) {
			KeyPV3.Add (AllCellsLi[KeyPath[i]].GetComponent<CellSC>().CenterSP.transform.position);
			// crosspointDx becomes the last index shared by both paths; if they never part it
			// stays 0.
			if (!FirstC && (Vector3.Distance (KeyPV3 [i], SolutV3 [i]) > 0.5f)) {
				FirstC = true;
				crosspointDx = i - 1;
			}
		}
		// A split at index 0 gives -1, which is clamped to the start.
		if (crosspointDx < 0)
			crosspointDx = 0;
		// From the key path's end back to the crosspoint inclusive, e.g. 10 points with crosspoint
		// 3 gives indexes 9 down to 3.
		for (int i = KeyPV3.Count - 1; i >= crosspointDx; i--) {
			KeyPV3Rev.Add (KeyPV3 [i]);
		}
		// Removes crosspointDx + 1 leading points, so the solution resumes just past the shared
		// cell.
		for (int j = 0; j <= crosspointDx; j++) {
			SolutV3.RemoveAt (0);
		}
		if (KeyPV3.Count > 0)
			CurrentSol = KeyPV3;
		
		// Cell at index Clmns/2; Pauses will not start a downward detour there.
		FirstTrStep = AllCellsLi[MazeGenSC.Clmns/2];
		Lock2 = true;
		SelectCharPlayer();
	}

	void SelectCharPlayer (){
		int[] BotChar = new int[] { 0, 1, 7, 8,11,9,16,15};
		int randChar = BotChar [Random.Range (0, BotChar.Length)];
		if (randChar != 0) {
			Sprite sps = manager.Heroes [randChar];
			BotIcon.sprite = sps;
			SpriteRenderer sprRendr = GetComponent<SpriteRenderer> ();
			sprRendr.sprite = sps;
			sprRendr.color = Color.white;
		}
		if (PlayerPrefs.GetInt ("Char") != 0) {
			PlayerIcon.sprite = manager.Heroes [PlayerPrefs.GetInt ("Char")];				
		}

	}
	public void AfterMazeGen (Vector3 orpos){
		OrigPos = orpos;
		transform.position = OrigPos;
	}
	/// <summary>
	/// Starts one step only when no step is running; a blocked move that was a detour is dropped
	/// and re-arms the pause timer so the bot does not stall.
	/// </summary>
	void MoveP (int Dir){ //  0 up, 1 down, 2 right , 3 left
		if (!Lock1) { 
			InitPos = transform.position;
			if (IfCanMove (Dir)) {
				GetHitTrans (Dir, true);
				TDir = Dir;
				Lock1 = true;	
			} else{
				if (DivrtB) {
					DivrtB = false;
					Reverting = false;
					Lock2 = true;
				}
			}
		}	
	}
	/// <summary>
	/// Casts in Dir and allows the move unless the hit is tagged "wl"; on a miss ToTarg keeps its
	/// earlier value.
	/// </summary>
	bool IfCanMove (int Dir){//  0 up, 1 down, 2 right , 3 left
		GetHitTrans (Dir, true);
		if (ToTarg.tag != "wl") {
			return true;		
		} else {
			return false;
		}
	}
		

	/// <summary>
	/// Corridor test after each step. With exactly one open way other than back it targets that way
	/// and returns true. At a dead end it targets the way back but returns false. At a junction it
	/// returns false, so the bot stops and Pauses decides. HitsL positions match direction numbers
	/// only when all four rays hit.
	/// </summary>
	bool KeepMoving () {
		AvailbDir.Clear ();
		DirCnt = 0;
		HitsL.Clear ();
		for (int i = 0; i < 4; i++) {
			GetHitTrans (DirCnt, false);
			DirCnt++;	
		}
		int Notdir = 0;
		int Cnt = 0;
		int NtCnt = 0;
		if (TDir == 0) {
			Notdir = 1;
		} else if (TDir == 1) {
			Notdir = 0;				
		} else if (TDir == 2) {
			Notdir = 3;				
		} else {
			Notdir = 2;				
		}
		for (int i = 0; i < HitsL.Count; i++) {
			if (i != Notdir && HitsL [i].tag != "wl") {
				Cnt++;
				NtCnt = i;
				AvailbDir.Add (i);
			}
		}
		if (Cnt == 1) {
			ToTarg = HitsL [NtCnt];
			ToTargPos = ToTarg.position;
			TDir = NtCnt;
			return true;
		} else if (Cnt == 0) {
			ToTarg = HitsL [Notdir];
			ToTargPos = ToTarg.position;
			TDir = Notdir;
			return false;
		} else {
			return false;
		}
       
	}
		
	/// <summary>
	/// Single casts set ToTarg directly, others append to HitsL; a miss changes nothing.
	/// </summary>
	void GetHitTrans (int DirCnt, bool Single) {
		Vector3 dir, posit;
		if (DirCnt == 0) {
			dir = Vector3.forward;
			posit = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
		} else if (DirCnt == 1) {
			dir = Vector3.back;
			posit = new Vector3 (transform.position.x, transform.position.y - Scl, transform.position.z);
		} else if (DirCnt == 2) {
			dir = Vector3.right;
			posit = new Vector3 (transform.position.x + Scl, transform.position.y, transform.position.z);
		} else{
			dir = Vector3.left;
			posit = new Vector3 (transform.position.x - Scl, transform.position.y, transform.position.z);
		}
		if (Physics.Raycast (posit, dir, out hit, 10f, WallLyer)) {
			if (!Single) {
				HitsL.Add (hit.transform);		
			} else {
				ToTarg = hit.transform;
				ToTargPos = ToTarg.position;
			}
		}
	}
	public void StopPlayer () {
		Lock1 = false;
	}

	public void DeActivSP (){
		multiManager.InvisDialog ();
		if (multiManager.EnmInvis) {
			GetComponent<SpriteRenderer> ().enabled = false;	
		}
	}
	/// <summary>
	/// Entry sequence from the spawn point. The first call steps right, re-arms the pause and hides
	/// the bot; the second steps up and marks it inside. Only later calls return true.
	/// </summary>
	bool GetPInMaze (){
		if (!InMz) {
			if (inMzC == 0) {
				MoveP (2);
				Lock2 = true;
				multiManager.GoInvisible (gameObject);
			} else {
				MoveP (0);
				InMz = true;
			}
			inMzC++;
			return false;
		} else {
			return true;
		}
	}
	void Pauses (){
		GetPercntTOsol ();
		// One roll in six gives a longer pause scaled by remaining progress, e.g. chance 0.5 at
		// 20% gives 1.2 to 4.4 s.
		int Rnd = Random.Range (0, 6);
		if (Rnd == 2) {
			 nxtMv = Random.Range (0.5f+2f*ChncOfPlyrwin, 3f+5*ChncOfPlyrwin)*(1-PercentTosol);
		} else {
			 nxtMv = Random.Range (0.1f+0.6f*ChncOfPlyrwin, 0.8f+1f*ChncOfPlyrwin);		
		}
		// A one in (10 - lvl) chance of a long pause while under half way, e.g. one in six at lvl
		// 4.
		int Rnd1 = Random.Range (0, 10-lvl);
		if (Rnd1 == 2 & PercentTosol < 0.5f) {
			nxtMv = Random.Range (4f+2f*ChncOfPlyrwin,3f+8*ChncOfPlyrwin);
		}
		if (GetPInMaze ()) {
			// A detour happens when DivChanc is 0, e.g. chance 0.5 gives fact 2 and a one in five
			// roll.
			int fact = Mathf.CeilToInt(4*(1-ChncOfPlyrwin));
			int DivChanc;
			if (ChncOfPlyrwin <= 1f) {
				DivChanc = Random.Range (0, 3 + fact);
			} else {
				DivChanc = Random.Range (0, 5 - Mathf.CeilToInt (lvl * 0.5f));
			}
			// Past 60% progress the bot never starts a detour.
			if (PercentTosol > 0.6f) {
				DivChanc = 100;
			}
			if (DivChanc != 0 || Reverting ) {
				if (DivertLst.Count > 0) {
					RevertToPath ();
				} else {
					FindDirc ();
				}
			} else {
				// Without LongDivert the next pause is forced back toward the path; with it,
				// another detour may come first.
				if (!LongDivert) {
					Reverting = true;
				}
				DivrtB = true;
				int Rnddir = Random.Range (0, 4);
				if (Vector3.Distance (transform.position, FirstTrStep.position) < 0.5f) {
					print ("first step   ****");
					int[] Dirs = new int [] { 0, 2, 3};
					Rnddir = Dirs [Random.Range (0, Dirs.Length)];
				}
				MoveP (Rnddir);		
			}
		}
	}
	void DirtoPos (int dirtpos){
		
	}
	/// <summary>
	/// Pops the latest detour start and steps toward it; Reverting stays true while more entries
	/// remain.
	/// </summary>
	void RevertToPath (){
		int revrtDir = PosToDir (DivertLst[DivertLst.Count-1]);
		DivertLst.RemoveAt (DivertLst.Count - 1);
		if (DivertLst.Count > 0) {
			Reverting = true;	
		} else {
			Reverting = false;	
		}
		MoveP (revrtDir);	
	}
	/// <summary>
	/// Horizontal offset wins over vertical; anything not right, left or up is read as down.
	/// </summary>
	int PosToDir (Vector3 toposx){
		if (toposx.x - transform.position.x > 0.1f) {
			return 2;		
		} else if (toposx.x - transform.position.x < -0.1f) {
			return 3;
		} else if (toposx.z - transform.position.z > 0.1f) {
			return 0;
		} else {
			return 1;		
		}
	}
	/// <summary>
	/// Leaves PercentTosol unchanged when no path point is within 0.5.
	/// </summary>
	void GetPercntTOsol (){
		for (int i = 0; i < CurrentSol.Count; i++) {
			float distc = Vector3.Distance (CurrentSol [i], transform.position);
			if (distc < 0.5f) {
				// Fraction of the current path done, e.g. index 5 of 11 points gives 0.5; a
				// one-point path is done.
				PercentTosol = CurrentSol.Count > 1 ? (float)i / (CurrentSol.Count - 1) : 1f;
				break;
			}
		}
	}
	/// <summary>
	/// Steps toward the point after the one the bot stands on; if none matches, tg is 0 and it
	/// heads for the first point.
	/// </summary>
	void FindDirc (){
		int tg = 0;
		for (int i = 0; i < CurrentSol.Count; i++) {
			float distc = Vector3.Distance (CurrentSol [i], transform.position);
			if (distc < 0.5f) {
				tg = i + 1;
				break;
			}
		}
		if (tg < CurrentSol.Count) {
			if (CurrentSol [tg].x - transform.position.x > 0.1f) {
				MoveP (2);
			} else if (CurrentSol [tg].x - transform.position.x < -0.1f) {
				MoveP (3);
			} else if (CurrentSol [tg].z - transform.position.z > 0.1f) {
				MoveP (0);
			} else if (CurrentSol [tg].z - transform.position.z < -0.1f) {
				MoveP (1);
			}
		} else if (tg >= CurrentSol.Count & SolPathCount < 2) {
			SolPathCount++;
			if (SolPathCount == 1) {
				multiManager.ChangeProgressBarS ();
				CurrentSol = KeyPV3Rev;
			} else {
				CurrentSol = SolutV3;	
			}
			FindDirc ();
		}
	}

	public void MainPlyrWon () {
		Lock1 = false;
		Lock2 = false;
	}
	void GameOver (){
		multiManager.RecievedGameoVer ();
	}
	void Update (){
		 if (Lock2) {
			timerB += Time.deltaTime;
			if (timerB >= nxtMv) {
				timerB = 0;
				Lock2 = false;
				Pauses ();
			}
		}


		if (Lock1) {
			// With spd 6 a one-cell step takes about a sixth of a second.
			timerM += Time.deltaTime * spd;
			transform.position = Vector3.Lerp (InitPos, ToTargPos, timerM);
			if (timerM >= 1f) {
				timerM = 0;
				// prevPos is the cell the step left, kept as the detour start.
				prevPos = InitPos;
				InitPos = ToTarg.position;
				transform.position = ToTarg.position;
				CellSC CellScN = ToTarg.parent.GetComponent<CellSC> ();
				if (CellScN.Exit) {
					GameOver ();
					Lock2 = true;
					Lock1 = false;
				} else if (CellScN.Key & !KeyColl) {
					multiManager.GoVisible ();
					BotKeyIcon.color = Color.green;
					multiManager.PlayEnemKeySFX ();
					manager.ShowMssg ("Opponent collected key", 2f);
					KeyColl = true;
					Lock1 = false;
					Lock2 = true;
				} else if (!InMz || !KeepMoving ()) {
					// The first stop after a detour records where it began, so RevertToPath can
					// return there.
					if (DivrtB) {
						DivrtB = false;
						DivertLst.Add (prevPos);
					}
					Lock1 = false;
					Lock2 = true;
				}
				if (SolPathCount == 0 || SolPathCount == 2) {
					GetPercntTOsol ();
					multiManager.ProgressBaranimi (PercentTosol);
				} else if (SolPathCount == 1 & PercentTosol > 0.9) {
					multiManager.ProgressBaranimi (0f);
				}
			}
		}
	}
}
