using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the maze in Awake: one cell per grid place, a depth-first carve from the entrance, the
/// paths from the entrance to the exit and to every other dead end, and the key on one of them.
/// </summary>
public class MazeGen : MonoBehaviour {
	public List<Transform> AllCellsLi = new List<Transform>();
	public List<int> SolutionIndx = new List<int>();
	public List<List<int>> AllPaths = new List<List<int>>();
	public int KeypathIdx;
	public int Clmns;
	public bool KeyB;
	public GameObject[] Fires;
	int Rws;
	int[] PrevCell;
	void Awake () {
		Rws = PlayerPrefs.GetInt ("Rw");
		Clmns = PlayerPrefs.GetInt ("Cl");
		// Row by row from row 0; column Clmns/2 stands at x = 0 at every size.
		for (int i = 0; i < Rws * Clmns; i++) {
			AllCellsLi.Add (MakeCell (i % Clmns - Clmns / 2, i / Clmns).transform);
		}
		int entr = Clmns / 2;
		int exit = (Rws - 1) * Clmns + Random.Range (0, Clmns);
		Cell (entr).Entrance = true;
		Cell (entr).Dn.SetActive (false);
		// The cell below the entrance, outside the maze: the opponent steps right into it, then up.
		CellSC below = MakeCell (0, -1);
		below.Up.SetActive (false);
		below.Le.SetActive (false);
		Cell (exit).Exit = true;
		Carve (entr, exit);
		for (int i = 0; i < AllCellsLi.Count; i++) {
			if (i == exit) {
				SolutionIndx = PathTo (i);
			} else if (OpenWalls (i) == 1) {
				AllPaths.Add (PathTo (i));
			}
		}
		KeypathIdx = Random.Range (0, AllPaths.Count);
		List<int> keyPath = AllPaths [KeypathIdx];
		Cell (keyPath [keyPath.Count - 1]).Key = true;
		KeyB = true;
		for (int i = 0; i < Fires.Length; i++) {
			Fires [i].SetActive (true);
		}
	}
	CellSC Cell (int indx) {
		return AllCellsLi [indx].GetComponent<CellSC> ();
	}
	CellSC MakeCell (int x, int z) {
		GameObject cell = new GameObject ("Cell");
		cell.transform.position = new Vector3 (x, 0, z);
		CellSC cellSC = cell.AddComponent<CellSC> ();
		cellSC.mazeGenSC = this;
		// Layer 9 for the centre and 14 for the walls, both in BotPlayer's ray mask.
		GameObject cntr = Part (cell, "Cntr", 0, 0, 0.2f, 0.2f, 9);
		cellSC.CenterSP = cntr.AddComponent<SpriteRenderer> ();
		cellSC.CenterSP.enabled = false;
		cellSC.CenterTr = cntr.transform;
		cellSC.Up = Part (cell, "U", 0, 0.5f, 1f, 0.1f, 14);
		cellSC.Dn = Part (cell, "D", 0, -0.5f, 1f, 0.1f, 14);
		cellSC.Le = Part (cell, "L", -0.5f, 0, 0.1f, 1f, 14);
		cellSC.Ri = Part (cell, "R", 0.5f, 0, 0.1f, 1f, 14);
		return cellSC;
	}
	GameObject Part (GameObject cell, string nm, float x, float z, float sizeX, float sizeZ, int lyr) {
		GameObject part = new GameObject (nm);
		part.layer = lyr;
		if (lyr == 14) {
			part.tag = "wl";
		}
		Vector3 pos = cell.transform.position;
		part.transform.position = new Vector3 (pos.x + x, pos.y, pos.z + z);
		part.transform.SetParent (cell.transform);
		part.AddComponent<BoxCollider> ().size = new Vector3 (sizeX, 1f, sizeZ);
		return part;
	}
	/// <summary>
	/// Depth-first from the entrance to a random unvisited neighbour, backing up at dead ends; the
	/// exit is visited but never carved on from, so it stays a dead end.
	/// </summary>
	void Carve (int entr, int exit) {
		PrevCell = new int[AllCellsLi.Count];
		bool[] seen = new bool[AllCellsLi.Count];
		List<int> stack = new List<int> { entr };
		seen [entr] = true;
		PrevCell [entr] = -1;
		while (stack.Count > 0) {
			int c = stack [stack.Count - 1];
			List<int> nbrs = new List<int> ();
			if (c != exit) {
				if (c / Clmns < Rws - 1 && !seen [c + Clmns]) nbrs.Add (c + Clmns);
				if (c / Clmns > 0 && !seen [c - Clmns]) nbrs.Add (c - Clmns);
				if (c % Clmns > 0 && !seen [c - 1]) nbrs.Add (c - 1);
				if (c % Clmns < Clmns - 1 && !seen [c + 1]) nbrs.Add (c + 1);
			}
			if (nbrs.Count == 0) {
				stack.RemoveAt (stack.Count - 1);
				continue;
			}
			int n = nbrs [Random.Range (0, nbrs.Count)];
			seen [n] = true;
			PrevCell [n] = c;
			stack.Add (n);
			// Both walls between the two cells go.
			int lo = c < n ? c : n, hi = c + n - lo;
			if (hi - lo == Clmns) {
				Cell (lo).Up.SetActive (false);
				Cell (hi).Dn.SetActive (false);
			} else {
				Cell (lo).Ri.SetActive (false);
				Cell (hi).Le.SetActive (false);
			}
		}
	}
	List<int> PathTo (int indx) {
		List<int> path = new List<int> ();
		for (int c = indx; c != -1; c = PrevCell [c]) {
			path.Insert (0, c);
		}
		return path;
	}
	int OpenWalls (int indx) {
		CellSC cellSC = Cell (indx);
		int open = 0;
		foreach (GameObject wall in new GameObject[] { cellSC.Up, cellSC.Dn, cellSC.Le, cellSC.Ri }) {
			if (!wall.activeSelf) {
				open++;
			}
		}
		return open;
	}
}
