/*
 * Places a fire hazard on a random cell each time it is enabled. It turns to face the cell's first
 * active wall child and fires on a repeating interval picked at random once.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireSC : MonoBehaviour {
	public MazeGen MazeGenSc;
	public Transform PostTrans;
	/// <summary>
	/// Seconds between shots, picked once in Start between 2.1 and 2.7.
	/// </summary>
	float ActInterv;
	List<Transform> AllClls = new List<Transform>();
	float timer;
	Animator myAnim;
	public bool Bfire;
	BoxCollider2D myColl;
	void Start () {
		ActInterv = Random.Range (2.1f, 2.7f);
		myAnim = GetComponent<Animator> ();
		myColl = GetComponent<BoxCollider2D> ();
	}
	void OnEnable () {
		AllClls = MazeGenSc.AllCellsLi;
		// Integer Random.Range excludes the maximum, so any index from Clmns to the last cell can
		// be picked and the first Clmns cells never are.
		PostTrans = AllClls[Random.Range(MazeGenSc.Clmns, AllClls.Count)].GetComponent<CellSC> ().CenterSP.transform;
		transform.position = PostTrans.position;
		int Count = PostTrans.parent.childCount;
		Transform cellTrans = PostTrans.parent;
		for (int i = 0; i < Count; i++) {
			GameObject childOb = cellTrans.GetChild (i).gameObject;
			// Only the first active child other than "Cntr" sets the angle before the break; Bfire
			// turns each case a further 90 degrees.
			if (childOb.name != "Cntr" && childOb.activeSelf == true) {
				if (childOb.name == "U") {
					if (Bfire) {
						transform.localEulerAngles = new Vector3(0f,0f,270);
					} else {
						transform.localEulerAngles = new Vector3(0f,0f,180);
					}
				} else if (childOb.name == "D") {
					if (Bfire) {
						transform.localEulerAngles = new Vector3(0f,0f,90);
					} else {
						transform.localEulerAngles = new Vector3(0f,0f,0);
					}
				} else if (childOb.name == "L") {
					if (Bfire) {
						transform.localEulerAngles = new Vector3(0f,0f,0);
					} else {
						transform.localEulerAngles = new Vector3(0f,0f,-90);
					}
				} else if (childOb.name == "R"){
					if (Bfire) {
						transform.localEulerAngles = new Vector3(0f,0f,180);
					} else {
						transform.localEulerAngles = new Vector3(0f,0f,90);
					}
				}
			break;
			}
		}
		
	}
	public void DisableColl () {
		myColl.enabled = false;
	}
	void Update () {
		timer += Time.deltaTime;
		if (timer > ActInterv) {
			timer = 0;
			if (Bfire) {
				myAnim.Play ("BlFire");
			} else {
				myAnim.Play ("Fire");
			}
			// Each shot re-enables the collider; only DisableColl turns it off.
			myColl.enabled = true;
		}
	}
}
