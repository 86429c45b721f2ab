/*
 * Holds per-cell data read by other scripts: entrance, exit and key flags, plus the centre sprite
 * used as a marker.
 */
using UnityEngine;

public class CellSC : MonoBehaviour {
	public MazeGen mazeGenSC;
	public SpriteRenderer CenterSP;
	public Transform CenterTr;
	public bool Entrance;
	public bool Exit;
	public bool Key;
	public TextMesh number;
	public GameObject Up, Ri, Le, Dn;

	void Start () {
	}

	void OnMouseDown () {
		
	}
}
